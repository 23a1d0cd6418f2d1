/// <summary>The attribute codes a fight's log follows (the same codes as AttributeTypeDef).</summary>
public static class CreatureAttr
{
    /// <summary>
    /// These are 3 and 4, so a fight log keyed by them matches E_AttrChanged.changedAttrType.
    /// </summary>
    public const int ATTR_HP = AttributeTypeDef.CurHP;
    public const int ATTR_MP = AttributeTypeDef.CurMp;
}

/// <summary>Table_Creature.Type: 1 is a player's creature.</summary>
public enum CreatureType
{
    PLAYER = 1,
}

public enum PlayerGender
{
    Male = 1,
    Female = 2,
}

public enum DamageBoardType
{
    DBT_Damage = 1,
    DBT_MP = 2,
}

public class E_OnObjectCreated : ModuleEvent
{
    public LogicObject logicObject;

    public E_OnObjectCreated(LogicObject logicObject) : base(null)
    {
        this.logicObject = logicObject;
    }
}

public class E_UseSkill : ModuleEvent
{
    public int objId;
    public int skillId;

    public E_UseSkill(int objId, int skillId) : base(null)
    {
        this.objId = objId;
        this.skillId = skillId;
    }
}

public class E_ShowDamageBoard : ModuleEvent
{
    public int type;
    public int value;
    public int objId;

    public E_ShowDamageBoard(int type, int value, int objId) : base(null)
    {
        this.type = type;
        this.value = value;
        this.objId = objId;
    }
}

/// <summary>A creature's HP fell to 0.</summary>
public class E_Die : ModuleEvent
{
    public int logicObjId;

    public E_Die(int logicObjId) : base(null)
    {
        this.logicObjId = logicObjId;
    }
}

public partial class Creature
{
    public Table_Creature tableCreature;

    /// <summary>
    /// HP over MaxHP: for example, 30 of 120 gives 0.25.
    /// </summary>
    public float CurHpRate
    {
        get { return Rate(HP, MaxHP); }
    }

    public float GetCurMpRate()
    {
        return Rate(MP, MaxMP);
    }

    public float GetCurSpRate()
    {
        return Rate(SP, MaxSP);
    }

    static float Rate(int value, int max)
    {
        // A maximum of 0 or less gives 0 instead of dividing by it; the value is not clamped, so
        // HP above the maximum gives more than 1.
        return max <= 0 ? 0f : (float)value / max;
    }
}

/// <summary>
/// The client side of a fight: the creatures the server puts into the fight become logic objects
/// (E_OnObjectCreated), and their skill uses and damage boards become E_UseSkill and E_ShowDamageBoard;
/// their attributes and deaths come with MsgSyncAttrs (Creature).
/// </summary>
public static class MagicTowerCombatObjects
{
    [InitOnLoad]
    static void Init()
    {
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgCombatObjectEnterScene>((ushort)MessageId.MID_MsgCombatObjectEnterScene, OnEnter);
        // Destroy also takes the object out of LogicObjectManager; an id that is not found is
        // ignored.
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgObjectDisappear>((ushort)MessageId.MID_MsgObjectDisappear, msg =>
        {
            LogicObject obj = LogicObjectManager.instance.GetLogicObject(msg.logicObjectId);
            if (obj != null)
            {
                obj.Destroy();
            }
        });
        // Both handlers forward the server's fields to EventManager unchanged.
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgNotifyUseSkill>((ushort)MessageId.MID_MsgNotifyUseSkill, msg =>
            EventManager.DispatchEvent(new E_UseSkill(msg.objId, msg.skillId)));
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgDamageBordInfo>((ushort)MessageId.MID_MsgDamageBordInfo, msg =>
            EventManager.DispatchEvent(new E_ShowDamageBoard(msg.type, msg.value, msg.objId)));
    }

    /// <summary>A new creature gets its logic object; one already there (the hero) takes the fight's camp and values.</summary>
    static void OnEnter(MsgCombatObjectEnterScene msg)
    {
        LogicObject obj = LogicObjectManager.instance.GetLogicObject(msg.logicObjectId);
        // The id decides between making a new object and updating one that exists, such as the
        // hero made by RoleMagicTower.OnSync.
        bool created = obj == null;
        if (created)
        {
            // Registered by its constructor; the components go on before E_OnObjectCreated, so its
            // listeners find them. Player and Pet are decided only here, at creation.
            obj = new LogicObject(msg.logicObjectId, 0);
            obj.AddComponent<Creature>();
            obj.AddComponent<CampOwner>();
            if (msg.isPlayer)
            {
                obj.AddComponent<Player>();
            }
            if (msg.isPet)
            {
                obj.AddComponent<Pet>();
            }
        }
        Table_GameObject row = Table_GameObject.getById(msg.gameObjectId);
        // An existing object is expected to carry Creature and CampOwner, as the hero does.
        Creature creature = obj.GetComponent<Creature>();
        creature.Uuid = msg.uuid;
        // No game-object row leaves tableCreature null.
        creature.tableCreature = row == null ? null : Table_Creature.getById(row.CreatureId);
        // An existing creature keeps a name it already has, such as the role's name on the hero.
        // Otherwise msg.name is used, or the row's Name when msg.name is blank and a row exists.
        if (created || string.IsNullOrEmpty(creature.Name))
        {
            creature.Name = string.IsNullOrEmpty(msg.name) && row != null ? row.Name : msg.name;
        }
        // Written straight into the fields: no E_AttrChanged or E_Die is dispatched for them.
        creature.Level = msg.level;
        creature.HP = msg.hp;
        creature.MaxHP = msg.maxHp;
        creature.MP = msg.mp;
        creature.MaxMP = msg.maxMp;
        creature.SP = msg.sp;
        creature.MaxSP = msg.maxSp;
        obj.GetComponent<CampOwner>().CampId = msg.campId;
        // Only new objects are announced, and the object is not started here.
        if (created)
        {
            EventManager.DispatchEvent(new E_OnObjectCreated(obj));
        }
    }
}

/*
 * Keeps each creature's level, HP, MP, SP and their maxima in step with the server. OnSyncAttrs,
 * registered at load, finds the Creature by uuid among all logic objects and writes the listed
 * attribute codes from the message's packet. It dispatches E_AttrChanged for each code, and E_Die
 * when HP first drops to zero or below. It then takes the three maxima from the combat packet,
 * with an E_CombatAttrChanged for each. RoleMagicTower.OnSync instead replaces the role's whole
 * logic object with a fresh hero carrying Creature, CampOwner and Player.
 */
using System.Collections.Generic;
using hcore;

/// <summary>Attribute codes of a creature (keys of MsgSyncAttrs.attrData, E_AttrChanged.changedAttrType).</summary>
public static class AttributeTypeDef
{
    public const int Level = 1;
    public const int CurHP = 3;
    public const int CurMp = 4;
    public const int CurSp = 5;
    /// <summary>The MP a creature has grown to (by absorbing crystals); a level-up needs it at its level's MaxPower - 1.</summary>
    public const int MaxMp = 6;
}

/// <summary>Combat attribute codes (keys of MsgSyncAttrs.combatAttrData, E_CombatAttrChanged.changedAttrType).</summary>
public static class CombatAttrTypeDef
{
    public const int MaxHP = 0;
    public const int MaxMp = 1;
    public const int MaxSp = 2;
    public const int HAttack = 3;
    public const int HDefense = 4;
    public const int MAttack = 5;
    public const int MDefense = 6;
    public const int SAttack = 7;
    public const int SDefense = 8;
    public const int Agility = 9;
}

public class E_AttrChanged : ModuleEvent
{
    public int logicObjectId;
    public int changedAttrType;

    public E_AttrChanged(int logicObjectId, int changedAttrType) : base(null)
    {
        this.logicObjectId = logicObjectId;
        this.changedAttrType = changedAttrType;
    }
}

public class E_CombatAttrChanged : ModuleEvent
{
    public int logicObjectId;
    public int changedAttrType;

    public E_CombatAttrChanged(int logicObjectId, int changedAttrType) : base(null)
    {
        this.logicObjectId = logicObjectId;
        this.changedAttrType = changedAttrType;
    }
}

/// <summary>A living part of a logic object: its level, HP/MP/SP and their maxima, as the server syncs them.</summary>
public partial class Creature : LogicComponent
{
    public long Uuid;
    public string Name { get; set; }
    public int Level;
    public int HP;
    public int MaxHP;
    public int MP;
    public int MaxMP;
    public int SP;
    public int MaxSP;

    /// <summary>
    /// A Creature whose HP was never set has HP 0 and so counts as dead.
    /// </summary>
    public bool Die
    {
        get { return HP <= 0; }
    }

    [InitOnLoad]
    static void Init()
    {
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgSyncAttrs>((ushort)MsgCode.SyncAttrs, OnSyncAttrs);
    }

    /// <summary>
    /// Linear scan over every live logic object; the first Creature with the uuid wins, and null
    /// means there is none.
    /// </summary>
    static Creature Find(long uuid)
    {
        foreach (LogicObject obj in LogicObjectManager.instance.AllLogicObjects.Values)
        {
            Creature creature = obj.GetComponent<Creature>();
            if (creature != null && creature.Uuid == uuid)
            {
                return creature;
            }
        }
        return null;
    }

    /// <summary>Takes the synced attributes into the creature, then tells each change (E_AttrChanged, E_CombatAttrChanged).</summary>
    static void OnSyncAttrs(MsgSyncAttrs msg)
    {
        Creature creature = Find(msg.uuid);
        // A uuid with no creature drops the whole message.
        if (creature == null)
        {
            return;
        }
        Packet attrs = new Packet();
        // A missing attribute buffer loads as an empty one.
        attrs.Load(msg.attrData ?? new NetBuffer());
        foreach (int type in msg.attrTypes)
        {
            // Read before the write, so E_Die fires only on the crossing: HP 5 then CurHP 0 sends
            // E_Die, but a later CurHP -3 does not, since wasAlive is already false.
            bool wasAlive = !creature.Die;
            int value = attrs.Get<int>(type);
            // Codes outside the four cases, such as MaxMp 6, are not stored but still raise
            // E_AttrChanged.
            switch (type)
            {
            case AttributeTypeDef.Level: creature.Level = value; break;
            case AttributeTypeDef.CurHP: creature.HP = value; break;
            case AttributeTypeDef.CurMp: creature.MP = value; break;
            case AttributeTypeDef.CurSp: creature.SP = value; break;
            }
            EventManager.DispatchEvent(new E_AttrChanged(creature.logicObjectId, type));
            if (wasAlive && creature.Die)
            {
                EventManager.DispatchEvent(new E_Die(creature.logicObjectId));
            }
        }
        Packet combatAttrs = new Packet();
        combatAttrs.Load(msg.combatAttrData ?? new NetBuffer());
        // Only combat codes 0 to 2 (MaxHP, MaxMp, MaxSp) are applied here; the attack, defence and
        // agility codes in the packet are left alone.
        for (int type = CombatAttrTypeDef.MaxHP; type <= CombatAttrTypeDef.MaxSp; type++)
        {
            // int.MinValue marks a code the packet lacks: that maximum keeps its old value and no
            // event is sent.
            int value = combatAttrs.Get<int>(type, int.MinValue);
            if (value == int.MinValue)
            {
                continue;
            }
            if (type == CombatAttrTypeDef.MaxHP) creature.MaxHP = value;
            else if (type == CombatAttrTypeDef.MaxMp) creature.MaxMP = value;
            else creature.MaxSP = value;
            EventManager.DispatchEvent(new E_CombatAttrChanged(creature.logicObjectId, type));
        }
    }
}

public class CampOwner : LogicComponent
{
    public int CampId;
}

/// <summary>Marks the logic object a player plays.</summary>
public class Player : LogicComponent
{
}

/// <summary>Marks a pet's logic object.</summary>
public class Pet : LogicComponent
{
}

/// <summary>The role's tower data: made when the server syncs it as the role enters the tower, with the hero's logic object.</summary>
public partial class RoleMagicTower
{
    public long Uuid;

    /// <summary>
    /// Read live from whatever logic object the role holds, so it follows the hero that OnSync
    /// installs.
    /// </summary>
    public int Level
    {
        get { return Role.Instance.logicObject.GetComponent<Creature>().Level; }
    }

    [InitOnLoad]
    static void Init()
    {
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgSyncRoleMagicTowerData>((ushort)MessageId.MID_MsgSyncRoleMagicTowerData, OnSync);
    }

    static void OnSync(MsgSyncRoleMagicTowerData msg)
    {
        // Each sync makes a new instance, dropping the earlier one's data.
        Instance = new RoleMagicTower { Uuid = msg.uuid };
        if (Role.Instance.logicObject != null)
        {
            // Destroying the old object ends its components and removes it from LogicObjectManager
            // before the new hero registers.
            Role.Instance.logicObject.Destroy();
        }
        // The constructor registers the hero under msg.logicObjectId.
        LogicObject hero = new LogicObject(msg.logicObjectId, 0);
        Table_Creature row = Table_Creature.getById(Table_GameObject.getById(msg.gameObjectId).CreatureId);
        // Only the uuid, name and table row are set; the hero's level and points stay 0 until a
        // sync or a combat entry sets them.
        hero.AddComponent(new Creature { Uuid = msg.uuid, Name = Role.Instance.Name, tableCreature = row });
        hero.AddComponent<CampOwner>();
        hero.AddComponent<Player>();
        Role.Instance.logicObject = hero;
    }
}

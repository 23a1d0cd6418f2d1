/*
 * Shows a pet's level, its current and maximum HP, MP and SP, its combat stats, its skills and a
 * star row, all read from two attribute packets and the pet, game object and creature tables. A
 * handler registered at load opens the window when a combat-info reply arrives inside the magic
 * tower scene. OnShowImp loads the buffers into fresh packets, fills the labels through Refresh,
 * then looks the uuid up in the player's pet package to get the owner uuid and game object id.
 * While the window is shown, per-show handlers reload the packets on sync messages for the same
 * uuid and redraw on package changes. The level-up button passes the level and max MP cached by
 * the last Refresh to the level-up window.
 */
using hcore;
using FrameWork;
using FrameWork.Event;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pet stats window, filled from attribute packets, with a star row from the creature type.
/// </summary>
public class MagicTowerPetInfoUIBehavior : SingletonUIBehaviour<MagicTowerPetInfoUIBehavior>
{
    public UILabel LevelLabel;

    public UILabel HpLabel;
    public UILabel MpLabel;
    public UILabel SpLabel;

    public UILabel HAttackLabel;
    public UILabel HDefenseLabel;
    public UILabel MAttackLabel;
    public UILabel MDefenseLabel;
    public UILabel SAttackLabel;
    public UILabel SDefenseLabel;
    public UILabel AgilityLabel;

    public UISprite[] StarFlags;

    public UIWarpContainer SkillContainer;

    /// <summary>
    /// Uuid of the shown pet; the sync handlers compare against it, and OnShowImp and OnBtnLevelUp
    /// use it to look the pet up in the player's package.
    /// </summary>
    private long mUuid = 0;
    private int _oldLevel = 0;
    private int _oldMaxMP = 0;
    /// <summary>
    /// Starts as args[1]; OnShowImp replaces it with the pet table's GameObjectId when the uuid is
    /// in the pet package, and then uses it to reach the creature row for the stars.
    /// </summary>
    private int _gameObjectId = 0;

    /// <summary>
    /// Both packets are rebuilt on each show and reloaded in place by HandleMsgSyncAttrs; Refresh
    /// reads every label from them.
    /// </summary>
    private Packet attrData = null;
    private Packet combatAttrData = null;

    /// <summary>
    /// These handlers are registered once at load and live for the whole session, unlike the
    /// per-show handler in OnShow.
    /// </summary>
    [InitOnLoadAttribute]
    private static void Init()
    {
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgQueryCombatInfoRet>((ushort)MessageId.IDMSGQUERYCOMBATINFORET,
                                                                                    (MsgQueryCombatInfoRet msg) =>
                                                                                    {
                                                                                        // The instance is null-checked before
                                                                                        // IsInMagicTowerScene is read, so replies that
                                                                                        // arrive without a scene manager or outside the
                                                                                        // tower scene open nothing.
                                                                                        if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
                                                                                        {
                                                                                            // A gameObjectId of -1 is replaced in OnShowImp when
                                                                                            // the uuid is one of the player's own pets.
                                                                                            ShowUIImp<MagicTowerPetInfoUIBehavior>(msg.uuid, -1, msg.attrData, msg.combatAttrData, msg.skillDatas);
                                                                                        }
                                                                                    });

        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgSyncAttrs>((ushort)MessageId.IDMSGSYNCATTRS,
                                                                            (MsgSyncAttrs msg) =>
                                                                            {
                                                                                if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
                                                                                {
                                                                                    // While the window shows this uuid, HandleMsgSyncAttrs
                                                                                    // already posts the level-up notice, so this returns
                                                                                    // to avoid a second one.
                                                                                    if (IsShow<MagicTowerPetInfoUIBehavior>() && instance.mUuid == msg.uuid)
                                                                                    {
                                                                                        return;
                                                                                    }

                                                                                    // One notice is posted per Level entry in attrTypes,
                                                                                    // so a message that lists Level twice posts two
                                                                                    // notices.
                                                                                    foreach (int attrType in msg.attrTypes)
                                                                                    {
                                                                                        if (attrType == AttributeTypeDef.Level)
                                                                                        {
                                                                                            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("#944"));
                                                                                        }
                                                                                    }
                                                                                }
                                                                            });
    }

    public static void Show(long uuid, int gameObjectId, NetBuffer attrDataBuffer, NetBuffer combatAttrDataBuffer, Dictionary<long, SkillData> skillDatas)
    {
        // The arguments pass through unchanged, in the order OnShowImp reads them.
        ShowUIByName("MagicTowerPetInfoWnd", uuid, gameObjectId, attrDataBuffer, combatAttrDataBuffer, skillDatas);
    }

    /// <summary>
    /// The args order must match Show: uuid, gameObjectId, attr buffer, combat attr buffer, skill
    /// dictionary.
    /// </summary>
    protected override void OnShowImp(params object[] args)
    {
        mUuid = (long)args[0];
        _gameObjectId = (int)args[1];

        // New packets are created, so values from a pet shown earlier are not carried into this
        // one.
        attrData = new Packet();
        attrData.Load((NetBuffer)args[2]);

        combatAttrData = new Packet();
        combatAttrData.Load((NetBuffer)args[3]);

        Dictionary<long, SkillData> skillDatas = (Dictionary<long, SkillData>)args[4];

        Refresh();

        // ownerUuid stays 0 when the uuid is not in the player's pet package; every skill row then
        // gets 0, and its level-up click does nothing.
        long ownerUuid = 0;

        ItemPet itemPet = RolePetPackage.Instance.getByUuid(mUuid);
        if (itemPet != null)
        {
            ownerUuid = itemPet.OwnerUuid;

            Table_Pet tablePet = Table_Pet.getById(itemPet.petData.petId);

            // For one of the player's own pets, the table value overrides the id passed in,
            // including the -1 sent by the combat-info handler.
            _gameObjectId = tablePet.GameObjectId;
        }

        // The dictionary's value order decides the skill row order.
        SkillContainer.listData = skillDatas.Values;
        SkillContainer.initializeItem = (GameObject obj, object data) =>
        {
            // Every row gets the same ownerUuid, captured when this show ran.
            obj.GetComponent<MagicTowerPetSkillItem>().Init(ownerUuid, (SkillData)data);
        };

        Table_GameObject gameObjectData = Table_GameObject.getById(_gameObjectId);
        Table_Creature creatureData = Table_Creature.getById(gameObjectData.CreatureId);

        // Creature Type minus 2 is the index of the last lit star; stars past it are dimmed to 40%
        // alpha.
        int star = creatureData.Type - 2;

        // E.g. Type 4 gives star 2, so StarFlags 0 to 2 are opaque and the rest are at 0.4; Type 1
        // gives -1, so every star is dimmed.
        for (int i = 0; i < StarFlags.Length; ++i)
        {
            StarFlags[i].color = new Color(1.00f, 1.00f, 1.00f, (i <= star) ? 1.0f : 0.4f);
        }
    }

    private void Refresh()
    {
        // The latest level and max MP, which the level-up window checks.
        _oldLevel = attrData.Get<int>(AttributeTypeDef.Level);
        _oldMaxMP = combatAttrData.Get<int>(CombatAttrTypeDef.MaxMp);

        LevelLabel.text = attrData.Get<int>(AttributeTypeDef.Level).ToString();

        // Each bar reads its current value from attrData and its maximum from combatAttrData,
        // shown as "current/max".
        HpLabel.text = attrData.Get<int>(AttributeTypeDef.CurHP) + "/" + combatAttrData.Get<int>(CombatAttrTypeDef.MaxHP);
        MpLabel.text = attrData.Get<int>(AttributeTypeDef.CurMp) + "/" + combatAttrData.Get<int>(CombatAttrTypeDef.MaxMp);
        SpLabel.text = attrData.Get<int>(AttributeTypeDef.CurSp) + "/" + combatAttrData.Get<int>(CombatAttrTypeDef.MaxSp);

        HAttackLabel.text = combatAttrData.Get<int>(CombatAttrTypeDef.HAttack).ToString();
        HDefenseLabel.text = combatAttrData.Get<int>(CombatAttrTypeDef.HDefense).ToString();
        MAttackLabel.text = combatAttrData.Get<int>(CombatAttrTypeDef.MAttack).ToString();
        MDefenseLabel.text = combatAttrData.Get<int>(CombatAttrTypeDef.MDefense).ToString();
        SAttackLabel.text = combatAttrData.Get<int>(CombatAttrTypeDef.SAttack).ToString();
        SDefenseLabel.text = combatAttrData.Get<int>(CombatAttrTypeDef.SDefense).ToString();
        AgilityLabel.text = combatAttrData.Get<int>(CombatAttrTypeDef.Agility).ToString();
    }

    protected void OnShow()
    {
        // This handler is added per show and removed in OnHide; without the removal, stale
        // handlers would pile up.
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgSyncAttrs>((ushort)MessageId.IDMSGSYNCATTRS, HandleMsgSyncAttrs);
        // OnPackageChanged redraws the labels and the skill rows whenever the player's package
        // changes while the window is shown.
        EventManager.RegisterEventHandler<E_PackageChanged>(OnPackageChanged);
        SkillContainer.Refresh();
    }

    protected void OnHide()
    {
        MainLogic.GameMessageDispatcher.RemoveMessageHandler<MsgSyncAttrs>((ushort)MessageId.IDMSGSYNCATTRS, HandleMsgSyncAttrs);
        EventManager.RemoveEventHandler<E_PackageChanged>(OnPackageChanged);
    }

    private void HandleMsgSyncAttrs(MsgSyncAttrs msg)
    {
        // The sync message is shared by every object, so only updates for the shown uuid are
        // applied.
        if (msg.uuid == mUuid)
        {
            // The packets are reloaded in place and Refresh then updates the labels and the cached
            // level and max MP.
            attrData.Load(msg.attrData);
            combatAttrData.Load(msg.combatAttrData);

            Refresh();

            foreach (int attrType in msg.attrTypes)
            {
                // Level changes post the notice here, which is why the load-time sync handler
                // skips this uuid while the window is shown.
                if (attrType == AttributeTypeDef.Level)
                {
                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("#944"));
                }
            }
        }
    }

    public void OnBtnLevelUp()
    {
        // Only the player's own pets level up here.
        ItemPet itemPet = RolePetPackage.Instance.getByUuid(mUuid);
        // Pets that are not in the player's package are ignored without a notice.
        if (itemPet == null)
        {
            return;
        }
        Table_Pet tablePet = Table_Pet.getById(itemPet.petData.petId);
        // Creature Type is reached through pet, game object and creature tables, the same chain
        // whose type drives the star row.
        Table_Creature tableCreature = Table_Creature.getById(Table_GameObject.getById(tablePet.GameObjectId).CreatureId);

        // The level and max MP passed are the values cached by the most recent Refresh, not a
        // fresh read.
        MagicTowerLevelUpUIBehavior.Show(mUuid, tableCreature.Type, _oldMaxMP, _oldLevel);
    }

    private void OnPackageChanged(E_PackageChanged evt)
    {
        // isActiveAndEnabled keeps the redraw from running while this object is inactive or
        // disabled.
        if (isActiveAndEnabled)
        {
            Refresh();
            SkillContainer.Refresh();
        }
    }
}

/*
 * Displays a character's level, current/max HP, MP and SP and combat stats from two serialized
 * attribute packets. It opens either from a QueryAttrInfoRet reply while in the tower scene, with
 * the level-up button shown, or through Show, with the button hidden. OnShowImp loads both buffers
 * into Packets and redraws; while the SyncAttrs handler is registered, matching updates reload the
 * same Packets in place. The level and max MP cached by Refresh are what OnClickLevelUp passes on.
 */
using FrameWork.Event;
using hcore;
using MainLogic;
using table;
using UnityEngine;

public class MagicTowerCombatInfoUIBehavior : UIBehavior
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
    public GameObject LevelUpButton;

    int level;
    int maxMp;

    Packet attrData;
    Packet combatAttrData;
    

    [InitOnLoad]
    static void Init()
    {
        GameMessageDispatcher.RegisterMessageHandler((ushort)MsgCode.QueryAttrInfoRet, (MsgQueryAttrInfoRet msg) =>
        {
            // Registered once at load, the handler drops replies that arrive outside the tower
            // scene.
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
            {
				ShowUIImp<MagicTowerCombatInfoUIBehavior>(msg.attrData, msg.combatAttrData, true);
            }
        });
    }
    public static void Show(NetBuffer attrDataBuffer, NetBuffer combatAttrDataBuffer)
    {
        ShowUIImp<MagicTowerCombatInfoUIBehavior>(attrDataBuffer, combatAttrDataBuffer,false);
    }
    
    protected override void OnShowImp(params object[] args)
    {
		NetBuffer attrDataBuffer = (NetBuffer)args[0];
		NetBuffer combatAttrDataBuffer = (NetBuffer)args[1];
	    // Arguments are positional: attribute buffer, combat attribute buffer, then button
	    // visibility.
	    bool upgradeButtonVisible = (bool)args[2];

        attrData = new Packet();
        attrData.Load(attrDataBuffer);
        combatAttrData = new Packet();
        combatAttrData.Load(combatAttrDataBuffer);

        Refresh();

        LevelUpButton.SetActive(upgradeButtonVisible);
    }

    void Refresh()
    {
        level = attrData.Get<int>(AttributeTypeDef.Level);
        maxMp = combatAttrData.Get<int>(CombatAttrTypeDef.MaxMp);
        LevelLabel.text = attrData.Get<int>(AttributeTypeDef.Level).ToString();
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
        // OnShow and OnHide must stay paired so the handler is neither registered twice nor left
        // behind.
        GameMessageDispatcher.RegisterMessageHandler<MsgSyncAttrs>((ushort)MsgCode.SyncAttrs, HandleMsgSyncAttrs);
    }

    protected void OnHide()
    {
        GameMessageDispatcher.RemoveMessageHandler<MsgSyncAttrs>((ushort)MsgCode.SyncAttrs, HandleMsgSyncAttrs);
    }

    private void HandleMsgSyncAttrs(MsgSyncAttrs msg)
    {
        // A hidden button means the window came through Show, so it keeps its first snapshot and
        // ignores syncs.
        if (LevelUpButton.activeSelf == false)
            return;
        // Only syncs for the tower role's uuid apply; all others are dropped.
        if (msg.uuid == RoleMagicTower.Instance.Uuid)
        {
            attrData.Load(msg.attrData);
            combatAttrData.Load(msg.combatAttrData);
            Refresh();
        }
    }

    public void OnClickLevelUp()
    {
        // Passes the level and max MP cached by the last Refresh, so they match what the window
        // currently shows.
        MagicTowerLevelUpUIBehavior.Show(RoleMagicTower.Instance.Uuid, 1, maxMp, level);
    }
}

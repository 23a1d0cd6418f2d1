/*
 * Attribute page of the full player window. When enabled, it asks RoleScene for combat attributes
 * derived from the shown player's raw attributes, and the callback passes both buffers to Show.
 * Show loads each buffer into a Packet. Refresh then writes the level, the current/max pools and
 * the combat stats into labels, so it depends on Show having loaded both packets.
 */
using hcore;
using UnityEngine;

public class MagicTowerFullPlayerInfoPanel : UIMonoBehaviour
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

    /// <summary>
    /// Raw attributes of the shown player, holding the level and the current HP, MP and SP.
    /// </summary>
    Packet m_attrData;
    /// <summary>
    /// Derived combat attributes, holding the maxima and the attack, defense and agility values.
    /// </summary>
    Packet m_combatAttrData;

    void OnEnable()
    {        
        RoleScene.Instance.queryCombatInfoByAttr(SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>.instance.playerCombatInfo.gameObjectId, SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>.instance.playerCombatInfo.attrData, delegate (NetBuffer combatAttrData)
        {
            Show(SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>.instance.playerCombatInfo.attrData, combatAttrData);
        });
    }

    public void Show(NetBuffer attrDataBuffer, NetBuffer combatAttrDataBuffer)
    {
        m_attrData = new Packet();
        m_attrData.Load(attrDataBuffer);

        m_combatAttrData = new Packet();
        m_combatAttrData.Load(combatAttrDataBuffer);

        Refresh();
    }

    private void Refresh()
    {
        LevelLabel.text = m_attrData.Get<int>(AttributeTypeDef.Level).ToString();
        // Each pool is shown as current over maximum taken from the two packets, e.g. 120 current
        // and 300 max gives 120/300.
        HpLabel.text = m_attrData.Get<int>(AttributeTypeDef.CurHP) + "/" + m_combatAttrData.Get<int>(CombatAttrTypeDef.MaxHP);
        MpLabel.text = m_attrData.Get<int>(AttributeTypeDef.CurMp) + "/" + m_combatAttrData.Get<int>(CombatAttrTypeDef.MaxMp);
        SpLabel.text = m_attrData.Get<int>(AttributeTypeDef.CurSp) + "/" + m_combatAttrData.Get<int>(CombatAttrTypeDef.MaxSp);
        HAttackLabel.text = m_combatAttrData.Get<int>(CombatAttrTypeDef.HAttack).ToString();
        HDefenseLabel.text = m_combatAttrData.Get<int>(CombatAttrTypeDef.HDefense).ToString();
        MAttackLabel.text = m_combatAttrData.Get<int>(CombatAttrTypeDef.MAttack).ToString();
        MDefenseLabel.text = m_combatAttrData.Get<int>(CombatAttrTypeDef.MDefense).ToString();
        SAttackLabel.text = m_combatAttrData.Get<int>(CombatAttrTypeDef.SAttack).ToString();
        SDefenseLabel.text = m_combatAttrData.Get<int>(CombatAttrTypeDef.SDefense).ToString();
        AgilityLabel.text = m_combatAttrData.Get<int>(CombatAttrTypeDef.Agility).ToString();
    }
}

/*
 * One pet in the full player window's pet list, showing the name from the object table, the level
 * from the attributes with a fallback of 1, and star icons. Clicking queries the pet's combat
 * attributes and then opens the pet window.
 */
using hcore;
using System;
using UnityEngine;

public class MagicTowerFullPlayerInfoPetItem : UIMonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UISprite[] StarFlags;
    
    private CombatObjectInfo m_combatInfo;

    public void Init(CombatObjectInfo info)
    {
        m_combatInfo = info;
        var gameObjRecord = Table_GameObject.getById(info.gameObjectId);
        NameLabel.text = gameObjRecord.Name;
        Packet attrData = new Packet();
        attrData.Load(info.attrData);
        LevelLabel.text = attrData.Get<int>(AttributeTypeDef.Level, 1).ToString();

        // The star count is the creature Type minus 2, and every flag up to that index is opaque.
        // Type 4 gives 2, which lights flags 0 to 2 and dims the rest to 0.4 alpha.
        int starNum = Table_Creature.getById(gameObjRecord.CreatureId).Type - 2;
        for (int i = 0; i < StarFlags.Length; ++i)
        {
            StarFlags[i].color = new Color(1f, 1f, 1f, i <=  starNum ? 1f : 0.4f);
        }
    }

    public void OnClickItem()
    {
        RoleScene.Instance.queryCombatInfoByAttr(m_combatInfo.gameObjectId, m_combatInfo.attrData, delegate (NetBuffer combatAttrData)
        {
            MagicTowerPetInfoUIBehavior.Show(-1, m_combatInfo.gameObjectId, m_combatInfo.attrData, combatAttrData, m_combatInfo.skillData.skillDatas);
        });
    }
}

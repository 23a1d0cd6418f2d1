/*
 * Each time it is enabled, lists the shown player's skills as stored on the full player window.
 */
using UnityEngine;
using System;

public class MagicTowerFullPlayerInfoSkillPanel : UIMonoBehaviour
{
    public UIWarpContainer ItemContainer;

    void OnEnable()
    {
        Refresh();
    }
    private void Refresh()
    {
        ItemContainer.listData = SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>.instance.playerCombatInfo.skillData.skillDatas.Values;
        // The filter drops the default skill and any passive skill, so only the remaining active
        // skills get rows.
        ItemContainer.filterItem = delegate (System.Object data)
        {
            SkillData skillData = (SkillData)data;
            if (skillData.skillid == SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>.instance.playerCombatInfo.skillData.defaultSkillId)
            {
                return false;
            }
            if (Table_Skill.getById(skillData.skillid).IsPassive)
            {
                return false;
            }
            return true;
        };
        ItemContainer.initializeItem =delegate (GameObject obj, object data)
        {
            obj.GetComponent<MagicTowerFullPlayerInfoSkillItem>().Init((SkillData)data);
        };
        ItemContainer.Refresh();
    }
}

/*
 * Fills a detail panel for one magic tower copy. The level is derived from the copy id, and a
 * description is built from the copy's table row, with one rule clause per active restriction in
 * the order of the checks below, ending with a first-clear reward summary.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerCopyInfoUIBehavior : UIBehavior
{
    public UILabel LevelLabel;
    public UILabel RequireLevelLabel;
    public UILabel DescLabel;
    /// <summary>
    /// Callers pass only the copy id, which reaches OnShowImp as args[0].
    /// </summary>
    public static void Show(int copyId)
    {
        ShowUIImp<MagicTowerCopyInfoUIBehavior>(copyId);
    }

    protected override void OnShowImp(params object[] args)
    {
        int copyId = (int)args[0];
        // Copy ids are offset by 1000 from the displayed level, so id 1005 shows level 5.
        int level = copyId - 1000;
        LevelLabel.text = level.ToString();

        Table_MagicTowerCopy tableData = Table_MagicTowerCopy.getById(copyId);

        RequireLevelLabel.text = tableData.MinLevel + " ~ " + tableData.MaxLevel;

        DescLabel.text = level + "级秘境；";

        // Zero forbids pets, a positive count states the limit, and a negative count adds no pet
        // clause.
        if (tableData.MaxUsePetCount == 0)
        {
            DescLabel.text += "不能携带宠物；";
        }
        else if (tableData.MaxUsePetCount > 0)
        {
            DescLabel.text += "只能携带" + tableData.MaxUsePetCount + "只宠物；";
        }

        if (!tableData.CanCarryPet)
        {
            DescLabel.text += "秘境内不能更换宠物；";
        }
        
        if (tableData.FreezePlayer)
        {
            DescLabel.text += "玩家无法参加战斗；";
        }

        if (tableData.EnterTimesDaily > 0)
        {
            DescLabel.text += "每日只能进入该秘境" + tableData.EnterTimesDaily + "次；";
        }

        if (tableData.EnterTimesTotal > 0)
        {
            DescLabel.text += "总共只能进入该秘境" + tableData.EnterTimesTotal + "次；";
        }

        if (tableData.DisableWeapon)
        {
            DescLabel.text += "秘境内所有武器装备无法生效；";
        }

        if (tableData.DisableSkill)
        {
            DescLabel.text += "秘境内所有生物只能使用普通攻击，无法使用其他技能；";
        }

        if (!tableData.CanRecoveryHp)
        {
            DescLabel.text += "秘境内无法使用治疗药剂；";
        }

        if (!tableData.CanRecoveryMp)
        {
            DescLabel.text += "秘境内无法使用魔法药剂；";
        }

        if (!tableData.CanRecoverySp)
        {
            DescLabel.text += "秘境内无法使用精神药剂；";
        }

        if (tableData.RefreshDaily)
        {
            DescLabel.text += "每日0点重置；";
        }

        List<int> itemIds = new List<int>();
        List<int> itemCounts = new List<int>();
        // Reward slots are read in order and reading stops at the first id of 0 or less, so later
        // slots are ignored; itemIds and itemCounts stay aligned by index for
        // ItemUtils.GetItemsDesc.
        for (int i = 0; i < tableData.GetRewardItemIdCount(); i++)
        {
            int itemId = tableData.getRewardItemIdByIndex(i);
            if (itemId <= 0)
            {
                break;
            }
            itemIds.Add(itemId);
            itemCounts.Add(tableData.getRewardItemCountByIndex(i));
        }

        DescLabel.text += "消灭所有魔怪即可通过秘境；首次通过该秘境可以获得奖励：" + ItemUtils.GetItemsDesc(itemIds, itemCounts) + "！";
    }
}

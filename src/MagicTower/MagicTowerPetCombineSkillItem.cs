/*
 * Shows one skill row in the pet merge window: the skill name and current level, and, when a
 * preview level is given, that level plus a button that opens the skill enhance info for it.
 */
using UnityEngine;

public class MagicTowerPetCombineSkillItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DstLevelLabel;
    public GameObject InfoButton;

    private ItemSkill _skillData = null;

    /// <summary>
    /// -1 means no preview level; Init then blanks the target label and hides the info button.
    /// </summary>
    private int _dstLevel = -1;

    public void Init(ItemSkill skillData, int dstLevel)
    {
        _skillData = skillData;
        _dstLevel = dstLevel;

        NameLabel.text = Table_Skill.getById(skillData.skillId).Name;

        LevelLabel.text = "Lv " + skillData.level;

        if (dstLevel == -1)
        {
            DstLevelLabel.text = "";
        }
        else
        {
            DstLevelLabel.text = "Lv " + dstLevel;
        }

        InfoButton.SetActive(dstLevel != -1);
    }

    public void OnClickCombineInfo()
    {
        MagicTowerSkillEnhanceInfoUIBehavior.Show(_skillData.skillData, _dstLevel);
    }
}

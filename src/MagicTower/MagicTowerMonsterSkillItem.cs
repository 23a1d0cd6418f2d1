/*
 * Fills one monster skill row with the skill's name from the table, its level, and a description
 * for that level from MagicTowerUtils.
 */
using UnityEngine;

public class MagicTowerMonsterSkillItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;

    public UILabel DescLabel;

    public void Init(int skillId, int level)
    {
        NameLabel.text = Table_Skill.getById(skillId).Name;
        LevelLabel.text = level.ToString();
        DescLabel.text = MagicTowerUtils.GetSkillDesc2(skillId, level);
    }
}

/*
 * One skill row, showing the table name, a full description built from the skill id and level, and
 * the level number.
 */
using UnityEngine;

public class MagicTowerFullPlayerInfoSkillItem : UIMonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UILabel LevelLabel;

    public void Init(SkillData skillData)
    {
        NameLabel.text = Table_Skill.getById(skillData.skillid).Name;
        DescLabel.text = MagicTowerUtils.GetSkillFullDesc(skillData.skillid, skillData.level);
        LevelLabel.text = skillData.level.ToString();
    }
}

/*
 * Read-only skill info window; Show unpacks the skill id and level from the item, and OnShowImp
 * fills the name, level and full description from them.
 */
using UnityEngine;

public class MagicTowerSkillInfoUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DescLabel;
    public static void Show(ItemSkill item)
    {
        ShowUIImp<MagicTowerSkillInfoUIBehavior>(item.skillId, item.level);
    }

    protected override void OnShowImp(params object[] args)
    {
        int skillId = (int)args[0];
        int level = (int)args[1];

        var tableSkill = Table_Skill.getById(skillId);

        NameLabel.text = tableSkill.Name;
        LevelLabel.text = level.ToString();

        DescLabel.text = MagicTowerUtils.GetSkillFullDesc(skillId, level);

    }
}

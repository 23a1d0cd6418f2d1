/*
 * Read-only window that compares a skill's current level with a given target level. Show checks
 * the enhance table before opening, OnShowImp fills the name, level and two descriptions, and
 * OnShow lays out the table and scroll view.
 */
using UnityEngine;

public class MagicTowerSkillEnhanceInfoUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DescLabel;
    public UILabel NextLevelLabel;
    public UILabel NextDescLabel;
    public UIScrollView ScrollView;
    public UITable Table;

    private SkillData _skill;

    public static void Show(SkillData skillData, int dstLevel)
    {
        var table = Table_SkillEnhance.getById(skillData.skillid);

        // Opening is refused when the skill has no enhance row or one more step would pass MaxLevel.
        if (table == null || skillData.level + table.LevelUpStep > table.MaxLevel)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("当前已经达到最高等级，无法升级！");
            EventManager.DispatchEvent(e);

            return;
        }

        ShowUIImp<MagicTowerSkillEnhanceInfoUIBehavior>(skillData, dstLevel);
    }

    protected override void OnShowImp(params object[] args)
    {
        _skill = (SkillData)args[0];
        // dstLevel is shown exactly as passed; it is not checked against the step or MaxLevel
        // here.
        int dstLevel = (int)args[1];

        var tableSkill = Table_Skill.getById(_skill.skillid);

        NameLabel.text = tableSkill.Name;
        LevelLabel.text = _skill.level.ToString();

        NextLevelLabel.text = dstLevel.ToString();

        DescLabel.text = MagicTowerUtils.GetSkillFullDesc(_skill.skillid, _skill.level);
        NextDescLabel.text = MagicTowerUtils.GetSkillFullDesc(_skill.skillid, dstLevel);
    }

    protected void OnShow()
    {
        ScrollView.ResetPosition();
        Table.Reposition();
    }
}

/*
 * Skill enhance window that previews the next step of a skill's level, its cost and its success
 * rate, and sends the enhance request. Show opens it only when one more LevelUpStep fits under
 * MaxLevel, and passes the owner uuid and the SkillData in that order. OnShowImp asks for the
 * owner's level through an E_GetLevel event to work out the rate. OnBtnEnhance checks the cost
 * items, calls RoleSkillPackage, updates the local level on success, and hides either way.
 */
using UnityEngine;

public class MagicTowerSkillEnhanceUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DescLabel;
    public UILabel NextLevelLabel;
    public UILabel NextDescLabel;
    public UILabel CostLabel;
    public UILabel RateLabel;
    public UIScrollView ScrollView;
    public UITable Table;

    private SkillData _skill;

    public static void Show(long ownerUuid, SkillData skillData)
    {
        var table = Table_SkillEnhance.getById(skillData.skillid);

        // If the skill has no enhance row, or one more step would pass MaxLevel, the window does not open.
        if (table == null || skillData.level + table.LevelUpStep > table.MaxLevel)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("当前已经达到最高等级，无法升级！");
            EventManager.DispatchEvent(e);

            return;
        }

        ShowUIImp<MagicTowerSkillEnhanceUIBehavior>(ownerUuid, skillData);
    }

    protected override void OnShowImp(params object[] args)
    {
        long ownerUuid = (long)args[0];
        _skill = (SkillData) args[1];

        var tableSkill = Table_Skill.getById(_skill.skillid);
        var tableSkillEnhance = Table_SkillEnhance.getById(_skill.skillid);

        NameLabel.text = tableSkill.Name;
        LevelLabel.text = _skill.level.ToString();

        // The next level is always one LevelUpStep above the current level, the same step that
        // Show checked against MaxLevel.
        NextLevelLabel.text = (_skill.level + tableSkillEnhance.LevelUpStep).ToString();

        DescLabel.text = MagicTowerUtils.GetSkillFullDesc(_skill.skillid, _skill.level);
        NextDescLabel.text = MagicTowerUtils.GetSkillFullDesc(_skill.skillid, _skill.level + tableSkillEnhance.LevelUpStep);

        CostLabel.text = MagicTowerUtils.GetSkillEnhanceCostDesc(_skill.skillid, _skill.level);

        // The owner's level is read from the event object after DispatchEvent returns, so it
        // depends on a handler filling it during dispatch.
        E_GetLevel e_getLevel = new E_GetLevel(ownerUuid);
        EventManager.DispatchEvent(e_getLevel);

        float rate = 10000;
        // The rate compares the current skill level, not the next one, with the owner level: 10000
        // is cut by 10% per level above it, so one level above shows "90%".
        for (int i = 0; i < _skill.level - e_getLevel.level; i++)
        {
            rate *= 0.9f;
        }
        RateLabel.text = (int)rate * 100 / 10000f + "%";
    }

    protected void OnShow()
    {
        ScrollView.ResetPosition();
        Table.Reposition();
    }


    public void OnBtnEnhance()
    {
        if (!MagicTowerUtils.HasEnoughSkillEnhanceCostItem(_skill.skillid, _skill.level))
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("当前技能升级所需物品不足！");
            EventManager.DispatchEvent(e);
            return;
        }

        RoleSkillPackage.Instance.enhanceSkill(_skill.uuid, delegate(bool success)
        {
            if (success)
            {
                var tableSkillEnhance = Table_SkillEnhance.getById(_skill.skillid);
                // On success the held SkillData's level is raised by the step, so later reads of
                // this object see the new level.
                _skill.level += tableSkillEnhance.LevelUpStep;

                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("技能升级成功！");
                EventManager.DispatchEvent(e);
            }
            else
            {
                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("技能升级失败！");
                EventManager.DispatchEvent(e);
            }

            Hide();
        });
    }

    public void OnBtnHelp()
    {
        E_ShowMagicTowerHelpBox e = new E_ShowMagicTowerHelpBox("#165", "#960");
        EventManager.DispatchEvent(e);
    }
}

/*
 * Skill fusion window: one skill is levelled up by using up a second "waste" skill. OnShowImp
 * stores the target and clears any earlier choice, and Refresh works out and shows the result
 * level, cost and success rate. OnBtnChooseWasteSkill sets the waste skill and recomputes the
 * preview. OnBtnCombine checks the choice against the _resultLevel that Refresh last computed
 * before it asks RoleSkillPackage to combine. After the server reply the window always hides.
 */
using UnityEngine;

public class MagicTowerSkillCombineUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DescLabel;
    public UILabel NextLevelLabel;
    public UILabel NextDescLabel;
    public UILabel CostLabel;
    public UILabel WasteSkillNameLabel;
    public UILabel WasteSkillLevelLabel;
    public UILabel RateLabel;
    public UIScrollView ScrollView;
    public UITable Table;

    private ItemSkill _skill;
    private ItemSkill _wasteSkill;

    /// <summary>
    /// Level the target would reach. Refresh sets it and OnBtnCombine reads it, so it is only
    /// meaningful after a waste skill has been chosen.
    /// </summary>
    private int _resultLevel;

    public static void Show(ItemSkill item)
    {
        ShowUIImp<MagicTowerSkillCombineUIBehavior>(item);
    }

    protected override void OnShowImp(params object[] args)
    {
        _skill = (ItemSkill)args[0];
        _wasteSkill = null;

        var tableSkill = Table_Skill.getById(_skill.skillId);

        NameLabel.text = tableSkill.Name;
        LevelLabel.text = _skill.level.ToString();

        Refresh();
    }

    private void Refresh()
    {
        DescLabel.text = _skill.Table.Tips + MagicTowerUtils.GetSkillDesc(_skill.skillId, _skill.level);
        // With no waste skill chosen, every preview label is blanked and only the current
        // description is shown.
        if (_wasteSkill == null)
        {
            NextLevelLabel.text = "";
            NextDescLabel.text = "";
            CostLabel.text = "";
            WasteSkillNameLabel.text = "";
            WasteSkillLevelLabel.text = "";
            RateLabel.text = "";

            Table.Reposition();
            ScrollView.ResetPosition();

            return;
        }

        var tableSkill = Table_Skill.getById(_wasteSkill.skillId);

        WasteSkillNameLabel.text = tableSkill.Name;
        WasteSkillLevelLabel.text = "Lv " + "[00ff00]" + _wasteSkill.level + "[-]";

        var tableSkillExt = Table_SkillExt.getById(_skill.skillId);
        var tableSkillEnhance = Table_SkillEnhance.getById(_skill.skillId);

        // Fusion points equal the level-formula value at index 5 for the waste skill's level minus
        // one, times the waste skill's CombineRate.
        int weight = Table_LevelFormula.getById(_wasteSkill.level - 1).getFormulaByIndex(5) * Table_SkillExt.getById(_wasteSkill.skillId).CombineRate;


        _resultLevel = _skill.level;

        // Each pass pays the weight cost for the current result level, and the level rises only if
        // the points did not go negative. Example: 250 points at cost 100 per level gives 150
        // (+1), then 50 (+1), then -50 (no rise), so the result is two levels up. The result is
        // clamped to the enhance table's MaxLevel.
        while (weight > 0)
        {
           int costWeight = SimulationUtil.parseComplexValue(tableSkillExt.CombineLevelWeight, 0, _resultLevel);
           weight -= costWeight;
           if (weight >= 0)
           {
               _resultLevel += 1;
           }

           if (_resultLevel >= tableSkillEnhance.MaxLevel)
           {
               _resultLevel = tableSkillEnhance.MaxLevel;
               break;
           }
        }

        NextLevelLabel.text = _resultLevel.ToString();

        NextDescLabel.text = _skill.Table.Tips + MagicTowerUtils.GetSkillDesc(_skill.skillId, _resultLevel);

        CostLabel.text = MagicTowerUtils.GetSkillCombineCostDesc(_skill, _resultLevel);

        int roleLevel = RoleMagicTower.Instance.Level;
        // Base rate is 10000, cut by 10% for each level the result exceeds the role's level. One
        // level over gives 9000, shown as "90%"; at or below the role level it stays 100%.
        float rate = 10000;
        for (int i = 0; i < _resultLevel - roleLevel; i++)
        {
            rate *= 0.9f;
        }
        RateLabel.text = (int)rate * 100 / 10000f + "%";

        Table.Reposition();
        ScrollView.ResetPosition();
    }

    public void OnBtnCombine()
    {
        // The checks run in order: a waste skill is chosen, it is not equipped, the cost items are
        // held, and the fusion actually raises the level. The first check that fails shows its
        // notice and stops.
        if (_wasteSkill == null)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("请选择消耗技能！");
            EventManager.DispatchEvent(e);
            return;
        }

        if (_wasteSkill.Dressed)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("技能【" + Table_Skill.getById(_wasteSkill.skillId).Name + "】正在使用中，不能作为消耗技能，请先取消使用！");
            EventManager.DispatchEvent(e);
            return;
        }

        if (!MagicTowerUtils.HasEnoughSkillCombineCostItem(_skill, _resultLevel))
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("当前技能融合所需物品不足！");
            EventManager.DispatchEvent(e);
            return;
        }

        if (_skill.level == _resultLevel)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("目标技能无法使用所选技能融合进行升级！");
            EventManager.DispatchEvent(e);
            return;
        }

        // The callback reports success or failure and then closes the window in both cases.
        RoleSkillPackage.Instance.combineSkill(_skill.ItemUuid, _wasteSkill.ItemUuid, delegate(bool success)
        {
            if (success)
            {
                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("技能融合成功！");
                EventManager.DispatchEvent(e);
            }
            else
            {
                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("技能融合失败！");
                EventManager.DispatchEvent(e);
            }

            Hide();
        });
    }

    public void OnBtnChooseWasteSkill()
    {
        MagicTowerUtils.ChooseSkill(RoleMagicTower.Instance.Uuid, delegate(long uuid)
        {
            // Picking the target skill itself is refused, and an id not found in the package
            // leaves the current choice unchanged.
            if (uuid == _skill.ItemUuid)
            {
                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("不能选择融合技能作为消耗技能！");
                EventManager.DispatchEvent(e);

                return;
            }

            var item = (ItemSkill)RoleSkillPackage.Instance.getItem(uuid);

            if (item == null)
            {
                return;
            }

            _wasteSkill = item;

            Refresh();
        });
    }

    public void OnBtnHelp()
    {
        E_ShowMagicTowerHelpBox e = new E_ShowMagicTowerHelpBox("#165", "#963");
        EventManager.DispatchEvent(e);
    }
}

/*
 * Runs the pet merge window. Show opens it for a target pet, and OnShowImp gathers the skills
 * owned by that pet. Choosing a second pet to consume triggers Refresh, which previews the
 * target's resulting level, the merge cost, a success rate and each skill's resulting level.
 * OnBtnCombine checks the consumed pet, its deployment state and the cost items, asks for
 * confirmation when no level would be gained, then requests the merge from RolePetPackage.
 */
using System.Collections.Generic;
using hcore;
using FrameWork;
using FrameWork.Event;
using UnityEngine;

public class MagicTowerPetCombineUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel LevelLabel;

    public UILabel NextLevelLabel;
    public UILabel CostLabel;
    public UILabel WastePetNameLabel;
    public UILabel WastePetLevelLabel;
    public UILabel RateLabel;

    public UIWarpContainer SkillContainer;

    private ItemPet _srcItem = null;
    private ItemPet _wastePet = null;

    private List<ItemSkill> _skillItems = new List<ItemSkill>();
    private List<int> _dstSkillLevels = new List<int>();

    /// <summary>
    /// _dstLevel and _skillCost are computed in Refresh and reused by OnBtnCombine's cost check, so
    /// they reflect the last chosen consumed pet.
    /// </summary>
    private int _dstLevel = 0;
    private int _skillCost = 0;

    public static void Show(ItemPet item)
    {
        ShowUIImp<MagicTowerPetCombineUIBehavior>(item);
    }

    protected override void OnShowImp(params object[] args)
    {
        _srcItem = (ItemPet)args[0];
        _wastePet = null;

        NameLabel.text = _srcItem.Table.Name;
        LevelLabel.text = _srcItem.level.ToString();

        _skillItems.Clear();
        _dstSkillLevels.Clear();

        foreach (Item item in RoleSkillPackage.Instance.getAllItems())
        {
            if (item.OwnerUuid == _srcItem.ItemUuid)
            {
                _skillItems.Add((ItemSkill)item);
            }
        }

        // Sorting by item id fixes the row order, which must match the index order used for
        // _dstSkillLevels.
        _skillItems.Sort((ItemSkill l, ItemSkill r) => { return l.ItemId.CompareTo(r.ItemId); });

        SkillContainer.listData = _skillItems;
        SkillContainer.initializeItem = (GameObject obj, object data) =>
        {
            MagicTowerPetCombineSkillItem sk_item = obj.GetComponent<MagicTowerPetCombineSkillItem>();

            // Before a consumed pet is picked the level list is empty and rows show no preview;
            // afterwards CurItemIndex picks the row's entry from the parallel list.
            if (_dstSkillLevels.Count == 0)
            {
                sk_item.Init((ItemSkill)data, -1);
            }
            else
            {
                sk_item.Init((ItemSkill)data, _dstSkillLevels[SkillContainer.CurItemIndex]);
            }
        };
        SkillContainer.Refresh();

        Refresh();
    }

    private void Refresh()
    {
        if (_wastePet == null)
        {
            NextLevelLabel.text = "";
            CostLabel.text = "";
            WastePetNameLabel.text = "";
            WastePetLevelLabel.text = "";

            SkillContainer.Refresh();

            return;
        }

        Table_Pet tableWastePet = Table_Pet.getById(_wastePet.petId);

        WastePetNameLabel.text = _wastePet.Table.Name;
        WastePetLevelLabel.text = "Lv [00ff00]" + _wastePet.level + "[-]";

        Table_Pet tablePet = Table_Pet.getById(_srcItem.petId);

        // The consumed pet's worth is formula column 5 of the level-formula row for its level
        // minus one, multiplied by its CombineRate.
        int originCost = Table_LevelFormula.getById(_wastePet.level - 1).getFormulaByIndex(5) * tableWastePet.CombineRate;

        _dstLevel = _srcItem.level;

        // Each pass spends the weight for the current target level, and a level is gained only
        // while the remaining value stays non-negative. For example, value 250 with weight 100 per
        // level gives 150 (+1), then 50 (+1), then -50 with no gain, so two levels. If the new
        // level has no creature level row, the gain is undone and the loop stops.
        while (originCost > 0)
        {
            int w = SimulationUtil.parseComplexValue(tablePet.CombineLevelWeight, 0, _dstLevel);
            originCost -= w;

            if (originCost >= 0)
            {
                ++_dstLevel;
            }

            if(Table_CreatureLevel.getByKey(1, _dstLevel) == null)
            {
                --_dstLevel;
                break;
            }
        }

        int skillCost = 0;

        foreach (Item item in RoleSkillPackage.Instance.getAllItems())
        {
            if (item.OwnerUuid == _wastePet.ItemUuid)
            {
                ItemSkill skill = (ItemSkill)item;
                Table_SkillExt tableSkillExt = Table_SkillExt.getById(skill.skillId);

                // Each skill owned by the consumed pet adds a value computed the same way as the
                // pet's, from its own level and CombineRate; the sum is spread over the target
                // pet's skills below.
                skillCost += Table_LevelFormula.getById(skill.level - 1).getFormulaByIndex(5) * tableSkillExt.CombineRate;
            }
        }

        _skillCost = skillCost;

        NextLevelLabel.text = _dstLevel.ToString();
        CostLabel.text = MagicTowerUtils.GetPetCombineCostDesc(_srcItem, _dstLevel, skillCost);

        int curLevel = RoleMagicTower.Instance.Level;
        float totalRate = 10000;

        // The rate starts at 10000 and loses 10% for each level the result would be above the
        // player's tower level. For example, two levels over gives 8100, shown as 81%; at or below
        // that level the loop does not run and 100% is shown.
        for (int i = 0;i < _dstLevel - curLevel;++ i)
        {
            totalRate *= 0.9f;
        }

        RateLabel.text = ((int)(totalRate) * 100 / 10000f).ToString() + "%";

        _dstSkillLevels.Clear();

        // Each preview starts from the skill's current level, so choosing a different consumed pet
        // recomputes from scratch.
        for (int i = 0; i < _skillItems.Count; ++i)
        {
            _dstSkillLevels.Add(_skillItems[i].level);
        }

        // Each pass takes one weight per skill in list order, round robin; a skill at MaxLevel (or
        // with no enhance row) is passed over.
        while (skillCost > 0)
        {
            bool hasSuitableSkill = true;

            for (int i = 0; i < _skillItems.Count; ++i)
            {
                ItemSkill skillItem = _skillItems[i];

                Table_SkillExt tableSkillExt = Table_SkillExt.getById(skillItem.skillId);
                Table_SkillEnhance tableEnhance = Table_SkillEnhance.getById(skillItem.skillId);

                int skillDstLevel = _dstSkillLevels[i];
                if (tableEnhance == null || skillDstLevel >= tableEnhance.MaxLevel)
                {
                    continue;
                }
                // The weight depends on the level already previewed for this skill, so later
                // passes read the weight for each successive level.
                int w = SimulationUtil.parseComplexValue(tableSkillExt.CombineLevelWeight, 0, skillDstLevel);

                skillCost -= w;

                if (skillCost >= 0)
                {
                    ++skillDstLevel;
                }

                _dstSkillLevels[i] = skillDstLevel;

                // Any skill that could still take a level keeps the outer loop running; the loop
                // exits when every skill is capped.
                hasSuitableSkill = false;
            }

            if (hasSuitableSkill)
            {
                break;
            }
        }

        // Refreshing re-runs initializeItem so the rows pick up the new preview levels.
        SkillContainer.Refresh();
    }

    public void OnBtnCombine()
    {
        if (_wastePet == null)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("请选择消耗宠物！"));

            return;
        }

        if (_wastePet.petData.carry)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("宠物【" + _wastePet.Table.Name + "】正在出战中，不能作为消耗宠物，请先取消出战！"));
            return;
        }

        if (!MagicTowerUtils.HasEnoughPetCombineCostItem(_srcItem, _dstLevel, _skillCost))
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前宠物融合所需物品不足！"));

            return;
        }

        System.Action imp = () => {
            // The window hides after the result callback whether or not the merge succeeded.
            RolePetPackage.Instance.combinePet(_srcItem.ItemUuid, _wastePet.ItemUuid, (bool success) =>
            {
                if (success)
                {
                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("宠物融合成功！"));
                }
                else
                {
                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("宠物融合失败！"));
                }

                Hide();
            }, null);
        };

        // When the merge would not raise the level, the request waits for the player to confirm;
        // otherwise it is sent at once.
        if (_srcItem.level == _dstLevel)
        {
            EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("目标宠物等级、属性不会有任何提升，是否继续融合？", imp, true));
        }
        else
        {
            imp();
        }
    }

    public void OnBtnChooseWastePet()
    {
        MagicTowerUtils.ChoosePet((long uuid) =>
        {
            // The target pet itself can't be picked; the target's deployment check also runs here,
            // so a deployed target blocks any choice.
            if (uuid == _srcItem.ItemUuid)
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("不能选择融合宠物作为消耗宠物！"));

                return;
            }

            if (_srcItem.petData.carry)
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("目标宠物正在出战中，不能进行融合，请先取消出战！"));
                return;
            }

            var item = RolePetPackage.Instance.getByUuid(uuid);

            // A uuid with no pet in the package leaves the previous choice and preview unchanged.
            if (item == null)
            {
                return;
            }

            _wastePet = item;

            Refresh();
        });
    }

    public void OnBtnHelp()
    {
        EventManager.DispatchEvent(new E_ShowMagicTowerHelpBox("#165", "#964"));
    }
}

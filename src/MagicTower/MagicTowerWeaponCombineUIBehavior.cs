/*
 * Weapon fusion window: one weapon is levelled up by using up a second "waste" weapon. OnShowImp
 * stores the target and clears the choice, and Refresh computes the result level, cost and rate.
 * OnBtnChooseWasteWeapon picks the waste weapon and refreshes the preview. OnBtnCombine validates
 * the choice against the last computed _resultLevel, then asks RoleWeaponPackage to combine and
 * hides the window after the reply.
 */
using UnityEngine;

public class MagicTowerWeaponCombineUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DescLabel;
    public UILabel NextLevelLabel;
    public UILabel NextDescLabel;
    public UILabel CostLabel;
    public UILabel WasteWeaponNameLabel;
    public UILabel WasteWeaponLevelLabel;
    public UILabel RateLabel;
    public UIScrollView ScrollView;
    public UITable Table;

    private ItemWeapon _weapon;
    private ItemWeapon _wasteWeapon;

    /// <summary>
    /// Level the target weapon would reach, set by Refresh and checked by OnBtnCombine; it only
    /// holds a real value after a waste weapon has been chosen.
    /// </summary>
    private int _resultLevel;

    public static void Show(ItemWeapon item)
    {
        ShowUIImp<MagicTowerWeaponCombineUIBehavior>(item);
    }

    protected override void OnShowImp(params object[] args)
    {
        _weapon = (ItemWeapon) args[0];
        _wasteWeapon = null;

        NameLabel.text = _weapon.Table.Name;
        LevelLabel.text = _weapon.level.ToString();

        Refresh();

    }

    private void Refresh()
    {
        DescLabel.text = _weapon.Table.Tips + MagicTowerUtils.GetWeaponDesc(_weapon.weaponId, _weapon.level);
        // Without a waste weapon, all preview labels are cleared and the layout is refreshed so
        // the blank rows collapse.
        if (_wasteWeapon == null)
        {
            NextLevelLabel.text = "";
            NextDescLabel.text = "";
            CostLabel.text = "";
            WasteWeaponNameLabel.text = "";
            WasteWeaponLevelLabel.text = "";
            RateLabel.text = "";

            Table.Reposition();
            ScrollView.ResetPosition();

            return;
        }

        var tableWasteWeapon = Table_Weapon.getById(_wasteWeapon.weaponId);

        WasteWeaponNameLabel.text = _wasteWeapon.Table.Name;
        WasteWeaponLevelLabel.text = "Lv " + "[00ff00]" + _wasteWeapon.level + "[-]";

        var tableWeapon = Table_Weapon.getById(_weapon.weaponId);

        // Fusion points are the level-formula value at index 5 for the waste weapon's level minus
        // one, times the waste weapon's own CombineRate.
        int weight = Table_LevelFormula.getById(_wasteWeapon.level - 1).getFormulaByIndex(5) * tableWasteWeapon.CombineRate;

        var tableWeaponEhance = Table_WeaponEnhance.getById(_weapon.weaponId);

        _resultLevel = _weapon.level;

        // The points are spent level by level at the target's CombineLevelWeight cost, and the
        // level rises only while the remainder stays at or above zero. Example: 120 points at cost
        // 100 gives 20 (+1), then -80 (no rise), for one level gained. The result stops at the
        // enhance table's MaxLevel.
        while (weight > 0)
        {
            int costWeight = SimulationUtil.parseComplexValue(tableWeapon.CombineLevelWeight, 0, _resultLevel);
            weight -= costWeight;
            if (weight >= 0)
            {
                _resultLevel += 1;
            }

            if (_resultLevel >= tableWeaponEhance.MaxLevel)
            {
                _resultLevel = tableWeaponEhance.MaxLevel;
                break;
            }
        }

        NextLevelLabel.text = _resultLevel.ToString();

        NextDescLabel.text = _weapon.Table.Tips + MagicTowerUtils.GetWeaponDesc(_weapon.weaponId, _resultLevel);

        CostLabel.text = MagicTowerUtils.GetWeaponCombineCostDesc(_weapon, _resultLevel);

        int roleLevel = RoleMagicTower.Instance.Level;
        // 10000 is reduced by 10% for each result level above the role's level, then shown as a
        // percent: two levels over gives about 8100, shown as "81%".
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
        // The guards run in order: a waste weapon is chosen, it is not equipped, the cost items
        // are held, and the level would rise. Each failing guard shows a notice and returns before
        // any request is sent.
        if (_wasteWeapon == null)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("请选择消耗装备！");
            EventManager.DispatchEvent(e);
            return;
        }

        if (_wasteWeapon.Dressed)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("装备【" + _wasteWeapon.Table.Name + "】正在使用中，不能作为消耗装备，请先取消装备！");
            EventManager.DispatchEvent(e);
            return;
        }

        if (!MagicTowerUtils.HasEnoughWeaponCombineCostItem(_weapon, _resultLevel))
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("当前装备融合所需物品不足！");
            EventManager.DispatchEvent(e);
            return;
        }

        if (_weapon.level == _resultLevel)
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("目标装备无法使用所选装备融合进行升级！");
            EventManager.DispatchEvent(e);
            return;
        }

        // Whatever the outcome, the window closes after the notice, so a new fusion starts from a
        // fresh OnShowImp.
        RoleWeaponPackage.Instance.combineWeapon(_weapon.ItemUuid, _wasteWeapon.ItemUuid, delegate(bool success)
        {
            if (success)
            {
                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("装备融合成功！");
                EventManager.DispatchEvent(e);
            }
            else
            {
                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("装备融合失败！");
                EventManager.DispatchEvent(e);
            }

            Hide();
        });
    }

    public void OnBtnChooseWasteWeapon()
    {
        MagicTowerUtils.ChooseWeapon(delegate(long uuid)
        {
            // Choosing the target weapon as its own waste is rejected, and an unknown uuid is
            // ignored without changing the current choice.
            if (uuid == _weapon.ItemUuid)
            {
                E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("不能选择融合装备作为消耗装备！");
                EventManager.DispatchEvent(e);

                return;
            }

            var item = (ItemWeapon)RoleWeaponPackage.Instance.getItem(uuid);

            if (item == null)
            {
                return;
            }

            _wasteWeapon = item;

            Refresh();
        });
    }

    public void OnBtnHelp()
    {
        E_ShowMagicTowerHelpBox e = new E_ShowMagicTowerHelpBox("#165", "#962");
        EventManager.DispatchEvent(e);
    }


}

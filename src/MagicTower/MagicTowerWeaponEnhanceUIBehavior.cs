/*
 * Shows a window that raises a weapon by one level. OnShowImp fills the current and next-level
 * labels, the cost text and a success rate from the weapon given to Show, then lays out the table
 * and scroll view. OnBtnEnhance checks the cost items first, and only then asks RoleWeaponPackage
 * to enhance the weapon by its ItemUuid; the callback posts a success or failure notice. Both
 * buttons rely on the _weapon field that OnShowImp sets, so the window must be shown before the
 * enhance button is used.
 */
using UnityEngine;

/// <summary>
/// Enhances a weapon by exactly one level, with cost and success-rate preview.
/// </summary>
public class MagicTowerWeaponEnhanceUIBehavior : UIBehavior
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

    private ItemWeapon _weapon;

    /// <summary>
    /// The weapon is the only argument, and OnShowImp reads it back as args[0].
    /// </summary>
    public static void Show(ItemWeapon item)
    {
        ShowUIImp<MagicTowerWeaponEnhanceUIBehavior>(item);
    }

    protected override void OnShowImp(params object[] args)
    {
        _weapon = (ItemWeapon) args[0];

        NameLabel.text = _weapon.Table.Name;
        LevelLabel.text = _weapon.level.ToString();

        NextLevelLabel.text = (_weapon.level + 1).ToString();

        DescLabel.text = _weapon.Table.Tips + MagicTowerUtils.GetWeaponDesc(_weapon.weaponId, _weapon.level);
        // Both descriptions put the same Tips text in front, so the two labels differ only in the
        // level-dependent part.
        NextDescLabel.text = _weapon.Table.Tips + MagicTowerUtils.GetWeaponDesc(_weapon.weaponId, _weapon.level + 1);

        // The cost is keyed by weaponId and the current level, the same pair the enhance check
        // uses, so the label matches what is checked.
        CostLabel.text = MagicTowerUtils.GetWeaponEnhanceCostDesc(_weapon.weaponId, _weapon.level);

        int roleLevel = RoleMagicTower.Instance.Level;
        float rate = 10000;
        // Each current weapon level above the role level multiplies the rate by 0.9. At or below
        // the role level the rate stays 100%.
        for (int i = 0; i < _weapon.level - roleLevel; i++)
        {
            rate *= 0.9f;
        }
        // The cast drops the fraction of the rate, which is in hundredths of a percent, and
        // *100/10000f turns it into a percent value.
        RateLabel.text = (int)rate * 100 / 10000f + "%";

        Table.Reposition();
        ScrollView.ResetPosition();
    }

    public void OnBtnEnhance()
    {
        if (!MagicTowerUtils.HasEnoughWeaponEnhanceCostItem(_weapon.weaponId, _weapon.level))
        {
            E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("当前装备升级所需物品不足！");
            EventManager.DispatchEvent(e);
            return;
        }

        RoleWeaponPackage.Instance.enhanceWeapon(_weapon.ItemUuid,
                                                 delegate(bool success)
                                                 {
                                                     if (success)
                                                     {
                                                          E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("装备升级成功！");
                                                          EventManager.DispatchEvent(e);
                                                     }
                                                     else
                                                     {
                                                          E_MagicTowerCenterNotice e = new E_MagicTowerCenterNotice("装备升级失败！");
                                                          EventManager.DispatchEvent(e);
                                                     }

                                                     // The window closes whether the enhance succeeded or
                                                     // failed.
                                                     Hide();
                                                 });
    }

    /// <summary>
    /// Dispatches a help-box event with two fixed keys, and the event's handler decides what they
    /// show.
    /// </summary>
    public void OnBtnHelp()
    {
        E_ShowMagicTowerHelpBox e = new E_ShowMagicTowerHelpBox("#165", "#959");
        EventManager.DispatchEvent(e);
    }

}

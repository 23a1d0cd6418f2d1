/*
 * Shows one row of the tower weapon bag list. Init caches the weapon and fills the name,
 * description, level and equipped tag. The click handlers send equip, unequip, upgrade, merge or
 * sell requests for that cached weapon. OnClickItem builds a pop-up menu whose entries depend on
 * the weapon's equipped state and table rows, then dispatches it as an event.
 */
using hcore;
using FrameWork.Event;
using UnityEngine;
using System.Collections.Generic;

public class MagicTowerPackageWeaponItem : UIMonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UILabel LevelLabel;
    public GameObject EquipedTag;
    public GameObject EquipButton;

    /// <summary>
    /// Set by Init and read by every handler, so Init must run before any button or menu action.
    /// </summary>
    public ItemWeapon itemWeapon;

    public void Init(Item item)
    {
        // The cast throws if the item is not an ItemWeapon, so only weapon items may be passed in.
        itemWeapon = (ItemWeapon)item;

        NameLabel.text = item.Table.Name;

        // The table tip text is followed directly by the level-dependent weapon description, with
        // no separator added.
        DescLabel.text = item.Table.Tips + MagicTowerUtils.GetWeaponDesc(itemWeapon.weaponId, itemWeapon.level);
        LevelLabel.text = itemWeapon.level.ToString();
        EquipedTag.SetActive(item.Dressed);
    }

    public void OnBtnEquip()
    {
        RoleWeaponPackage.Instance.equip(RoleMagicTower.Instance.Uuid, itemWeapon.ItemUuid, null, null);
    }

    public void OnClickItem()
    {
        List<PopMenuItemInfo> list = new List<PopMenuItemInfo>();
        // Equipped weapons get an unequip entry and others an equip entry, so exactly one of the
        // two is offered.
        if (itemWeapon.Dressed)
        {
            list.Add(new PopMenuItemInfo("卸下", () => { RoleWeaponPackage.Instance.unequip(RoleMagicTower.Instance.Uuid, itemWeapon.ItemUuid, null, null); }));
        }
        else
        {
            list.Add(new PopMenuItemInfo("装备", () => { RoleWeaponPackage.Instance.equip(RoleMagicTower.Instance.Uuid, itemWeapon.ItemUuid, null, null); }));
        }

        // The upgrade entry appears only when the weapon has an enhance row; the max-level check
        // runs when the entry is clicked, reading the level at that moment.
        if (Table_WeaponEnhance.getById(itemWeapon.weaponId) != null)
        {
            list.Add(new PopMenuItemInfo("升级", () =>
            {
                if (itemWeapon.level >= Table_WeaponEnhance.getById(itemWeapon.weaponId).MaxLevel)
                {
                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("当前已经达到最高等级，无法升级！"));
                    return;
                }

                MagicTowerWeaponEnhanceUIBehavior.Show(itemWeapon);
            }));
        }

        list.Add(new PopMenuItemInfo("融合", () => { MagicTowerWeaponCombineUIBehavior.Show(itemWeapon); }));

        Table_ItemExt tableItemExt = Table_ItemExt.getByItemId(itemWeapon.ItemId);

        // Selling is offered only when the item has an extension row with a positive recycle item
        // id.
        if (tableItemExt != null && tableItemExt.RecycleItemId > 0)
        {
            list.Add(new PopMenuItemInfo("出售", () => {
                // The payout count is evaluated from RecycleItemCount with the weapon's level as
                // input.
                int count = SimulationUtil.parseComplexValue(tableItemExt.RecycleItemCount, 0, itemWeapon.level);
                EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("出售该装备将获得" + ItemUtils.GetItemDesc(tableItemExt.RecycleItemId, count) + 
                                                                                                                  "，是否确定出售？",
                                                                                                                  () => { RoleWeaponPackage.Instance.recycle(itemWeapon.ItemUuid, 
                                                                                                                      () => { EventManager.DispatchEvent(new E_MagicTowerCenterNotice("出售成功！")); }, null); 
                                                                                                                  }, true)); }));
        }

        if (list.Count > 0)
        {
            // The menu is placed at the mouse position, converted into world space by the UI
            // camera that handled the current input.
            EventManager.DispatchEvent(new E_ShowMagicTowerPopMenu(UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition), list, 2, true));
        }
    }
}

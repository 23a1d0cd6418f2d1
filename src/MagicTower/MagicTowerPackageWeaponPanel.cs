/*
 * Lists the weapons in the role's weapon package that match the selected slot, with equipped ones
 * first, in a container whose rows are MagicTowerPackageWeaponItem. The list is rebuilt when the
 * panel is enabled and when a slot toggle turns on. It is also rebuilt on package-change events
 * received between OnShow and OnHide while the panel is active.
 */
using hcore;
using FrameWork.Event;
using UnityEngine;
using System.Collections.Generic;

public class MagicTowerPackageWeaponPanel : SingletonUIMonoBehavior<MagicTowerPackageWeaponPanel>
{
    public UIWarpContainer ItemContainer;

    /// <summary>
    /// Slot value compared with each weapon's PartType; it is set from the Index component of the
    /// selected toggle.
    /// </summary>
    public int _position = 0;

    protected void OnShow()
    {
        EventManager.RegisterEventHandler<E_PackageChanged>(OnPackageChanged);
    }

    protected void OnHide()
    {
        EventManager.RemoveEventHandler<E_PackageChanged>(OnPackageChanged);
    }

    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        List<Item> list = new List<Item>();
        foreach (Item item in RoleWeaponPackage.Instance.getAllItems())
        {
            if (item.Table.SubType == (int)ItemSubType.IST_weapon && ((ItemWeapon)item).PartType == _position)
            {
                list.Add(item);
            }
        }

        // Comparing r to l sorts true before false, which puts equipped weapons at the top.
        list.Sort((Item l, Item r) => { return r.Dressed.CompareTo(l.Dressed); });

        ItemContainer.listData = list;
        ItemContainer.initializeItem = (GameObject obj, object data) =>
        {
            obj.GetComponent<MagicTowerPackageWeaponItem>().Init(data as Item);
        };
        ItemContainer.Refresh();
    }

    public void OnPositionToggled(UIToggle toggle)
    {
        // Toggle groups also report the toggle being switched off; only the newly selected toggle
        // triggers a rebuild.
        if (toggle.value == false)
        {
            return;
        }

        Index index = toggle.GetComponent<Index>();

        _position = index.index;

        Refresh();
    }

    private void OnPackageChanged(E_PackageChanged evt)
    {
        if (isActiveAndEnabled)
        {
            Refresh();
        }
    }
}

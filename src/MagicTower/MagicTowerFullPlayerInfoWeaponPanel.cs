/*
 * Each time it is enabled, lists the shown player's weapon data from the full player window, with
 * one weapon row per entry.
 */
using UnityEngine;

public class MagicTowerFullPlayerInfoWeaponPanel : UIMonoBehaviour
{
    public UIWarpContainer ItemContainer;
    
    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        ItemContainer.listData = SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>.instance.playerCombatInfo.weaponData;
        ItemContainer.initializeItem = delegate (GameObject obj, object data)
        {
            obj.GetComponent<MagicTowerFullPlayerInfoWeaponItem>().Init((WeaponData)data);
        };
        ItemContainer.Refresh();
    }
}

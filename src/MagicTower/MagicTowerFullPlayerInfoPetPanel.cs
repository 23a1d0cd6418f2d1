/*
 * Each time it is enabled, lists the pet combat infos stored on the full player window, with one
 * pet row per dictionary value.
 */
using UnityEngine;

public class MagicTowerFullPlayerInfoPetPanel : UIMonoBehaviour 
{
    public UIWarpContainer ItemContainer;

    void OnEnable()
    {
        Refresh();
    }
    private void Refresh()
    {
        ItemContainer.listData = SingletonUIBehaviour<MagicTowerFullPlayerInfoUIBehavior>.instance.petCombatInfos.Values;
        ItemContainer.initializeItem = delegate (GameObject obj, object data)
        {
            obj.GetComponent<MagicTowerFullPlayerInfoPetItem>().Init((CombatObjectInfo)data);
        };
        ItemContainer.Refresh();
    }
}

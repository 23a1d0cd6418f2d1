/*
 * Singleton shop window that lists the items of one MagicTowerShop row in a UIWarpContainer. Show
 * forwards the shop id and canUse to OnShowImp in that argument order. OnShowImp builds the id
 * list and the per-cell init delegate, and OnShow then refreshes the container so the cells are
 * built from them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerShopUIBehavior : SingletonUIBehaviour<MagicTowerShopUIBehavior>
{
    public UIWarpContainer ItemContainer;

    private int _shopId;
    public bool canUse = false;
    public static void Show(int shopId, bool canUse)
    {
        ShowUIImp<MagicTowerShopUIBehavior>(shopId, canUse);
    }

    protected override void OnShowImp(params object[] args)
    {
        _shopId = (int)args[0];
        canUse = (bool)args[1];

        var tableMagicTowerShop = Table_MagicTowerShop.getById(_shopId);
        List<int> shopItemIdList = new List<int>();
        for (int i = 0; i < tableMagicTowerShop.GetShopItemIdCount(); ++i)
        {
            int shopItemId = tableMagicTowerShop.getShopItemIdByIndex(i);
            // Empty slots (id 0 or below) are skipped, so a row with ids 5, 0, 7 lists two items.
            if (shopItemId > 0)
            {
                shopItemIdList.Add(shopItemId);
            }
        }

        ItemContainer.listData = shopItemIdList;

        ItemContainer.initializeItem = delegate (GameObject obj, object data)
        {
            int shopItemId = (int) data;
            obj.GetComponent<MagicTowerShopItem>().Init(shopItemId);
        };
    }

    protected void OnShow()
    {
        ItemContainer.Refresh();
    }
}

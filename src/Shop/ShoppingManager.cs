/*
 * Builds a two-level index of active Table_Shop rows, by shop type and then subtype, the first
 * time it is queried, and serves item lists from it. It also holds the single PlayerShoppingData
 * used for the cart. The index is built once from Table_Shop.getIdMap and is not rebuilt
 * afterward.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShoppingManager : BaseManager<ShoppingManager>
{
    private Dictionary<int,Dictionary<int,List<Table_Shop>>> _shopTypeData;
    
    private Dictionary<int,Dictionary<int,List<Table_Shop>>> ShopTypeData
    {
        get
        {
            if (_shopTypeData == null)
            {
                LoadAllShopItems();
            }
            return _shopTypeData;
        }
    }


    public PlayerShoppingData PlayerShoppingData
    {
        get
        {
            return _playerShoppingData;
        }
    }
    
    private PlayerShoppingData _playerShoppingData = new PlayerShoppingData();

    public ShoppingManager()
    {
    }


    /// <summary>
    /// A missing type or subtype returns a new empty list. A found list is the cached one, so a
    /// caller that changes it changes the index.
    /// </summary>
    public List<Table_Shop> GetShopItems(int type, int subType)
    {
        if (!ShopTypeData.TryGetValue(type, out var shopSubTypeData))
        {
            return new List<Table_Shop>();
        }
        if (!shopSubTypeData.TryGetValue(subType, out var shopItems))
        {
            return new List<Table_Shop>();
        }
        
        return shopItems;
    }

    private void LoadAllShopItems()
    {
        _shopTypeData = new Dictionary<int, Dictionary<int, List<Table_Shop>>>();
        var items = Table_Shop.getIdMap();
        foreach (var item in items)
        {
            // Inactive rows are left out, so they appear under no type.
            if (item.Value.Active)
            {
                AddShopItem(item.Value.ShopItemType, item.Value.ShopItemSubType, item.Value);
            }
        }
    }
    
    /// <summary>
    /// Creates the inner dictionary and list on first use, e.g. the first row of type 2, subtype 1
    /// creates both; rows keep the order in which getIdMap enumerates them.
    /// </summary>
    private void AddShopItem(int shopType,int shopSubType,Table_Shop item)
    {
        if (!_shopTypeData.TryGetValue(shopType, out var shopSubTypeData))
        {
            shopSubTypeData = new Dictionary<int, List<Table_Shop>>();
            _shopTypeData.Add(shopType, shopSubTypeData);
        }
        
        if (!shopSubTypeData.TryGetValue(shopSubType, out var shopItems))
        {
            shopItems = new List<Table_Shop>();
            shopSubTypeData.Add(shopSubType, shopItems);
        }
        shopItems.Add(item);
    }
}

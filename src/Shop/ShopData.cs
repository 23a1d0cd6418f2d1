/*
 * Keeps a per-role shopping cart of (shop entry id, price index, count) records as JSON in
 * PlayerPrefs, under a key built from the role's Uuid. ShoppingCartData is one record, and its
 * Table_Shop row is looked up lazily. PlayerShoppingData loads the list on first access or after a
 * role change, and each add, remove or update writes the whole list back. New entries and removals
 * dispatch E_RefreshReddot, but count changes to an existing entry do not.
 */
using System.Collections.Generic;
using hcore;
using hutil;
using UnityEngine;


public class ShoppingCartData
{
    [ProtoMember(1)]
    public int shopDataId;

    [ProtoMember(2)]
    public int priceIndex;

    [ProtoMember(3)]
    public int count;

    /// <summary>
    /// Filled on the first read of shopData; later changes to shopDataId do not refresh it.
    /// </summary>
    private Table_Shop _shopData;

    public Table_Shop shopData
    {
        get
        {
            if (_shopData == null)
            {
                _shopData = Table_Shop.getById(shopDataId);
            }
            return _shopData;
        }
    }

    public ShoppingCartData()
    {
        
    }
    public ShoppingCartData(int shopDataId, int priceIndex, int count)
    {
        this.shopDataId = shopDataId;
        this.priceIndex = priceIndex;
        this.count = count;
    }
}

public class PlayerShoppingData
{
    private List<ShoppingCartData> _shoppingCartDataList;
    /// <summary>
    /// Uuid of the role whose cart is loaded; both load and save build the PlayerPrefs key from it.
    /// </summary>
    private long _roleUuid;


    public List<ShoppingCartData> ShoppingCartDataList
    {
        get
        {
            // Reloads when nothing is loaded or the role has changed, e.g. a cart loaded for role
            // 1001 is replaced by role 1002's saved cart on the next access.
            if (_shoppingCartDataList == null || _roleUuid != Role.Instance.Uuid)
            {
                LoadAllShoppingCartData();
            }
            return _shoppingCartDataList;
        }
    }



    private void LoadAllShoppingCartData()
    {
        _roleUuid = Role.Instance.Uuid;
        // The key is the Uuid followed by "_ShoppingCartData", e.g. "1001_ShoppingCartData"; an
        // absent key returns the empty default and gives an empty cart.
        string shoppingCartDataJson = PlayerPrefs.GetString(_roleUuid + "_ShoppingCartData", "");
        if (shoppingCartDataJson.Length == 0)
        {
            _shoppingCartDataList = new List<ShoppingCartData>();
        }
        else
        {
            object shoppingCartData = new List<ShoppingCartData>();
            Serializer.FromJson(shoppingCartDataJson, typeof(List<ShoppingCartData>), ref shoppingCartData);
            _shoppingCartDataList = (List<ShoppingCartData>)shoppingCartData;
        }
    }
    
    public void SaveAllShoppingCartData()
    {
        // Before any load there is nothing to write, so stored data is left as it is.
        if (_shoppingCartDataList != null)
        {
            string shoppingCartDataJson = Serializer.ToJson(typeof(List<ShoppingCartData>), _shoppingCartDataList);
            PlayerPrefs.SetString(_roleUuid + "_ShoppingCartData", shoppingCartDataJson);
        }
    }
    
    public void AddShoppingCartData(int shopDataId, int priceIndex, int count)
    {
        // Entries are matched on the pair (shopDataId, priceIndex); adding to an existing pair
        // sums counts, e.g. 2 plus 3 gives 5.
        foreach (var data in ShoppingCartDataList)
        {
            if (data.shopDataId == shopDataId && data.priceIndex == priceIndex)
            {
                data.count += count;
                SaveAllShoppingCartData();
                return;
            }
        }
        ShoppingCartDataList.Add(new ShoppingCartData(shopDataId, priceIndex, count));
        SaveAllShoppingCartData();
        EventManager.DispatchEvent(new E_RefreshReddot());
    }

    public void RemoveShoppingCartData(int shopDataId, int priceIndex)
    {
        foreach (var data in ShoppingCartDataList)
        {
            if (data.shopDataId == shopDataId && data.priceIndex == priceIndex)
            {
                // The return right after Remove means the enumeration never continues over the
                // changed list.
                _shoppingCartDataList.Remove(data);
                SaveAllShoppingCartData();
                EventManager.DispatchEvent(new E_RefreshReddot());
                return;
            }
        }
    }

    /// <summary>
    /// Sets the count instead of adding to it, and appends a new entry when the pair is absent.
    /// </summary>
    public void UpdateShoppingCartData(int shopDataId, int priceIndex, int count)
    {
        foreach (var data in ShoppingCartDataList)
        {
            if (data.shopDataId == shopDataId && data.priceIndex == priceIndex)
            {
                data.count = count;
                SaveAllShoppingCartData();
                return;
            }
        }
        ShoppingCartDataList.Add(new ShoppingCartData(shopDataId, priceIndex, count));
        SaveAllShoppingCartData();
        EventManager.DispatchEvent(new E_RefreshReddot());
    }
}

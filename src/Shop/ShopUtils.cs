/*
 * Reads shop price strings of the form "count/price" and reports how much of a currency the role
 * holds.
 */
using UnityEngine;
using BitMask = System.Int64;

public static class ShopUtils
{
    public static int GetCount(string price)
    {
        string[] splitPrice = price.Split('/');
        // A string with no '/' gives 0 from both GetCount and GetPrice.
        if (splitPrice.Length < 2)
        {
            return 0;
        }

        // For "5/120", GetCount gives 5 and GetPrice gives 120; segments after the second are
        // ignored.
        return int.Parse(splitPrice[0]);
    }
    
    public static int GetPrice(string price)
    {
        string[] splitPrice = price.Split('/');
        if (splitPrice.Length < 2)
        {
            return 0;
        }

        return int.Parse(splitPrice[1]);
    }

    public static string GetCountDesc(Table_Item item, string price)
    {
        return ItemUtils.GetItemCountDesc(item, GetCount(price));
    }

    public static int GetOwnMoneyCount(MoneyType moneyType)
    {
        // Gold is read from the role's diamond field; types other than gold and ticket give 0.
        if (MoneyType.gold == moneyType)
        {
            return Role.Instance.RoleData.diamond;
        }
        else if(MoneyType.ticket == moneyType)
        {
            return Role.Instance.RoleData.ticket;
        }

        return 0;
    }
}

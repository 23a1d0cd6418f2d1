using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tables' value formulas: a number, or an expression in L (the level) with + - * / and brackets,
/// e.g. "100+10*L" or "102000160+L/10" (whole-number arithmetic). A blank cell is the default.
/// </summary>
public static class SimulationUtil
{
    public static int parseComplexValue(string value, int defaultValue, int level)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        int at = 0;
        return Sum(value.Replace(" ", ""), ref at, level);
    }

    /// <summary>An item id cell; a blank one is -1, the end of a list.</summary>
    public static int parseItemId(string value, int level)
    {
        return parseComplexValue(value, -1, level);
    }

    static int Sum(string s, ref int at, int level)
    {
        int value = Product(s, ref at, level);
        while (at < s.Length && (s[at] == '+' || s[at] == '-'))
        {
            char op = s[at++];
            int next = Product(s, ref at, level);
            value = op == '+' ? value + next : value - next;
        }
        return value;
    }

    static int Product(string s, ref int at, int level)
    {
        int value = Term(s, ref at, level);
        while (at < s.Length && (s[at] == '*' || s[at] == '/'))
        {
            char op = s[at++];
            int next = Term(s, ref at, level);
            value = op == '*' ? value * next : value / next;
        }
        return value;
    }

    static int Term(string s, ref int at, int level)
    {
        if (s[at] == '-')
        {
            at++;
            return -Term(s, ref at, level);
        }
        if (s[at] == '(')
        {
            at++;
            int value = Sum(s, ref at, level);
            at++;
            return value;
        }
        if (s[at] == 'L')
        {
            at++;
            return level;
        }
        int start = at;
        while (at < s.Length && char.IsDigit(s[at]))
        {
            at++;
        }
        if (start == at)
        {
            throw new FormatException("bad formula: " + s);
        }
        return int.Parse(s.Substring(start, at - start));
    }
}

public static class ItemUtils
{
    /// <summary>"Name*count" (just the name for one).</summary>
    public static string GetItemDesc(int itemId, int count)
    {
        Table_Item item = Table_Item.getById(itemId);
        string name = item == null ? itemId.ToString() : item.Name;
        return count > 1 ? name + "*" + count : name;
    }

    public static string GetItemCountDesc(Table_Item item, int count)
    {
        return GetItemDesc(item.Id, count);
    }

    public static string GetItemsDesc(List<int> itemIds, List<int> counts)
    {
        List<string> descs = new List<string>();
        for (int i = 0; i < itemIds.Count; i++)
        {
            descs.Add(GetItemDesc(itemIds[i], counts[i]));
        }
        return string.Join("、", descs.ToArray());
    }
}

/// <summary>Icons: the art is a blank placeholder that carries the icon's name.</summary>
public static class IconUtils
{
    public static Texture GetTexture(string name)
    {
        return string.IsNullOrEmpty(name) ? null : new Texture { name = name };
    }

    public static void SetItemIcon(UITexture texture, int itemId, Action<Texture> onSet)
    {
        Table_Item item = Table_Item.getById(itemId);
        texture.mainTexture = GetTexture(item == null ? itemId.ToString() : item.Name);
        if (onSet != null)
        {
            onSet(texture.mainTexture);
        }
    }
}

public enum PlayerDataKey
{
    MagicTowerMultMonsterWarn,
}

/// <summary>What this device remembers for the player, kept in PlayerPrefs under the role.</summary>
public static class PlayerData
{
    static string Key(PlayerDataKey key)
    {
        return (Role.Instance == null ? "" : Role.Instance.Uuid + ".") + key;
    }

    public static T Get<T>(PlayerDataKey key, T defaultValue)
    {
        string value = PlayerPrefs.GetString(Key(key), null);
        return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
    }

    public static void Set<T>(PlayerDataKey key, T value)
    {
        PlayerPrefs.SetString(Key(key), Convert.ToString(value));
    }
}

/// <summary>The node types of Table_MagicTowerNode.Type.</summary>
public enum MagicTowerNodeTypeDef
{
    Block = 1,
    Road = 2,
    Item = 5,
    Monster = 6,
    Exchange = 7,
    Shop = 8,
    Copy = 9,
}

/// <summary>The shared nodes every floor's map names by id.</summary>
public static class MagicTowerNodeStandId
{
    public const int Road = 2;
    public const int UpLevel = 3;
    public const int DownLevel = 4;
}

/// <summary>The game's widget that plays a cell's texture sequence; the cells only turn it on and off (enabled).</summary>
public class UITextureAnimation : MonoBehaviour
{
}

// The tables' namespace: MagicTowerCellItem.cs imports it; the Table_* classes are global.
namespace table { }

/// <summary>What a skill costs to cast (Table_Skill DelType).</summary>
public enum enMagicTowerCostType
{
    MAGIC_TOWER_COST_TYPE_HP_CURR = 1,
    MAGIC_TOWER_COST_TYPE_RAGE_CURR = 2,
    MAGIC_TOWER_COST_TYPE_SPIRIT_CURR = 3,
}

public enum enMagicTowerItemEnum
{
    ITEM_PET_EXP = 102000020,
}

/*
 * Stores creature level rows, each identified by the pair of Type and Level, with a power range, a
 * manual-level-up flag and up to three level-up cost items. Load parses one row and files it in
 * two static maps: a (Type, Level) map for single lookups and a Type map holding every level row
 * of that type in load order. Static getters run the registered load callback on first use; Clear
 * empties both maps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_CreatureLevel : Table {
    [TableMemberAttribute(0, true, false)]
    public int Type;
    [TableMemberAttribute(1, true, false)]
    public int Level;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            if (columns[0] != "") {
                this.Type = int.Parse(columns[0]);
            }
            if (columns[1] != "") {
                this.Level = int.Parse(columns[1]);
            }
            this.Desc = columns[2];
            if (columns[3] != "") {
                this.MinPower = int.Parse(columns[3]);
            }
            if (columns[4] != "") {
                this.MaxPower = int.Parse(columns[4]);
            }
            if (columns[5] != "") {
                // Only the value 1 sets ManualLevelUp; 0, 2 or an empty column leave it false.
                this.ManualLevelUp = (int.Parse(columns[5]) == 1);
            }
            if (columns[6] != "") {
                // Cost slots interleave: columns 6, 8 and 10 give item ids and columns 7, 9 and 11
                // give counts for slots 0, 1 and 2.
                this.LevelUpCostItemId[0] = int.Parse(columns[6]);
            }
            if (columns[7] != "") {
                this.LevelUpCostItemCount[0] = int.Parse(columns[7]);
            }
            if (columns[8] != "") {
                this.LevelUpCostItemId[1] = int.Parse(columns[8]);
            }
            if (columns[9] != "") {
                this.LevelUpCostItemCount[1] = int.Parse(columns[9]);
            }
            if (columns[10] != "") {
                this.LevelUpCostItemId[2] = int.Parse(columns[10]);
            }
            if (columns[11] != "") {
                this.LevelUpCostItemCount[2] = int.Parse(columns[11]);
            }
            // KeyValuePair compares by value, so the pair (2, 5) stored here matches a later
            // getByKey(2, 5). A duplicate pair throws before the Type list is touched, so that row
            // lands in neither map.
            mTypeLevelMap.Add(new System.Collections.Generic.KeyValuePair<int, int>(this.Type, this.Level), this);
            // The first row of a Type creates its list; later rows append, keeping file order.
            if (!mTypeMap.ContainsKey(this.Type)) {
                mTypeMap.Add(this.Type, new System.Collections.Generic.List<Table_CreatureLevel>());
            }
            mTypeMap[this.Type].Add(this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./PublicTables/CreatureLevel.txt :" + this.Type + "failed!");
        }
    }
    #region save
    [TableMemberAttribute(2, false, false)]
    public string Desc;
    [TableMemberAttribute(3, false, false)]
    public int MinPower;
    [TableMemberAttribute(4, false, false)]
    public int MaxPower;
    [TableMemberAttribute(5, false, false)]
    public bool ManualLevelUp;
    #endregion

    #region array
    /// <summary>
    /// Slot i pairs LevelUpCostItemId[i] with LevelUpCostItemCount[i]; slots whose columns are
    /// empty stay 0.
    /// </summary>
    public int[] LevelUpCostItemCount = new int[3];
    public int[] LevelUpCostItemId = new int[3];
    #endregion

    #region type-level-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mTypeLevelMap.Clear(); mTypeMap.Clear(); }

    public static Table_CreatureLevel getByKey(int Type, int Level) {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_CreatureLevel val;
        if (mTypeLevelMap.TryGetValue(new System.Collections.Generic.KeyValuePair<int, int>(Type, Level), out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<System.Collections.Generic.KeyValuePair<int, int>, Table_CreatureLevel>
        getTypeLevelMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mTypeLevelMap;
    }

    public static System.Collections.Generic.List<Table_CreatureLevel>
        getListByType(int key) {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        System.Collections.Generic.List < Table_CreatureLevel > val;
        if (mTypeMap.TryGetValue(key, out val))
            return val;
        // An unknown Type gives a fresh empty list, not null; a known Type gives the stored list
        // itself, so changes to it alter the table.
        return new System.Collections.Generic.List<Table_CreatureLevel>();
    }

    public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Table_CreatureLevel>>
        TypeMap { get {
            // This getter tests for an empty map instead of mLoaded and never sets the flag, so it
            // calls the callback again on each access while the map stays empty.
            if (mTypeMap.Count == 0 && mLoadFileCallback != null) {
                mLoadFileCallback();
            }
            return mTypeMap;
        }
    }
    #endregion
    #region array
    public int GetLevelUpCostItemCountCount() { return 3; }
    /// <summary>
    /// Returns -1 for any index outside 0 to 2.
    /// </summary>
    public int getLevelUpCostItemCountByIndex(int idx) { if (idx >= 0 && idx < 3) { return LevelUpCostItemCount[idx]; } return -1; }
    public int GetLevelUpCostItemIdCount() { return 3; }
    public int getLevelUpCostItemIdByIndex(int idx) { if (idx >= 0 && idx < 3) { return LevelUpCostItemId[idx]; } return -1; }
    #endregion
    static System.Collections.Generic.Dictionary<System.Collections.Generic.KeyValuePair<int, int>, Table_CreatureLevel>
        mTypeLevelMap = new System.Collections.Generic.Dictionary<System.Collections.Generic.KeyValuePair<int, int>, Table_CreatureLevel>();
    static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Table_CreatureLevel>>
        mTypeMap = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Table_CreatureLevel>>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

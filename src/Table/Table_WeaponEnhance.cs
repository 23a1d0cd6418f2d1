/*
 * Holds weapon enhancement rows keyed by Id: a maximum level, a level-up step, three cost slots,
 * three combat attribute slots and a recommend flag. Load parses the row, skipping column 1, into
 * those fields and registers it in a static Id map; lookups load the table through the registered
 * callback on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_WeaponEnhance : Table {
    [TableMemberAttribute(0, true, false)]
    public int Id;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            if (columns[0] != "") {
                this.Id = int.Parse(columns[0]);
            }
            if (columns[2] != "") {
                this.MaxLevel = int.Parse(columns[2]);
            }
            if (columns[3] != "") {
                this.LevelUpStep = int.Parse(columns[3]);
            }
            // Cost slots stay raw strings: columns 4, 6 and 8 fill CostItemId[0..2] and columns 5,
            // 7 and 9 fill CostItemCount[0..2], and an empty column stays an empty string.
            this.CostItemId[0] = columns[4];
            this.CostItemCount[0] = columns[5];
            this.CostItemId[1] = columns[6];
            this.CostItemCount[1] = columns[7];
            this.CostItemId[2] = columns[8];
            this.CostItemCount[2] = columns[9];
            if (columns[10] != "") {
                // Attribute slots interleave a parsed type with a raw refix text: slot 1, for
                // example, takes its type from column 12 and its value from column 13.
                this.CombatAttrType[0] = int.Parse(columns[10]);
            }
            this.CombatAttrRefixValue[0] = columns[11];
            if (columns[12] != "") {
                this.CombatAttrType[1] = int.Parse(columns[12]);
            }
            this.CombatAttrRefixValue[1] = columns[13];
            if (columns[14] != "") {
                this.CombatAttrType[2] = int.Parse(columns[14]);
            }
            this.CombatAttrRefixValue[2] = columns[15];
            if (columns[16] != "") {
                // Only 1 makes IsRecommendEnhance true.
                this.IsRecommendEnhance = (int.Parse(columns[16]) == 1);
            }
            // Added last, so a parse failure skips the row; a repeated Id throws and is logged.
            mIdMap.Add(this.Id, this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./PublicTables/weapon/WeaponEnhance.txt :" + this.Id + "failed!");
        }
    }
    #region save
    [TableMemberAttribute(2, false, false)]
    public int MaxLevel;
    [TableMemberAttribute(3, false, false)]
    public int LevelUpStep;
    /// <summary>
    /// Its attribute index 16 matches the column Load reads, as with MaxLevel at 2 and LevelUpStep
    /// at 3.
    /// </summary>
    [TableMemberAttribute(16, false, false)]
    public bool IsRecommendEnhance;
    #endregion

    #region array
    public string[] CombatAttrRefixValue = new string[3];
    public int[] CombatAttrType = new int[3];
    public string[] CostItemCount = new string[3];
    public string[] CostItemId = new string[3];
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mIdMap.Clear(); }

    public static Table_WeaponEnhance getById(int key) {
        // mLoaded is set first so a lookup from within the callback does not start a second load.
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_WeaponEnhance val;
        if (mIdMap.TryGetValue(key, out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<int, Table_WeaponEnhance>
        getIdMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mIdMap;
    }
    #endregion
    #region array
    public int GetCombatAttrRefixValueCount() { return 3; }
    /// <summary>
    /// String getters return an empty string for indexes outside 0 to 2; the int getter below
    /// returns -1.
    /// </summary>
    public string getCombatAttrRefixValueByIndex(int idx) { if (idx >= 0 && idx < 3) { return CombatAttrRefixValue[idx]; } return ""; }
    public int GetCombatAttrTypeCount() { return 3; }
    public int getCombatAttrTypeByIndex(int idx) { if (idx >= 0 && idx < 3) { return CombatAttrType[idx]; } return -1; }
    public int GetCostItemCountCount() { return 3; }
    public string getCostItemCountByIndex(int idx) { if (idx >= 0 && idx < 3) { return CostItemCount[idx]; } return ""; }
    public int GetCostItemIdCount() { return 3; }
    public string getCostItemIdByIndex(int idx) { if (idx >= 0 && idx < 3) { return CostItemId[idx]; } return ""; }
    #endregion
    static System.Collections.Generic.Dictionary<int, Table_WeaponEnhance>
        mIdMap = new System.Collections.Generic.Dictionary<int, Table_WeaponEnhance>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

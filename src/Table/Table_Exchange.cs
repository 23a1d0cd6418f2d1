/*
 * Stores exchange rows keyed by Id: a name, type and category, two cost items and twelve raw
 * gain-item strings. Load reads columns 0 to 19 into these fields and registers the row in a
 * static Id map; Save writes the same fields back out in that same column order, so its list can
 * be fed to Load again. Lookups run the registered load callback once on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_Exchange : Table {
    [TableMemberAttribute(0, true, false)]
    public int Id;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            if (columns[0] != "") {
                this.Id = int.Parse(columns[0]);
            }
            this.Name = columns[1];
            if (columns[2] != "") {
                this.Type = int.Parse(columns[2]);
            }
            if (columns[3] != "") {
                this.Category = int.Parse(columns[3]);
            }
            if (columns[4] != "") {
                // Cost slots interleave: columns 4 and 6 hold item ids, columns 5 and 7 hold
                // counts.
                this.CostItemId[0] = int.Parse(columns[4]);
            }
            if (columns[5] != "") {
                this.CostItemCount[0] = int.Parse(columns[5]);
            }
            if (columns[6] != "") {
                this.CostItemId[1] = int.Parse(columns[6]);
            }
            if (columns[7] != "") {
                this.CostItemCount[1] = int.Parse(columns[7]);
            }
            // Gain items are copied as raw strings without parsing; column 8 + i fills
            // GainItem[i], and an empty column stays an empty string.
            this.GainItem[0] = columns[8];
            this.GainItem[1] = columns[9];
            this.GainItem[2] = columns[10];
            this.GainItem[3] = columns[11];
            this.GainItem[4] = columns[12];
            this.GainItem[5] = columns[13];
            this.GainItem[6] = columns[14];
            this.GainItem[7] = columns[15];
            this.GainItem[8] = columns[16];
            this.GainItem[9] = columns[17];
            this.GainItem[10] = columns[18];
            this.GainItem[11] = columns[19];
            // Registration comes last, so a parse failure above leaves the row out of the map; a
            // repeated Id throws here and is logged, keeping the first row.
            mIdMap.Add(this.Id, this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./PublicTables/Exchange.txt :" + this.Id + "failed!");
        }
    }
    /// <summary>
    /// Emits 20 strings in Load's column order. Numeric fields come back through ToString, so an
    /// empty cost column loaded as 0 is written as "0" rather than "".
    /// </summary>
    public System.Collections.Generic.List<string> Save() {
        System.Collections.Generic.List<string> res = new System.Collections.Generic.List<string>();
        res.Add(this.Id.ToString());
        res.Add(this.Name);
        res.Add(this.Type.ToString());
        res.Add(this.Category.ToString());
        res.Add(this.CostItemId[0].ToString());
        res.Add(this.CostItemCount[0].ToString());
        res.Add(this.CostItemId[1].ToString());
        res.Add(this.CostItemCount[1].ToString());
        res.Add(this.GainItem[0]);
        res.Add(this.GainItem[1]);
        res.Add(this.GainItem[2]);
        res.Add(this.GainItem[3]);
        res.Add(this.GainItem[4]);
        res.Add(this.GainItem[5]);
        res.Add(this.GainItem[6]);
        res.Add(this.GainItem[7]);
        res.Add(this.GainItem[8]);
        res.Add(this.GainItem[9]);
        res.Add(this.GainItem[10]);
        res.Add(this.GainItem[11]);
        return res;
    }
    #region save
    [TableMemberAttribute(1, false, false)]
    public string Name;
    [TableMemberAttribute(2, false, false)]
    public int Type;
    [TableMemberAttribute(3, false, false)]
    public int Category;
    #endregion

    #region array
    /// <summary>
    /// Load fills index i of CostItemId and CostItemCount from adjacent columns, so they pair up by
    /// index.
    /// </summary>
    public int[] CostItemCount = new int[2];
    public int[] CostItemId = new int[2];
    public string[] GainItem = new string[12];
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mIdMap.Clear(); }

    public static Table_Exchange getById(int key) {
        // Setting mLoaded first keeps a lookup from inside the callback from triggering it again.
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_Exchange val;
        if (mIdMap.TryGetValue(key, out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<int, Table_Exchange>
        getIdMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mIdMap;
    }
    #endregion
    #region array
    public int GetCostItemCountCount() { return 2; }
    /// <summary>
    /// Returns -1 for indexes other than 0 and 1.
    /// </summary>
    public int getCostItemCountByIndex(int idx) { if (idx >= 0 && idx < 2) { return CostItemCount[idx]; } return -1; }
    public int GetCostItemIdCount() { return 2; }
    public int getCostItemIdByIndex(int idx) { if (idx >= 0 && idx < 2) { return CostItemId[idx]; } return -1; }
    public int GetGainItemCount() { return 12; }
    /// <summary>
    /// Outside 0 to 11 this returns an empty string, not null.
    /// </summary>
    public string getGainItemByIndex(int idx) { if (idx >= 0 && idx < 12) { return GainItem[idx]; } return ""; }
    #endregion
    static System.Collections.Generic.Dictionary<int, Table_Exchange>
        mIdMap = new System.Collections.Generic.Dictionary<int, Table_Exchange>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

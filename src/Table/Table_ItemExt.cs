/*
 * Holds extra item settings keyed by ItemId: auto-use and precious-drop flags, an ownership cap, a
 * drop level limit, a recycle item and text fields. Load parses one row, the first argument of
 * each TableMemberAttribute matching the column it reads, and registers it in a static ItemId map
 * that lookups fill lazily through the registered load callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_ItemExt : Table {
    [TableMemberAttribute(0, true, false)]
    public int ItemId;
    [TableMemberAttribute(1, false, false)]
    public string Desc;
    [TableMemberAttribute(2, false, false)]
    public bool AutoUse;
    [TableMemberAttribute(3, false, false)]
    public int MaxOwnCount;
    [TableMemberAttribute(4, false, false)]
    public int DropLimitLevel;
    [TableMemberAttribute(5, false, false)]
    public bool IsPreciousDrop;
    [TableMemberAttribute(6, false, false)]
    public int RecycleItemId;
    [TableMemberAttribute(7, false, false)]
    public string RecycleItemCount;
    [TableMemberAttribute(8, false, false)]
    public string UseDesc;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            if (columns[0] != "") {
                this.ItemId = int.Parse(columns[0]);
            }
            this.Desc = columns[1];
            if (columns[2] != "") {
                // This flag and the one from column 5 are true only for the value 1.
                this.AutoUse = (int.Parse(columns[2]) == 1);
            }
            if (columns[3] != "") {
                this.MaxOwnCount = int.Parse(columns[3]);
            }
            if (columns[4] != "") {
                this.DropLimitLevel = int.Parse(columns[4]);
            }
            if (columns[5] != "") {
                this.IsPreciousDrop = (int.Parse(columns[5]) == 1);
            }
            if (columns[6] != "") {
                this.RecycleItemId = int.Parse(columns[6]);
            }
            // RecycleItemCount and UseDesc stay raw text, unlike RecycleItemId, which is parsed as
            // an int.
            this.RecycleItemCount = columns[7];
            this.UseDesc = columns[8];
            // Added after every field is parsed, so any parse failure keeps the row out; a
            // repeated ItemId throws and is logged.
            mItemIdMap.Add(this.ItemId, this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./PublicTables/item/ItemExt.txt :" + this.ItemId + "failed!");
        }
    }
    #region save
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mItemIdMap.Clear(); }

    public static Table_ItemExt getByItemId(int key) {
        // mLoaded is raised before the callback runs so a nested lookup cannot start it a second
        // time.
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_ItemExt val;
        if (mItemIdMap.TryGetValue(key, out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<int, Table_ItemExt>
        getItemIdMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mItemIdMap;
    }
    #endregion

    static System.Collections.Generic.Dictionary<int, Table_ItemExt>
        mItemIdMap = new System.Collections.Generic.Dictionary<int, Table_ItemExt>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

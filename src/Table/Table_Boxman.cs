/*
 * Each instance is one level row: Load parses columns into Level and MapData and registers the row
 * in a static map keyed by Level. getByLevel and getLevelMap run the registered load callback on
 * first use, so the map fills lazily.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_Boxman : Table {
    [TableMemberAttribute(0, true, false)]
    public int Level;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            // An empty first column leaves Level at 0, so such a row is stored under key 0.
            if (columns[0] != "") {
                this.Level = int.Parse(columns[0]);
            }
            this.MapData = columns[1];
            // Add throws on a Level already present; the catch below logs it and the earlier row
            // stays in the map.
            mLevelMap.Add(this.Level, this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./PublicTables/Boxman.txt :" + this.Level + "failed!");
        }
    }
    #region save
    [TableMemberAttribute(1, false, false)]
    public string MapData;
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mLevelMap.Clear(); }

    public static Table_Boxman getByLevel(int key) {
        // mLoaded is set before the callback runs, so a lookup made from inside the callback does
        // not start it again; SetLoaded skips the callback entirely.
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_Boxman val;
        if (mLevelMap.TryGetValue(key, out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<int, Table_Boxman>
        getLevelMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mLevelMap;
    }
    #endregion

    static System.Collections.Generic.Dictionary<int, Table_Boxman>
        mLevelMap = new System.Collections.Generic.Dictionary<int, Table_Boxman>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

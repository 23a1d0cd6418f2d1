/*
 * Marks days as holidays: each row pairs a Day string with a flag, Load registers it in a static
 * map keyed by that string, and getByDay and getDayMap run the registered load callback once on
 * first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_Holiday : Table {
    [TableMemberAttribute(0, true, false)]
    public string Day;
    [TableMemberAttribute(1, false, false)]
    public bool IsHoliday;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            this.Day = columns[0];
            if (columns[1] != "") {
                // Only the value 1 counts as a holiday; an empty column leaves the flag false.
                this.IsHoliday = (int.Parse(columns[1]) == 1);
            }
            // Day keys compare with the default string comparer, so lookups need the exact text
            // from the file; a repeated Day throws and is logged.
            mDayMap.Add(this.Day, this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./PublicTables/Holiday.txt :" + this.Day + "failed!");
        }
    }
    #region save
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mDayMap.Clear(); }

    public static Table_Holiday getByDay(string key) {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_Holiday val;
        if (mDayMap.TryGetValue(key, out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<string, Table_Holiday>
        getDayMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mDayMap;
    }
    #endregion

    static System.Collections.Generic.Dictionary<string, Table_Holiday>
        mDayMap = new System.Collections.Generic.Dictionary<string, Table_Holiday>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

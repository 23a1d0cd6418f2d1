/*
 * Groups skill impact rows by Id, where one Id may own several rows. Load parses a row, skipping
 * column 1, and appends it to the list for its Id in a static map, so each list keeps file order;
 * getListById and IdMap hand those lists out after loading through the registered callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_SkillImpact : Table {
    [TableMemberAttribute(0, false, true)]
    public int Id;
    /// <summary>
    /// Rows whose parse fails are dropped without any log entry, unlike the other tables.
    /// </summary>
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            if (columns[0] != "") {
                this.Id = int.Parse(columns[0]);
            }
            if (columns[2] != "") {
                this.ImpactId = int.Parse(columns[2]);
            }
            if (columns[3] != "") {
                this.ImpactOwnerType = int.Parse(columns[3]);
            }
            if (columns[4] != "") {
                this.ImpactTargetType = int.Parse(columns[4]);
            }
            if (columns[5] != "") {
                this.ImpactSendRate = int.Parse(columns[5]);
            }
            if (columns[6] != "") {
                this.DelayTime = int.Parse(columns[6]);
            }
            // The first row of an Id creates its list; later rows with the same Id append instead
            // of throwing.
            if (!mIdMap.ContainsKey(this.Id)) {
                mIdMap.Add(this.Id, new System.Collections.Generic.List<Table_SkillImpact>());
            }
            mIdMap[this.Id].Add(this);
        }
        catch (System.Exception) {
        }
    }
    #region save
    [TableMemberAttribute(2, false, false)]
    public int ImpactId;
    [TableMemberAttribute(3, false, false)]
    public int ImpactOwnerType;
    [TableMemberAttribute(4, false, false)]
    public int ImpactTargetType;
    [TableMemberAttribute(5, false, false)]
    public int ImpactSendRate;
    [TableMemberAttribute(6, false, false)]
    public int DelayTime;
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mIdMap.Clear(); }

    public static System.Collections.Generic.List<Table_SkillImpact>
        getListById(int key) {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        System.Collections.Generic.List < Table_SkillImpact > val;
        if (mIdMap.TryGetValue(key, out val))
            return val;
        // A missing Id yields a new empty list, while a found one returns the stored list, so
        // edits to it change the table.
        return new System.Collections.Generic.List<Table_SkillImpact>();
    }

    public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Table_SkillImpact>>
        IdMap { get {
            // Checks for an empty map rather than mLoaded and never sets the flag, so the callback
            // runs on every access while the map is empty.
            if (mIdMap.Count == 0 && mLoadFileCallback != null) {
                mLoadFileCallback();
            }
            return mIdMap;
        }
    }
    #endregion
    static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Table_SkillImpact>>
        mIdMap = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Table_SkillImpact>>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

/*
 * Stores defense tower rows keyed by Id: name, range, attack interval, attack, resource,
 * description string id, and two upgrade steps each pairing an attack level gain with a resource
 * cost. Load parses one row and registers it in a static Id map; getById and getIdMap trigger the
 * registered load callback once before the first lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_DefenseTower : Table {
    [TableMemberAttribute(0, true, false)]
    public int Id;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            if (columns[0] != "") {
                this.Id = int.Parse(columns[0]);
            }
            this.Name = columns[1];
            if (columns[2] != "") {
                // float.Parse uses the current culture, so the decimal separator in the file must
                // match it; a failure here is caught and the row is not registered.
                this.Range = float.Parse(columns[2]);
            }
            if (columns[3] != "") {
                this.AttackTime = float.Parse(columns[3]);
            }
            if (columns[4] != "") {
                this.Attack = int.Parse(columns[4]);
            }
            if (columns[5] != "") {
                this.Resource = int.Parse(columns[5]);
            }
            if (columns[6] != "") {
                this.DescStrId = int.Parse(columns[6]);
            }
            if (columns[7] != "") {
                // Upgrade steps interleave: columns 7 and 9 feed AddAttackLevel_, columns 8 and 10
                // feed LevelUpResource_, so step 1 reads columns 9 and 10.
                this.AddAttackLevel_[0] = int.Parse(columns[7]);
            }
            if (columns[8] != "") {
                this.LevelUpResource_[0] = int.Parse(columns[8]);
            }
            if (columns[9] != "") {
                this.AddAttackLevel_[1] = int.Parse(columns[9]);
            }
            if (columns[10] != "") {
                this.LevelUpResource_[1] = int.Parse(columns[10]);
            }
            // A repeated Id makes Add throw; the catch logs it and keeps the first row.
            mIdMap.Add(this.Id, this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./ClientTables/DefenseTower.txt :" + this.Id + "failed!");
        }
    }
    #region save
    [TableMemberAttribute(1, false, false)]
    public string Name;
    [TableMemberAttribute(2, false, false)]
    public float Range;
    [TableMemberAttribute(3, false, false)]
    public float AttackTime;
    [TableMemberAttribute(4, false, false)]
    public int Attack;
    [TableMemberAttribute(5, false, false)]
    public int Resource;
    [TableMemberAttribute(6, false, false)]
    public int DescStrId;
    #endregion

    #region array
    /// <summary>
    /// Load fills index i of both arrays from adjacent columns, so they pair up by index.
    /// </summary>
    public int[] AddAttackLevel_ = new int[2];
    public int[] LevelUpResource_ = new int[2];
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mIdMap.Clear(); }

    public static Table_DefenseTower getById(int key) {
        // The flag is set before the callback runs, so lookups made during loading do not restart
        // it.
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_DefenseTower val;
        if (mIdMap.TryGetValue(key, out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<int, Table_DefenseTower>
        getIdMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mIdMap;
    }
    #endregion
    #region array
    public int GetAddAttackLevel_Count() { return 2; }
    /// <summary>
    /// Indexes outside 0 to 1 give -1.
    /// </summary>
    public int getAddAttackLevel_ByIndex(int idx) { if (idx >= 0 && idx < 2) { return AddAttackLevel_[idx]; } return -1; }
    public int GetLevelUpResource_Count() { return 2; }
    public int getLevelUpResource_ByIndex(int idx) { if (idx >= 0 && idx < 2) { return LevelUpResource_[idx]; } return -1; }
    #endregion
    static System.Collections.Generic.Dictionary<int, Table_DefenseTower>
        mIdMap = new System.Collections.Generic.Dictionary<int, Table_DefenseTower>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

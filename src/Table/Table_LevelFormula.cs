/*
 * Holds formula rows keyed by Id, each with ten integer values. Load maps column i + 1 to
 * Formula[i] and registers the row in a static Id map; getById and getIdMap load the table through
 * the registered callback on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using hcore;
using ld = System.Collections.Generic.List<System.Collections.Generic.List<string>>;
using lds = System.Collections.Generic.List<string>;

public class Table_LevelFormula : Table {
    [TableMemberAttribute(0, true, false)]
    public int Id;
    public void Load(System.Collections.Generic.List<string> columns) {
        try {
            if (columns[0] != "") {
                this.Id = int.Parse(columns[0]);
            }
            if (columns[1] != "") {
                // Example: column 4 fills Formula[3]; an empty column leaves that slot 0, so gaps
                // in the file read back as 0 rather than as missing.
                this.Formula[0] = int.Parse(columns[1]);
            }
            if (columns[2] != "") {
                this.Formula[1] = int.Parse(columns[2]);
            }
            if (columns[3] != "") {
                this.Formula[2] = int.Parse(columns[3]);
            }
            if (columns[4] != "") {
                this.Formula[3] = int.Parse(columns[4]);
            }
            if (columns[5] != "") {
                this.Formula[4] = int.Parse(columns[5]);
            }
            if (columns[6] != "") {
                this.Formula[5] = int.Parse(columns[6]);
            }
            if (columns[7] != "") {
                this.Formula[6] = int.Parse(columns[7]);
            }
            if (columns[8] != "") {
                this.Formula[7] = int.Parse(columns[8]);
            }
            if (columns[9] != "") {
                this.Formula[8] = int.Parse(columns[9]);
            }
            if (columns[10] != "") {
                this.Formula[9] = int.Parse(columns[10]);
            }
            // A parse failure in any of the ten columns skips this line, so the row never reaches
            // the map; a repeated Id throws and is logged.
            mIdMap.Add(this.Id, this);
        }
        catch (System.Exception) {
            hcore.LogSystem<LogicLog>.Error("load ./PublicTables/LevelFormula.txt :" + this.Id + "failed!");
        }
    }
    #region save
    #endregion

    #region array
    /// <summary>
    /// Fixed at ten slots, the same 10 that GetFormulaCount returns.
    /// </summary>
    public int[] Formula = new int[10];
    #endregion

    #region id-map
    public static void SetLoaded() { mLoaded = true; }
    public static void Clear() { mIdMap.Clear(); }

    public static Table_LevelFormula getById(int key) {
        // The flag is set before calling back so the load runs only once, even if the callback
        // looks rows up.
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        Table_LevelFormula val;
        if (mIdMap.TryGetValue(key, out val))
            return val;
        return null;
    }

    public static System.Collections.Generic.Dictionary<int, Table_LevelFormula>
        getIdMap() {
        if (!mLoaded && mLoadFileCallback != null) { mLoaded = true; mLoadFileCallback(); }
        return mIdMap;
    }
    #endregion
    #region array
    public int GetFormulaCount() { return 10; }
    /// <summary>
    /// Returns -1 for indexes outside 0 to 9.
    /// </summary>
    public int getFormulaByIndex(int idx) { if (idx >= 0 && idx < 10) { return Formula[idx]; } return -1; }
    #endregion
    static System.Collections.Generic.Dictionary<int, Table_LevelFormula>
        mIdMap = new System.Collections.Generic.Dictionary<int, Table_LevelFormula>();
    static bool mLoaded = false;
    static LoadFileCallback mLoadFileCallback;
    public static void SetLoadFileCallback(LoadFileCallback callback) { mLoadFileCallback += callback; }
}

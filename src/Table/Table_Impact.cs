/*
 * Holds the Impact rows in a static map keyed by Id, filled on the first getById through the
 * TableLoader callback. Columns 2 to 5 go into the four-slot ParamValue_ array, which callers read
 * through getParamValue_ByIndex.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One impact row keyed by Id: its duration (ms) and four parameters.
/// </summary>
public class Table_Impact : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int ContinueTime;
	/// <summary>
	/// Has no TableMemberAttribute. Load fills slot k from column k + 2.
	/// </summary>
	public int[] ParamValue_ = new int[4];
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				ContinueTime = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				ParamValue_[0] = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				ParamValue_[1] = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				ParamValue_[2] = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				ParamValue_[3] = int.Parse(columns[5]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/skill/Impact.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Impact> _map = new Dictionary<int, Table_Impact>();
	public static Table_Impact getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Impact ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public int getParamValue_ByIndex(int idx){
		// idx 2 returns the value read from column 4. idx 4 or -1 returns -1, which is also what a
		// slot whose cell held -1 returns.
		if (idx >= 0 && idx <= 3) {
			return ParamValue_[idx];
		}
		return -1;
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		onLoadFile += callback;
	}
};

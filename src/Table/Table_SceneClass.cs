/*
 * Loads scene class rows into a static Id map and serves them by Id; the first lookup made after a
 * callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One scene class keyed by Id; Type 3 is a home scene.
/// </summary>
public class Table_SceneClass : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int Type;
	//==========================================
	public void Load(List<string> columns) {
		// A blank cell keeps its field's value. A bad number, a missing cell or a repeated Id is
		// logged, and this row stays out of the map.
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				Type = int.Parse(columns[1]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/SceneClass.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_SceneClass> _map = new Dictionary<int, Table_SceneClass>();
	public static Table_SceneClass getById(int key) {
		// isLoaded flips before loading, so a lookup made during loading sees the partial map.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_SceneClass ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		onLoadFile += callback;
	}
};

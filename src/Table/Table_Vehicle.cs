/*
 * Loads vehicle rows into a static Id map and serves them by Id; the first lookup made after a
 * callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One vehicle keyed by its item Id: whether it may be used indoors.
/// </summary>
public class Table_Vehicle : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public bool IsCanUseInRoom;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				// Only a cell that parses to exactly 1 allows indoor use, and a blank cell leaves
				// the field false on a new object.
				IsCanUseInRoom = (int.Parse(columns[1]) == 1);
			}
			
			// A repeated Id throws here and is logged, and the first row with that Id stays.
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/item/Vehicle.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Vehicle> _map = new Dictionary<int, Table_Vehicle>();
	public static Table_Vehicle getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Vehicle ret;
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

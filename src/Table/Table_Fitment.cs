/*
 * Holds the Fitment rows, each an Id and a TypeId, in a static map that is filled on the first
 * getById call through the callback TableLoader registers.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One fitment (furniture) keyed by Id: its kind, TypeId 0 being a floor.
/// </summary>
public class Table_Fitment : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int TypeId;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			// An empty TypeId cell leaves TypeId at 0.
			if (columns[1] != "") {
				TypeId = int.Parse(columns[1]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/item/Fitment.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Fitment> _map = new Dictionary<int, Table_Fitment>();
	public static Table_Fitment getById(int key) {
		// An unknown key returns null. The same happens before any loader is registered, since the
		// map then stays empty.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Fitment ret;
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

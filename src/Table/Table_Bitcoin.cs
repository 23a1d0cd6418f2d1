/*
 * Loads coin table rows with price, count and limit values into a static map keyed by Id. getById
 * and getIdMap run the registered load callback the first time they are called, unless SetLoaded
 * came first.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_Bitcoin : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public bool IsDiamond;
	[TableMemberAttribute(2, false, false)]
	public int Price;
	[TableMemberAttribute(3, false, false)]
	public int TotalCount;
	[TableMemberAttribute(4, false, false)]
	public int InitLeftCount;
	[TableMemberAttribute(5, false, false)]
	public int BuyCountLimit;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				// Only the integer 1 counts as true, so 0 or 2 gives false; a non-numeric value
				// throws and the row is dropped.
				IsDiamond = (int.Parse(columns[1]) == 1);
			}
			if (columns[2] != "") {
				Price = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				TotalCount = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				InitLeftCount = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				BuyCountLimit = int.Parse(columns[5]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/Bitcoin.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	public static void SetLoaded() {
		isLoaded = true;
	}
	//==========================================
	public static void Clear() {
		_map.Clear();
	}
	//==========================================
	static Dictionary<int, Table_Bitcoin> _map = new Dictionary<int, Table_Bitcoin>();
	public static Table_Bitcoin getById(int key) {
		// isLoaded is set before the callback runs, so a callback that calls getById itself will
		// not start the load again, and a callback that throws is not retried.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Bitcoin ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_Bitcoin> getIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		onLoadFile += callback;
	}
};

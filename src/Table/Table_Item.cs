/*
 * Holds the Item rows in a static map keyed by Id. The first getById runs the TableLoader
 * callback, which creates one instance per row and calls its Load.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One item row keyed by Id: the name, kind and texts the windows show.
/// </summary>
public class Table_Item : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public string Name;
	[TableMemberAttribute(2, false, false)]
	public int Type;
	[TableMemberAttribute(3, false, false)]
	public int SubType;
	[TableMemberAttribute(4, false, false)]
	public int Category;
	[TableMemberAttribute(5, false, false)]
	public string Desc;
	[TableMemberAttribute(6, false, false)]
	public string Tips;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			// Name, Desc and Tips are stored as raw cell text; empty cells give "".
			Name = columns[1];
			// Type, SubType and Category stay 0 when their cells are empty.
			if (columns[2] != "") {
				Type = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				SubType = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				Category = int.Parse(columns[4]);
			}
			Desc = columns[5];
			// columns[6] is the last cell read, so every row needs at least seven cells. A shorter
			// row throws here and is left out of the map.
			Tips = columns[6];
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/item/Item.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Item> _map = new Dictionary<int, Table_Item>();
	public static Table_Item getById(int key) {
		// Only the first lookup made after a callback is set triggers the load; later misses
		// simply return null.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Item ret;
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

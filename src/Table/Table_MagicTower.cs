/*
 * Holds tower floor layouts keyed by Id, each with a type, a level, a map size, a raw map-data
 * string and down and up entry coordinates. Load reads the ten columns into a row and registers it
 * in a static map. Save writes the same ten values back in the same column order, so a saved row
 * can be fed to Load again. Lookups trigger the registered load callback once, unless the table
 * was already marked loaded.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_MagicTower : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int Type;
	[TableMemberAttribute(2, false, false)]
	public int Level;
	[TableMemberAttribute(3, false, false)]
	public int MapWidth;
	[TableMemberAttribute(4, false, false)]
	public int MapHeight;
	[TableMemberAttribute(5, false, false)]
	public string MapData;
	[TableMemberAttribute(6, false, false)]
	public int DownEntryPosX;
	[TableMemberAttribute(7, false, false)]
	public int DownEntryPosY;
	[TableMemberAttribute(8, false, false)]
	public int UpEntryPosX;
	[TableMemberAttribute(9, false, false)]
	public int UpEntryPosY;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				Type = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				Level = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				MapWidth = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				MapHeight = int.Parse(columns[4]);
			}
			// The map data is taken unparsed, and nothing here checks it against MapWidth and
			// MapHeight.
			MapData = columns[5];
			if (columns[6] != "") {
				DownEntryPosX = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				DownEntryPosY = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				UpEntryPosX = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				UpEntryPosY = int.Parse(columns[9]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			// The logged Id is whatever was parsed before the failure, so it is 0 when column 0
			// itself cannot be parsed.
			LogSystem<LogicLog>.Error("load ./PublicTables/MagicTower.txt :" + this.Id + "failed!");
		}
	}
	public List<string> Save() {
		List<string> ret = new List<string>();
		// Integers are written with ToString, so a field that was blank on load comes back as "0";
		// e.g. an empty Level column is saved as "0".
		ret.Add(this.Id.ToString());
		ret.Add(this.Type.ToString());
		ret.Add(this.Level.ToString());
		ret.Add(this.MapWidth.ToString());
		ret.Add(this.MapHeight.ToString());
		ret.Add(this.MapData);
		ret.Add(this.DownEntryPosX.ToString());
		ret.Add(this.DownEntryPosY.ToString());
		ret.Add(this.UpEntryPosX.ToString());
		ret.Add(this.UpEntryPosY.ToString());
		return ret;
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
	static Dictionary<int, Table_MagicTower> _map = new Dictionary<int, Table_MagicTower>();
	public static Table_MagicTower getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_MagicTower ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_MagicTower> getIdMap() {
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

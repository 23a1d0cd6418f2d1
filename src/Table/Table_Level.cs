/*
 * Parsed level rows go into a static dictionary keyed by Id, and getById reads from it; the first
 * lookup made after a callback is registered runs the load callbacks, so the table fills lazily.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// Per role level (Id): how many pets may be carried and skills equipped.
/// </summary>
public class Table_Level : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int CarryPetCount;
	[TableMemberAttribute(2, false, false)]
	public int EquipSkillCount;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				CarryPetCount = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				EquipSkillCount = int.Parse(columns[2]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/Level.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Level> _map = new Dictionary<int, Table_Level>();
	public static Table_Level getById(int key) {
		// isLoaded is set before the callbacks run, so a lookup made during loading does not load
		// again. With no callback registered it stays false and the map is read as it is.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Level ret;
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

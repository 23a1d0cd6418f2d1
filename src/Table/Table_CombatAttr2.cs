/*
 * Holds the CombatAttr2 rows, one instance per row, in a static map keyed by Id. TableLoader
 * supplies the loader through SetLoadFileCallback, and getById runs it on first use before looking
 * up the key.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One combat attribute row keyed by Id: its talent row and its skills ("id,id": the first it can pay for is used).
/// </summary>
public class Table_CombatAttr2 : Table {
	/// <summary>
	/// The first attribute argument equals the column Load reads for the field. The second argument
	/// is true only on Id, the map key.
	/// </summary>
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int TalentId;
	[TableMemberAttribute(2, false, false)]
	public string Skills;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				TalentId = int.Parse(columns[1]);
			}
			// Skills keeps the raw cell text; an empty cell gives "".
			Skills = columns[2];
			
			// A duplicate Id makes Add throw, which lands in the catch, so the first row with that
			// Id is the one kept in the map.
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/component/CombatAttr2.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_CombatAttr2> _map = new Dictionary<int, Table_CombatAttr2>();
	public static Table_CombatAttr2 getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_CombatAttr2 ret;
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

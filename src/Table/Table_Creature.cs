/*
 * Maps creature ids to rows parsed from a component table, each holding a type, a head icon, a
 * rate, a revive flag and two time values. Load adds each parsed row to a static map, and the
 * lookups load the file on demand through the registered callback.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_Creature : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int Type;
	[TableMemberAttribute(2, false, false)]
	public string HeadIcon;
	[TableMemberAttribute(3, false, false)]
	public int IncMaxMpRate;
	[TableMemberAttribute(4, false, false)]
	public bool Relivable;
	[TableMemberAttribute(5, false, false)]
	public int DeadBodyTime;
	[TableMemberAttribute(6, false, false)]
	public int ReviveTime;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				Type = int.Parse(columns[1]);
			}
			// Text columns are copied as-is with no empty check, so a blank head icon stays an
			// empty string.
			HeadIcon = columns[2];
			if (columns[3] != "") {
				IncMaxMpRate = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				Relivable = (int.Parse(columns[4]) == 1);
			}
			if (columns[5] != "") {
				DeadBodyTime = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				ReviveTime = int.Parse(columns[6]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/component/Creature.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	public static void SetLoaded() {
		isLoaded = true;
	}
	//==========================================
	public static void Clear() {
		// Clear leaves isLoaded untouched, so after a Clear the lookups do not call the load
		// callback again and return null until rows are loaded anew.
		_map.Clear();
	}
	//==========================================
	static Dictionary<int, Table_Creature> _map = new Dictionary<int, Table_Creature>();
	public static Table_Creature getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Creature ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_Creature> getIdMap() {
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
		// Callbacks are combined with +=, so each registered one runs, in registration order, on
		// the first lookup.
		onLoadFile += callback;
	}
};

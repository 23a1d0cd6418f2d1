/*
 * Holds the GameObject rows in a static map keyed by Id, loaded on first access through either
 * getById or getIdMap. Each row links a name to a creature id and a CombatAttr2 id. Save turns an
 * instance back into cells in the same column order Load reads.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One object row keyed by Id: its name, creature and combat attribute rows. The editor writes it back with Save.
/// </summary>
public class Table_GameObject : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public string Name;
	[TableMemberAttribute(2, false, false)]
	public int CreatureId;
	[TableMemberAttribute(3, false, false)]
	public int CombatAttr2Id;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			// Name is the raw cell text, so an empty cell gives "" rather than null.
			Name = columns[1];
			if (columns[2] != "") {
				CreatureId = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				CombatAttr2Id = int.Parse(columns[3]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/component/GameObject.txt :" + this.Id + "failed!");
		}
	}
	/// <summary>
	/// Columns come out in Load's order, 0 to 3. A field left at 0 by an empty cell is written back
	/// as "0", so loading then saving need not reproduce the file exactly.
	/// </summary>
	public List<string> Save() {
		List<string> ret = new List<string>();
		ret.Add(this.Id.ToString());
		ret.Add(this.Name);
		ret.Add(this.CreatureId.ToString());
		ret.Add(this.CombatAttr2Id.ToString());
		return ret;
	}
	//==========================================
	static Dictionary<int, Table_GameObject> _map = new Dictionary<int, Table_GameObject>();
	public static Table_GameObject getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_GameObject ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	/// <summary>
	/// Returns the live map, not a copy, so entries a caller adds or removes are also seen by
	/// getById.
	/// </summary>
	public static Dictionary<int, Table_GameObject> getIdMap() {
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

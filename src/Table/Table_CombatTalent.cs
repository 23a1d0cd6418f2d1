/*
 * Holds the CombatTalent rows in a static map keyed by Id. Each row is a set of min and max values
 * for hp, sp, three attack and defense pairs, and agility. Rows load lazily: the first getById
 * call runs the callback TableLoader installed, which calls Load once per row in the file.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One talent row keyed by Id: min and max rates (per 10000) of each combat attribute.
/// </summary>
public class Table_CombatTalent : Table {
	/// <summary>
	/// The attribute numbers run from 0 to 18 and equal the column Load reads for each field.
	/// </summary>
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int MinHp;
	[TableMemberAttribute(2, false, false)]
	public int MaxHp;
	[TableMemberAttribute(3, false, false)]
	public int MinSp;
	[TableMemberAttribute(4, false, false)]
	public int MaxSp;
	[TableMemberAttribute(5, false, false)]
	public int MinHAttack;
	[TableMemberAttribute(6, false, false)]
	public int MaxHAttack;
	[TableMemberAttribute(7, false, false)]
	public int MinHDefense;
	[TableMemberAttribute(8, false, false)]
	public int MaxHDefense;
	[TableMemberAttribute(9, false, false)]
	public int MinMAttack;
	[TableMemberAttribute(10, false, false)]
	public int MaxMAttack;
	[TableMemberAttribute(11, false, false)]
	public int MinMDefense;
	[TableMemberAttribute(12, false, false)]
	public int MaxMDefense;
	[TableMemberAttribute(13, false, false)]
	public int MinSAttack;
	[TableMemberAttribute(14, false, false)]
	public int MaxSAttack;
	[TableMemberAttribute(15, false, false)]
	public int MinSDefense;
	[TableMemberAttribute(16, false, false)]
	public int MaxSDefense;
	[TableMemberAttribute(17, false, false)]
	public int MinAgility;
	[TableMemberAttribute(18, false, false)]
	public int MaxAgility;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			// An empty cell leaves its field at 0. A non-numeric cell makes int.Parse throw, and
			// the row is logged and left out of the map.
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				MinHp = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				MaxHp = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				MinSp = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				MaxSp = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				MinHAttack = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				MaxHAttack = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				MinHDefense = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				MaxHDefense = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				MinMAttack = int.Parse(columns[9]);
			}
			if (columns[10] != "") {
				MaxMAttack = int.Parse(columns[10]);
			}
			if (columns[11] != "") {
				MinMDefense = int.Parse(columns[11]);
			}
			if (columns[12] != "") {
				MaxMDefense = int.Parse(columns[12]);
			}
			if (columns[13] != "") {
				MinSAttack = int.Parse(columns[13]);
			}
			if (columns[14] != "") {
				MaxSAttack = int.Parse(columns[14]);
			}
			if (columns[15] != "") {
				MinSDefense = int.Parse(columns[15]);
			}
			if (columns[16] != "") {
				MaxSDefense = int.Parse(columns[16]);
			}
			if (columns[17] != "") {
				MinAgility = int.Parse(columns[17]);
			}
			// A row needs all 19 cells; a shorter row throws on the missing index before the map
			// entry is added.
			if (columns[18] != "") {
				MaxAgility = int.Parse(columns[18]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/component/CombatTalent.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_CombatTalent> _map = new Dictionary<int, Table_CombatTalent>();
	public static Table_CombatTalent getById(int key) {
		// isLoaded is set before the loader runs, so a getById made while rows are still loading
		// does not start a second load. With no callback set, isLoaded stays false and a later
		// registration still takes effect.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_CombatTalent ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		// += keeps any earlier callbacks, so each registration adds another full load of the file.
		onLoadFile += callback;
	}
};

/*
 * Loads weapon fusion rows into a static Id map served by Id; the first lookup made after a
 * callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// Fusion data keyed by Id: the weight rate, the level weight formula and three required item slots (id, count formula), and the slot the weapon goes in.
/// </summary>
public class Table_Weapon : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int CombineRate;
	[TableMemberAttribute(2, false, false)]
	public string CombineLevelWeight;
	/// <summary>
	/// Slot k uses cell 3 + 2k for the item id and cell 4 + 2k for the count formula, so PartType
	/// comes after the three slots, at cell 9.
	/// </summary>
	public int[] CombineRequireItemId = new int[3];
	public string[] CombineRequireItemCount = new string[3];
	[TableMemberAttribute(9, false, false)]
	public int PartType;
	//==========================================
	public void Load(List<string> columns) {
		// Needs ten cells. Blank number cells keep their value, and text cells are copied as they
		// are. A bad number, a short row or a repeated Id is logged, and this row stays out of the
		// map.
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				CombineRate = int.Parse(columns[1]);
			}
			CombineLevelWeight = columns[2];
			if (columns[3] != "") {
				CombineRequireItemId[0] = int.Parse(columns[3]);
			}
			CombineRequireItemCount[0] = columns[4];
			if (columns[5] != "") {
				CombineRequireItemId[1] = int.Parse(columns[5]);
			}
			CombineRequireItemCount[1] = columns[6];
			if (columns[7] != "") {
				CombineRequireItemId[2] = int.Parse(columns[7]);
			}
			CombineRequireItemCount[2] = columns[8];
			if (columns[9] != "") {
				PartType = int.Parse(columns[9]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/weapon/Weapon.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Weapon> _map = new Dictionary<int, Table_Weapon>();
	public static Table_Weapon getById(int key) {
		// isLoaded flips before the callbacks run, so a lookup made while loading reads the
		// partial map instead.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Weapon ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public int GetCombineRequireItemIdCount() {
		return 3;
	}
	public int getCombineRequireItemIdByIndex(int idx){
		// An index out of range gives -1 here and "" from the count accessor.
		if (idx >= 0 && idx <= 2) {
			return CombineRequireItemId[idx];
		}
		return -1;
	}
	public string getCombineRequireItemCountByIndex(int idx){
		if (idx >= 0 && idx <= 2) {
			return CombineRequireItemCount[idx];
		}
		return "";
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		onLoadFile += callback;
	}
};

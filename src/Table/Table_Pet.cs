/*
 * Loads pet rows into a static Id map and serves them by Id; the first lookup made after a
 * callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// Pet row keyed by Id: its object row (GameObjectId) and fusion data: the weight rate, the level weight formula and three required item slots (id, count formula).
/// </summary>
public class Table_Pet : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int GameObjectId;
	[TableMemberAttribute(2, false, false)]
	public int CombineRate;
	[TableMemberAttribute(3, false, false)]
	public string CombineLevelWeight;
	/// <summary>
	/// Fusion item slot k uses cell 4 + 2k for the id and cell 5 + 2k for the count formula; for
	/// example, slot 1 reads cells 6 and 7.
	/// </summary>
	public int[] CombineRequireItemId = new int[3];
	public string[] CombineRequireItemCount = new string[3];
	//==========================================
	public void Load(List<string> columns) {
		// Needs ten cells. Number cells keep their current value when blank, while text cells are
		// copied as they are, blanks included. A bad number, a short row or a repeated Id is
		// logged and leaves the row out of the map.
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				GameObjectId = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				CombineRate = int.Parse(columns[2]);
			}
			CombineLevelWeight = columns[3];
			if (columns[4] != "") {
				CombineRequireItemId[0] = int.Parse(columns[4]);
			}
			CombineRequireItemCount[0] = columns[5];
			if (columns[6] != "") {
				CombineRequireItemId[1] = int.Parse(columns[6]);
			}
			CombineRequireItemCount[1] = columns[7];
			if (columns[8] != "") {
				CombineRequireItemId[2] = int.Parse(columns[8]);
			}
			CombineRequireItemCount[2] = columns[9];
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/component/Pet.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Pet> _map = new Dictionary<int, Table_Pet>();
	public static Table_Pet getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Pet ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public int GetCombineRequireItemIdCount() {
		return 3;
	}
	public int getCombineRequireItemIdByIndex(int idx){
		// An index outside 0 to 2 gives -1 here and "" from the count accessor below.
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

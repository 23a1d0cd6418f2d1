/*
 * Keeps per-item logic rows keyed by ItemId. Load parses flags and five integer parameters from
 * text columns and stores the row in a static map, and getByItemId and getItemIdMap load the table
 * through the registered callback on first use.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_ItemLogic : Table {
	[TableMemberAttribute(0, true, false)]
	public int ItemId;
	[TableMemberAttribute(2, false, false)]
	public int ItemLogic;
	[TableMemberAttribute(3, false, false)]
	public bool MultUse;
	[TableMemberAttribute(4, false, false)]
	public bool IsSceneItem;
	[TableMemberAttribute(5, false, false)]
	public bool CanUseByPet;
	public int[] ParamValue = new int[5];
	//==========================================
	public void Load(List<string> columns) {
		try { 
			// Column 1 is never read; the fields come from column 0 and columns 2 to 10, so a row
			// needs at least eleven columns, or the index throws and the row is skipped.
			if (columns[0] != "") {
				ItemId = int.Parse(columns[0]);
			}
			if (columns[2] != "") {
				ItemLogic = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				MultUse = (int.Parse(columns[3]) == 1);
			}
			if (columns[4] != "") {
				IsSceneItem = (int.Parse(columns[4]) == 1);
			}
			if (columns[5] != "") {
				CanUseByPet = (int.Parse(columns[5]) == 1);
			}
			// Columns 6 to 10 go to ParamValue[0] through ParamValue[4]; a blank one leaves 0.
			if (columns[6] != "") {
				ParamValue[0] = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				ParamValue[1] = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				ParamValue[2] = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				ParamValue[3] = int.Parse(columns[9]);
			}
			if (columns[10] != "") {
				ParamValue[4] = int.Parse(columns[10]);
			}
			
			_map.Add(this.ItemId, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/item/ItemLogic.txt :" + this.ItemId + "failed!");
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
	static Dictionary<int, Table_ItemLogic> _map = new Dictionary<int, Table_ItemLogic>();
	public static Table_ItemLogic getByItemId(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_ItemLogic ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	/// <summary>
	/// Returns the live map, so entries a caller adds or removes change what getByItemId finds.
	/// </summary>
	public static Dictionary<int, Table_ItemLogic> getItemIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	public int GetParamValueCount() {
		return 5;
	}
	public int getParamValueByIndex(int idx){
		// Valid indexes are 0 to 4; e.g. idx 5 or -1 returns -1.
		if (idx >= 0 && idx <= 4) {
			return ParamValue[idx];
		}
		return -1;
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		onLoadFile += callback;
	}
};

/*
 * Stores tower node rows and indexes them two ways: by Id in _map, and grouped by LevelId in
 * _LevelIdMap, where each level's list keeps rows in load order. Load fills both maps, Clear
 * empties both, and Save emits the eight columns in the order Load reads them. getById, getIdMap
 * and getListByLevelId load the table once through the callback, while the LevelIdMap property
 * instead loads whenever its map is empty.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_MagicTowerNode : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, true)]
	public int LevelId;
	[TableMemberAttribute(2, false, false)]
	public string Desc;
	[TableMemberAttribute(3, false, false)]
	public int Type;
	/// <summary>
	/// Param has no attribute of its own and takes columns 4 and 5.
	/// </summary>
	public int[] Param = new int[2];
	[TableMemberAttribute(6, false, false)]
	public int Count;
	[TableMemberAttribute(7, false, false)]
	public string Icon;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				LevelId = int.Parse(columns[1]);
			}
			Desc = columns[2];
			if (columns[3] != "") {
				Type = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				Param[0] = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				Param[1] = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				Count = int.Parse(columns[6]);
			}
			Icon = columns[7];
			
			_map.Add(this.Id, this);
			// The grouping runs only after _map.Add succeeds, so a duplicate Id throws first and
			// never enters a level list.
			if(!_LevelIdMap.ContainsKey(this.LevelId)){
				_LevelIdMap.Add(this.LevelId, new List<Table_MagicTowerNode>());
			}
			_LevelIdMap[this.LevelId].Add(this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/MagicTowerNode.txt :" + this.Id + "failed!");
		}
	}
	public List<string> Save() {
		List<string> ret = new List<string>();
		ret.Add(this.Id.ToString());
		ret.Add(this.LevelId.ToString());
		ret.Add(this.Desc);
		ret.Add(this.Type.ToString());
		ret.Add(this.Param[0].ToString());
		ret.Add(this.Param[1].ToString());
		ret.Add(this.Count.ToString());
		ret.Add(this.Icon);
		return ret;
	}
	//==========================================
	public static void SetLoaded() {
		isLoaded = true;
	}
	//==========================================
	public static void Clear() {
		_map.Clear();
		_LevelIdMap.Clear();
	}
	//==========================================
	static Dictionary<int, Table_MagicTowerNode> _map = new Dictionary<int, Table_MagicTowerNode>();
	public static Table_MagicTowerNode getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_MagicTowerNode ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_MagicTowerNode> getIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	static Dictionary<int, List<Table_MagicTowerNode>> _LevelIdMap = new Dictionary<int, List<Table_MagicTowerNode>>();
	public static List<Table_MagicTowerNode> getListByLevelId(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		List<Table_MagicTowerNode> ret;
		if (_LevelIdMap.TryGetValue(key, out ret)) {
			return ret;
		} else {
    		// A level with no nodes gets a fresh empty list that is not stored, so adding to it
    		// changes nothing in the table; lists for known levels are the live ones.
    		return new List<Table_MagicTowerNode>();
		}
	}

	public static Dictionary<int, List<Table_MagicTowerNode>> LevelIdMap {
		get {
			// Unlike the other lookups, this checks only that _LevelIdMap is empty and does not
			// set isLoaded, so it calls the callback on every access while no row has been
			// grouped.
			if (_LevelIdMap.Count == 0 && null != onLoadFile) {
				onLoadFile();
			}
			return _LevelIdMap;
		}
	}
	public int GetParamCount() {
		return 2;
	}
	public int getParamByIndex(int idx){
		if (idx >= 0 && idx <= 1) {
			return Param[idx];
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

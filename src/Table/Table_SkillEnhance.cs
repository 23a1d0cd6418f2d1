/*
 * Holds skill enhancement rows keyed by Id, each with a maximum level, a level-up step, three cost
 * items, three impact enhancements and a recommend flag. Load reads twenty columns into fixed
 * three-entry arrays and stores the row in a static map. getById and getIdMap load the table
 * through the callback on first use. Paired count and by-index methods expose each array with a
 * fixed size of 3.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_SkillEnhance : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(2, false, false)]
	public int MaxLevel;
	[TableMemberAttribute(3, false, false)]
	public int LevelUpStep;
	public string[] CostItemId = new string[3];
	public string[] CostItemCount = new string[3];
	public int[] ImpactEnhanceType = new int[3];
	public int[] ImpactEnhanceParam = new int[3];
	public string[] ImpactEnhanceValue = new string[3];
	[TableMemberAttribute(19, false, false)]
	public bool IsRecommendEnhance;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			// Column 1 is skipped, but the row must still have at least twenty columns for column
			// 19 to be read.
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[2] != "") {
				MaxLevel = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				LevelUpStep = int.Parse(columns[3]);
			}
			// Cost items come as id/count pairs in columns 4 to 9 and stay unparsed text; e.g.
			// columns 6 and 7 fill CostItemId[1] and CostItemCount[1].
			CostItemId[0] = columns[4];
			CostItemCount[0] = columns[5];
			CostItemId[1] = columns[6];
			CostItemCount[1] = columns[7];
			CostItemId[2] = columns[8];
			CostItemCount[2] = columns[9];
			// Each impact enhancement takes three columns in type, param, value order: 10 to 12
			// for entry 0, 13 to 15 for entry 1, and 16 to 18 for entry 2.
			if (columns[10] != "") {
				ImpactEnhanceType[0] = int.Parse(columns[10]);
			}
			if (columns[11] != "") {
				ImpactEnhanceParam[0] = int.Parse(columns[11]);
			}
			ImpactEnhanceValue[0] = columns[12];
			if (columns[13] != "") {
				ImpactEnhanceType[1] = int.Parse(columns[13]);
			}
			if (columns[14] != "") {
				ImpactEnhanceParam[1] = int.Parse(columns[14]);
			}
			ImpactEnhanceValue[1] = columns[15];
			if (columns[16] != "") {
				ImpactEnhanceType[2] = int.Parse(columns[16]);
			}
			if (columns[17] != "") {
				ImpactEnhanceParam[2] = int.Parse(columns[17]);
			}
			ImpactEnhanceValue[2] = columns[18];
			if (columns[19] != "") {
				IsRecommendEnhance = (int.Parse(columns[19]) == 1);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/skill/SkillEnhance.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	public static void SetLoaded() {
		isLoaded = true;
	}
	//==========================================
	public static void Clear() {
		// Clear only empties the map; isLoaded stays as it was, so lookups will not reload.
		_map.Clear();
	}
	//==========================================
	static Dictionary<int, Table_SkillEnhance> _map = new Dictionary<int, Table_SkillEnhance>();
	public static Table_SkillEnhance getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_SkillEnhance ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_SkillEnhance> getIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	public int GetCostItemCountCount() {
		return 3;
	}
	public string getCostItemCountByIndex(int idx){
		// The text accessors return an empty string for an index outside 0 to 2, while the integer
		// accessors return -1.
		if (idx >= 0 && idx <= 2) {
			return CostItemCount[idx];
		}
		return "";
	}
	public int GetCostItemIdCount() {
		return 3;
	}
	public string getCostItemIdByIndex(int idx){
		if (idx >= 0 && idx <= 2) {
			return CostItemId[idx];
		}
		return "";
	}
	public int GetImpactEnhanceParamCount() {
		return 3;
	}
	public int getImpactEnhanceParamByIndex(int idx){
		if (idx >= 0 && idx <= 2) {
			return ImpactEnhanceParam[idx];
		}
		return -1;
	}
	public int GetImpactEnhanceTypeCount() {
		return 3;
	}
	public int getImpactEnhanceTypeByIndex(int idx){
		if (idx >= 0 && idx <= 2) {
			return ImpactEnhanceType[idx];
		}
		return -1;
	}
	public int GetImpactEnhanceValueCount() {
		return 3;
	}
	public string getImpactEnhanceValueByIndex(int idx){
		if (idx >= 0 && idx <= 2) {
			return ImpactEnhanceValue[idx];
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

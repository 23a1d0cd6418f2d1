/*
 * Reads bonus area rows into a static Id map, serves them by Id or as the whole map, and turns a
 * row back into cells with Save. Load and Save use the same column order, so a saved row loads
 * back to the same values, except that blank cells come back as explicit zeros. The first getById
 * or getIdMap call made after a callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One bonus area (copy) row keyed by Id: entry levels, rules and four first-clear rewards. The editor writes it back with Save.
/// </summary>
public class Table_MagicTowerCopy : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int MinLevel;
	[TableMemberAttribute(2, false, false)]
	public int MaxLevel;
	[TableMemberAttribute(3, false, false)]
	public int MaxUsePetCount;
	[TableMemberAttribute(4, false, false)]
	public bool CanCarryPet;
	[TableMemberAttribute(5, false, false)]
	public bool RefreshDaily;
	[TableMemberAttribute(6, false, false)]
	public bool FreezePlayer;
	[TableMemberAttribute(7, false, false)]
	public int EnterTimesDaily;
	[TableMemberAttribute(8, false, false)]
	public int EnterTimesTotal;
	[TableMemberAttribute(9, false, false)]
	public bool DisableWeapon;
	[TableMemberAttribute(10, false, false)]
	public bool DisableSkill;
	[TableMemberAttribute(11, false, false)]
	public bool CanRecoveryHp;
	[TableMemberAttribute(12, false, false)]
	public bool CanRecoveryMp;
	[TableMemberAttribute(13, false, false)]
	public bool CanRecoverySp;
	/// <summary>
	/// Reward slot k sits in cell 14 + 2k (item id) and cell 15 + 2k (count); for example, slot 2
	/// uses cells 18 and 19.
	/// </summary>
	public int[] RewardItemId = new int[4];
	public int[] RewardItemCount = new int[4];
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				MinLevel = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				MaxLevel = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				MaxUsePetCount = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				// Flag cells count as true only for exactly 1: "1" gives true, "0" or "2" give
				// false, and non-numeric text throws.
				CanCarryPet = (int.Parse(columns[4]) == 1);
			}
			if (columns[5] != "") {
				RefreshDaily = (int.Parse(columns[5]) == 1);
			}
			if (columns[6] != "") {
				FreezePlayer = (int.Parse(columns[6]) == 1);
			}
			if (columns[7] != "") {
				EnterTimesDaily = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				EnterTimesTotal = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				DisableWeapon = (int.Parse(columns[9]) == 1);
			}
			if (columns[10] != "") {
				DisableSkill = (int.Parse(columns[10]) == 1);
			}
			if (columns[11] != "") {
				CanRecoveryHp = (int.Parse(columns[11]) == 1);
			}
			if (columns[12] != "") {
				CanRecoveryMp = (int.Parse(columns[12]) == 1);
			}
			if (columns[13] != "") {
				CanRecoverySp = (int.Parse(columns[13]) == 1);
			}
			if (columns[14] != "") {
				RewardItemId[0] = int.Parse(columns[14]);
			}
			if (columns[15] != "") {
				RewardItemCount[0] = int.Parse(columns[15]);
			}
			if (columns[16] != "") {
				RewardItemId[1] = int.Parse(columns[16]);
			}
			if (columns[17] != "") {
				RewardItemCount[1] = int.Parse(columns[17]);
			}
			if (columns[18] != "") {
				RewardItemId[2] = int.Parse(columns[18]);
			}
			if (columns[19] != "") {
				RewardItemCount[2] = int.Parse(columns[19]);
			}
			if (columns[20] != "") {
				RewardItemId[3] = int.Parse(columns[20]);
			}
			if (columns[21] != "") {
				RewardItemCount[3] = int.Parse(columns[21]);
			}
			
			// Dictionary.Add throws on a repeated Id, so the first row with an Id wins and later
			// ones are logged.
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/MagicTowerCopy.txt :" + this.Id + "failed!");
		}
	}
	/// <summary>
	/// Produces 22 cells in Load's order, with flags as "1" or "0", so loading the result restores
	/// the same values.
	/// </summary>
	public List<string> Save() {
		List<string> ret = new List<string>();
		ret.Add(this.Id.ToString());
		ret.Add(this.MinLevel.ToString());
		ret.Add(this.MaxLevel.ToString());
		ret.Add(this.MaxUsePetCount.ToString());
		ret.Add(this.CanCarryPet ? "1" : "0");
		ret.Add(this.RefreshDaily ? "1" : "0");
		ret.Add(this.FreezePlayer ? "1" : "0");
		ret.Add(this.EnterTimesDaily.ToString());
		ret.Add(this.EnterTimesTotal.ToString());
		ret.Add(this.DisableWeapon ? "1" : "0");
		ret.Add(this.DisableSkill ? "1" : "0");
		ret.Add(this.CanRecoveryHp ? "1" : "0");
		ret.Add(this.CanRecoveryMp ? "1" : "0");
		ret.Add(this.CanRecoverySp ? "1" : "0");
		ret.Add(this.RewardItemId[0].ToString());
		ret.Add(this.RewardItemCount[0].ToString());
		ret.Add(this.RewardItemId[1].ToString());
		ret.Add(this.RewardItemCount[1].ToString());
		ret.Add(this.RewardItemId[2].ToString());
		ret.Add(this.RewardItemCount[2].ToString());
		ret.Add(this.RewardItemId[3].ToString());
		ret.Add(this.RewardItemCount[3].ToString());
		return ret;
	}
	//==========================================
	static Dictionary<int, Table_MagicTowerCopy> _map = new Dictionary<int, Table_MagicTowerCopy>();
	public static Table_MagicTowerCopy getById(int key) {
		// isLoaded is set before the callbacks run, so a lookup made from inside a callback sees
		// the partly filled map instead of loading again.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_MagicTowerCopy ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	/// <summary>
	/// Returns the table's own dictionary, so changes a caller makes to it change later lookups
	/// too.
	/// </summary>
	public static Dictionary<int, Table_MagicTowerCopy> getIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	public int GetRewardItemIdCount() {
		return 4;
	}
	public int getRewardItemIdByIndex(int idx){
		// Outside 0 to 3 the result is -1, which cannot be told apart from a stored -1.
		if (idx >= 0 && idx <= 3) {
			return RewardItemId[idx];
		}
		return -1;
	}
	public int getRewardItemCountByIndex(int idx){
		if (idx >= 0 && idx <= 3) {
			return RewardItemCount[idx];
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

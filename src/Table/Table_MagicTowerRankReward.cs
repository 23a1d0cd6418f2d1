/*
 * Loads ranking reward rows into a static map keyed by the raw key text and serves them by key;
 * the first lookup made after a callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// Ranking rewards keyed by "type[_g][_l]_rank": four item id and count formulas.
/// </summary>
public class Table_MagicTowerRankReward : Table {
	[TableMemberAttribute(0, true, false)]
	public string RankRewardId;
	/// <summary>
	/// Slot k reads cell 1 + 2k for the id formula and cell 2 + 2k for the count formula.
	/// </summary>
	public string[] RewardItemId_ = new string[4];
	public string[] RewardItemCount_ = new string[4];
	//==========================================
	public void Load(List<string> columns) {
		try { 
			RankRewardId = columns[0];
			RewardItemId_[0] = columns[1];
			RewardItemCount_[0] = columns[2];
			RewardItemId_[1] = columns[3];
			RewardItemCount_[1] = columns[4];
			RewardItemId_[2] = columns[5];
			RewardItemCount_[2] = columns[6];
			RewardItemId_[3] = columns[7];
			RewardItemCount_[3] = columns[8];
			
			_map.Add(this.RankRewardId, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/MagicTowerRankReward.txt :" + this.RankRewardId + "failed!");
		}
	}
	//==========================================
	static Dictionary<string, Table_MagicTowerRankReward> _map = new Dictionary<string, Table_MagicTowerRankReward>();
	public static Table_MagicTowerRankReward getByRankRewardId(string key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_MagicTowerRankReward ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public int GetRewardItemId_Count() {
		return 4;
	}
	public string getRewardItemId_ByIndex(int idx){
		// An index out of range gives "", the same as a blank cell.
		if (idx >= 0 && idx <= 3) {
			return RewardItemId_[idx];
		}
		return "";
	}
	public string getRewardItemCount_ByIndex(int idx){
		if (idx >= 0 && idx <= 3) {
			return RewardItemCount_[idx];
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

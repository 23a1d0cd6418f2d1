/*
 * Describes media kinds, keyed by MediaType rather than by an Id, with upload and rank types, coin
 * costs, love rewards and several yes/no flags, all parsed from fifteen text columns. Load stores
 * each row in a static map. getByMediaType and getMediaTypeMap run the registered load callback on
 * first use, unless SetLoaded was called.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_Media : Table {
	[TableMemberAttribute(0, true, false)]
	public int MediaType;
	[TableMemberAttribute(1, false, false)]
	public string Desc;
	[TableMemberAttribute(2, false, false)]
	public int UploadType;
	[TableMemberAttribute(3, false, false)]
	public int RankType;
	[TableMemberAttribute(4, false, false)]
	public bool DeleteDirectly;
	[TableMemberAttribute(5, false, false)]
	public bool NeedCheck;
	[TableMemberAttribute(6, false, false)]
	public int UploadCostCoin;
	[TableMemberAttribute(7, false, false)]
	public int UploadStr;
	[TableMemberAttribute(8, false, false)]
	public int LoveCostCoin;
	[TableMemberAttribute(9, false, false)]
	public bool CanBeLoveByPlayer;
	[TableMemberAttribute(10, false, false)]
	public int LoveRewardCount;
	[TableMemberAttribute(11, false, false)]
	public int LoveDescId;
	[TableMemberAttribute(12, false, false)]
	public int LoveRewardDescId;
	[TableMemberAttribute(13, false, false)]
	public int MultLoveRewardDescId;
	[TableMemberAttribute(14, false, false)]
	public string MediaName;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				MediaType = int.Parse(columns[0]);
			}
			// Desc and MediaName (column 14) are copied without an empty check, while every
			// numeric column left blank stays 0.
			Desc = columns[1];
			if (columns[2] != "") {
				UploadType = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				RankType = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				// Each flag is true only for the integer 1; a blank column leaves it false.
				DeleteDirectly = (int.Parse(columns[4]) == 1);
			}
			if (columns[5] != "") {
				NeedCheck = (int.Parse(columns[5]) == 1);
			}
			if (columns[6] != "") {
				UploadCostCoin = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				UploadStr = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				LoveCostCoin = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				CanBeLoveByPlayer = (int.Parse(columns[9]) == 1);
			}
			if (columns[10] != "") {
				LoveRewardCount = int.Parse(columns[10]);
			}
			if (columns[11] != "") {
				LoveDescId = int.Parse(columns[11]);
			}
			if (columns[12] != "") {
				LoveRewardDescId = int.Parse(columns[12]);
			}
			if (columns[13] != "") {
				MultLoveRewardDescId = int.Parse(columns[13]);
			}
			MediaName = columns[14];
			
			// A second row with the same MediaType makes Add throw; the catch logs it and the
			// first row stays.
			_map.Add(this.MediaType, this);
		}
		catch (Exception) {
			// A failed row leaves no entry in the map, so getByMediaType returns null for a
			// MediaType whose every row failed.
			LogSystem<LogicLog>.Error("load ./PublicTables/Media.txt :" + this.MediaType + "failed!");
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
	static Dictionary<int, Table_Media> _map = new Dictionary<int, Table_Media>();
	public static Table_Media getByMediaType(int key) {
		// isLoaded is flipped before the callback, so lookups made while the file is loading see a
		// partly filled map instead of starting another load.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Media ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_Media> getMediaTypeMap() {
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

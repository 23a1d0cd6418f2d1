/*
 * Reads shop rows into a static Id map and serves them by Id or as the whole map. Save writes a
 * row back as cells, in the order Load reads them. The first getById or getIdMap call made after a
 * callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One tower shop keyed by Id: twenty Table_Shop ids, 0 for an empty slot. The editor fills 12 to 15 slots with goods and the rest
/// with distinct weapons (at most 12), so 20 fits. It writes the row back with Save.
/// </summary>
public class Table_MagicTowerShop : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	/// <summary>
	/// Slot i comes from cell i + 1, so cell 1 fills slot 0 and cell 20 fills slot 19.
	/// </summary>
	public int[] ShopItemId = new int[20];
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				ShopItemId[0] = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				ShopItemId[1] = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				ShopItemId[2] = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				ShopItemId[3] = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				ShopItemId[4] = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				ShopItemId[5] = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				ShopItemId[6] = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				ShopItemId[7] = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				ShopItemId[8] = int.Parse(columns[9]);
			}
			if (columns[10] != "") {
				ShopItemId[9] = int.Parse(columns[10]);
			}
			if (columns[11] != "") {
				ShopItemId[10] = int.Parse(columns[11]);
			}
			if (columns[12] != "") {
				ShopItemId[11] = int.Parse(columns[12]);
			}
			if (columns[13] != "") {
				ShopItemId[12] = int.Parse(columns[13]);
			}
			if (columns[14] != "") {
				ShopItemId[13] = int.Parse(columns[14]);
			}
			if (columns[15] != "") {
				ShopItemId[14] = int.Parse(columns[15]);
			}
			if (columns[16] != "") {
				ShopItemId[15] = int.Parse(columns[16]);
			}
			if (columns[17] != "") {
				ShopItemId[16] = int.Parse(columns[17]);
			}
			if (columns[18] != "") {
				ShopItemId[17] = int.Parse(columns[18]);
			}
			if (columns[19] != "") {
				ShopItemId[18] = int.Parse(columns[19]);
			}
			if (columns[20] != "") {
				ShopItemId[19] = int.Parse(columns[20]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./ClientTables/MagicTowerShop.txt :" + this.Id + "failed!");
		}
	}
	/// <summary>
	/// Always produces 21 cells with Id first. Blank slots are written as "0", so saving and then
	/// loading keeps every slot value.
	/// </summary>
	public List<string> Save() {
		List<string> ret = new List<string>();
		ret.Add(this.Id.ToString());
		ret.Add(this.ShopItemId[0].ToString());
		ret.Add(this.ShopItemId[1].ToString());
		ret.Add(this.ShopItemId[2].ToString());
		ret.Add(this.ShopItemId[3].ToString());
		ret.Add(this.ShopItemId[4].ToString());
		ret.Add(this.ShopItemId[5].ToString());
		ret.Add(this.ShopItemId[6].ToString());
		ret.Add(this.ShopItemId[7].ToString());
		ret.Add(this.ShopItemId[8].ToString());
		ret.Add(this.ShopItemId[9].ToString());
		ret.Add(this.ShopItemId[10].ToString());
		ret.Add(this.ShopItemId[11].ToString());
		ret.Add(this.ShopItemId[12].ToString());
		ret.Add(this.ShopItemId[13].ToString());
		ret.Add(this.ShopItemId[14].ToString());
		ret.Add(this.ShopItemId[15].ToString());
		ret.Add(this.ShopItemId[16].ToString());
		ret.Add(this.ShopItemId[17].ToString());
		ret.Add(this.ShopItemId[18].ToString());
		ret.Add(this.ShopItemId[19].ToString());
		return ret;
	}
	//==========================================
	static Dictionary<int, Table_MagicTowerShop> _map = new Dictionary<int, Table_MagicTowerShop>();
	public static Table_MagicTowerShop getById(int key) {
		// Setting isLoaded before calling the callbacks keeps a lookup made during loading from
		// starting another load. With no callback registered, nothing is loaded and the map is
		// read as it is.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_MagicTowerShop ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	/// <summary>
	/// The returned dictionary is the table's own, so edits by the caller show up in every later
	/// lookup.
	/// </summary>
	public static Dictionary<int, Table_MagicTowerShop> getIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	public int GetShopItemIdCount() {
		return 20;
	}
	public int getShopItemIdByIndex(int idx){
		// An index outside 0 to 19 gives -1, which differs from 0, the value of an empty slot.
		if (idx >= 0 && idx <= 19) {
			return ShopItemId[idx];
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

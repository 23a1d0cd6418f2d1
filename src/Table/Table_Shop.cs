/*
 * Loads shop goods rows into a static Id map served by Id or as the whole map. The first lookup of
 * either kind made after a callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One shop goods row keyed by Id. Prices are "count/price" strings; PriceType 0 is diamonds, 1 gold.
/// </summary>
public class Table_Shop : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int ItemId;
	[TableMemberAttribute(2, false, false)]
	public int PriceType;
	/// <summary>
	/// Price takes cells 3 and 4 as raw text, and the attributed fields resume at cell 5.
	/// </summary>
	public string[] Price = new string[2];
	[TableMemberAttribute(5, false, false)]
	public bool Active;
	[TableMemberAttribute(6, false, false)]
	public int ShopItemType;
	[TableMemberAttribute(7, false, false)]
	public int ShopItemSubType;
	/// <summary>
	/// Looks the item up in Table_Item on every read; nothing is cached here.
	/// </summary>
	public Table_Item Item {
		get {
			return Table_Item.getById(ItemId);
		}
	}
	//==========================================
	public void Load(List<string> columns) {
		// A short row, a bad number or a repeated Id is logged and keeps the row out of the map.
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				ItemId = int.Parse(columns[1]);
			}
			if (columns[2] != "") {
				PriceType = int.Parse(columns[2]);
			}
			Price[0] = columns[3];
			Price[1] = columns[4];
			if (columns[5] != "") {
				// Active is true only when the cell parses to exactly 1.
				Active = (int.Parse(columns[5]) == 1);
			}
			if (columns[6] != "") {
				ShopItemType = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				ShopItemSubType = int.Parse(columns[7]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/Shop.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Shop> _map = new Dictionary<int, Table_Shop>();
	public static Table_Shop getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Shop ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	/// <summary>
	/// Returns the table's own dictionary, so a caller's changes affect later lookups.
	/// </summary>
	public static Dictionary<int, Table_Shop> getIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	public string getPriceByIndex(int idx){
		// An index out of range gives "", like a blank price cell.
		if (idx >= 0 && idx <= 1) {
			return Price[idx];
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

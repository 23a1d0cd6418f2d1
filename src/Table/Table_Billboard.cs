/*
 * Holds rows of a billboard price table, each with an id, a media type and two four-entry price
 * arrays. Load turns one list of text columns into an instance and files it in a static map keyed
 * by Id. getById and getIdMap first run any registered load callback, once, unless SetLoaded has
 * already marked the table as loaded.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_Billboard : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public int MediaType;
	public int[] DayPrice_ = new int[4];
	public int[] TypePrice_ = new int[4];
	//==========================================
	public void Load(List<string> columns) {
		// A parse error, a row with fewer than ten columns or a repeated Id makes a step throw.
		// The catch logs it and leaves the row out of the map, so for a duplicate Id the first row
		// loaded is kept.
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			if (columns[1] != "") {
				MediaType = int.Parse(columns[1]);
			}
			// Columns 2 to 5 fill DayPrice_ and columns 6 to 9 fill TypePrice_, in order; e.g. a
			// row starting "7,1,10,20,30,40" gives DayPrice_[2] = 30, and a blank price stays 0.
			if (columns[2] != "") {
				DayPrice_[0] = int.Parse(columns[2]);
			}
			if (columns[3] != "") {
				DayPrice_[1] = int.Parse(columns[3]);
			}
			if (columns[4] != "") {
				DayPrice_[2] = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				DayPrice_[3] = int.Parse(columns[5]);
			}
			if (columns[6] != "") {
				TypePrice_[0] = int.Parse(columns[6]);
			}
			if (columns[7] != "") {
				TypePrice_[1] = int.Parse(columns[7]);
			}
			if (columns[8] != "") {
				TypePrice_[2] = int.Parse(columns[8]);
			}
			if (columns[9] != "") {
				TypePrice_[3] = int.Parse(columns[9]);
			}
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/Billboard.txt :" + this.Id + "failed!");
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
	static Dictionary<int, Table_Billboard> _map = new Dictionary<int, Table_Billboard>();
	public static Table_Billboard getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Billboard ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_Billboard> getIdMap() {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		return _map;
	}
	public int GetDayPrice_Count() {
		return 4;
	}
	public int getDayPrice_ByIndex(int idx){
		// An index outside 0 to 3 returns -1 instead of throwing; e.g. idx 4 gives -1.
		if (idx >= 0 && idx <= 3) {
			return DayPrice_[idx];
		}
		return -1;
	}
	public int GetTypePrice_Count() {
		return 4;
	}
	public int getTypePrice_ByIndex(int idx){
		if (idx >= 0 && idx <= 3) {
			return TypePrice_[idx];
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

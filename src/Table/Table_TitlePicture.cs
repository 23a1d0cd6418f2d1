/*
 * Keeps title picture styles keyed by Id, read from a client table. Every column except the id is
 * kept as raw text, such as picture names, a font and color strings. Load stores each row in a
 * static map, and getById and getIdMap load the table once through the registered callback.
 */
using System;
using System.Collections.Generic;
using hcore;

public class Table_TitlePicture : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public string SidePicture;
	[TableMemberAttribute(2, false, false)]
	public string Font;
	[TableMemberAttribute(3, false, false)]
	public string TextColor;
	[TableMemberAttribute(4, false, false)]
	public string GradientTopColor;
	[TableMemberAttribute(5, false, false)]
	public string GradientBottomColor;
	[TableMemberAttribute(6, false, false)]
	public string OutlineColor;
	[TableMemberAttribute(7, false, false)]
	public string BackPicture;
	[TableMemberAttribute(8, false, false)]
	public string BackColor;
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			// Columns 1 to 8 are copied without parsing, so only a bad Id column, a duplicate Id
			// or a row with fewer than nine columns can make the row fail.
			SidePicture = columns[1];
			Font = columns[2];
			TextColor = columns[3];
			GradientTopColor = columns[4];
			GradientBottomColor = columns[5];
			OutlineColor = columns[6];
			BackPicture = columns[7];
			BackColor = columns[8];
			
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./ClientTables/TitlePicture.txt :" + this.Id + "failed!");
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
	static Dictionary<int, Table_TitlePicture> _map = new Dictionary<int, Table_TitlePicture>();
	public static Table_TitlePicture getById(int key) {
		// After the first call isLoaded is true, so a table emptied with Clear stays empty until
		// Load is called again.
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_TitlePicture ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	public static Dictionary<int, Table_TitlePicture> getIdMap() {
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

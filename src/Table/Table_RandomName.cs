/*
 * Groups name rows by Type in a static map of lists. getListByType returns one group, and the
 * first call made after a callback is registered runs the load callbacks.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// Name parts grouped by Type: 1 surname, 2 female given name, 3 male given name.
/// </summary>
public class Table_RandomName : Table {
	[TableMemberAttribute(0, false, true)]
	public int Type;
	[TableMemberAttribute(1, false, false)]
	public string Name;
	//==========================================
	public void Load(List<string> columns) {
		// Rows have no unique key, so repeated Type and Name pairs are all kept. A blank Type cell
		// leaves Type at its current value, which is 0 on a new object.
		try { 
			if (columns[0] != "") {
				Type = int.Parse(columns[0]);
			}
			Name = columns[1];
			
			if(!_TypeMap.ContainsKey(this.Type)){
				_TypeMap.Add(this.Type, new List<Table_RandomName>());
			}
			_TypeMap[this.Type].Add(this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./ClientTables/RandomName.txt :" + this.Type + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, List<Table_RandomName>> _TypeMap = new Dictionary<int, List<Table_RandomName>>();
	public static List<Table_RandomName> getListByType(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		List<Table_RandomName> ret;
		if (_TypeMap.TryGetValue(key, out ret)) {
			return ret;
		} else {
			// A missing Type gets a fresh empty list that is not stored in the map, while a found
			// Type returns the stored list itself.
			return new List<Table_RandomName>();
		}
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		onLoadFile += callback;
	}
};

/*
 * Loads skill rows into a static Id map served by Id; the first lookup made after a callback is
 * registered runs the load callbacks. The nested cost data is built only while loading.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// One skill row keyed by Id. SkillCost stays null when the skill has no cost (column 6 empty).
/// </summary>
public class Table_Skill : Table {
	[TableMemberAttribute(0, true, false)]
	public int Id;
	[TableMemberAttribute(1, false, false)]
	public string Name;
	[TableMemberAttribute(2, false, false)]
	public string Desc;
	[TableMemberAttribute(3, false, false)]
	public bool IsPassive;
	[TableMemberAttribute(4, false, false)]
	public int SkillImpactId;
	[TableMemberAttribute(5, false, false)]
	public int CooldownTime;
	/// <summary>
	/// Load creates this only for skills with a cost, so callers must check it for null before use.
	/// </summary>
	public SkillCostData SkillCost;

	/// <summary>
	/// Up to three costs: DelType (the enMagicTowerCostType; a blank cell reads as -1, which ends the list) and the amount formula.
	/// </summary>
	public class SkillCostData {
		public int[] DelType = new int[3];
		public string[] DelNum = new string[3];
		public int GetDelTypeCount() {
			return 3;
		}
		public int getDelTypeByIndex(int idx){
			if (idx >= 0 && idx <= 2) {
				return DelType[idx];
			}
			return -1;
		}
		public string getDelNumByIndex(int idx){
			if (idx >= 0 && idx <= 2) {
				return DelNum[idx];
			}
			return "";
		}
	}
	//==========================================
	public void Load(List<string> columns) {
		try { 
			if (columns[0] != "") {
				Id = int.Parse(columns[0]);
			}
			Name = columns[1];
			Desc = columns[2];
			if (columns[3] != "") {
				IsPassive = (int.Parse(columns[3]) == 1);
			}
			if (columns[4] != "") {
				SkillImpactId = int.Parse(columns[4]);
			}
			if (columns[5] != "") {
				CooldownTime = int.Parse(columns[5]);
			}
			// Cell 6 decides whether a cost exists at all. With a cost, the row needs twelve
			// cells; without one, seven are enough.
			if (columns[6] != "") {
				SkillCost = new SkillCostData();
				for (int i = 0; i < 3; ++i) {
					// Cost i reads its type from cell 6 + 2i and its amount from cell 7 + 2i: i =
					// 0 uses cells 6 and 7, and i = 2 uses cells 10 and 11.
					SkillCost.DelType[i] = columns[6 + 2 * i] != "" ? int.Parse(columns[6 + 2 * i]) : -1;
					SkillCost.DelNum[i] = columns[7 + 2 * i];
				}
			}
			
			// A bad number, a short row or a repeated Id throws before or at this point, is
			// logged, and the row is not added.
			_map.Add(this.Id, this);
		}
		catch (Exception) {
			LogSystem<LogicLog>.Error("load ./PublicTables/skill/Skill.txt :" + this.Id + "failed!");
		}
	}
	//==========================================
	static Dictionary<int, Table_Skill> _map = new Dictionary<int, Table_Skill>();
	public static Table_Skill getById(int key) {
		if (!isLoaded && onLoadFile!=null) {
			isLoaded = true;
			onLoadFile();
		}
		Table_Skill ret;
		if (_map.TryGetValue(key, out ret)) {
			return ret;
		}
		return null;
	}
	//==========================================
	static bool isLoaded = false;
	static LoadFileCallback onLoadFile;
	public static void SetLoadFileCallback(LoadFileCallback callback) {
		onLoadFile += callback;
	}
};

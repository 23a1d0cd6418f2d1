/*
 * An editor window for designing the floors of a grid-based tower game. It can load or generate a
 * floor, let the user paint cells and place the up and down entries, fill the floor with generated
 * content, and write the level tables back to tab-separated files. Refresh sizes the grid from
 * mCurType and reads the floor's MapData, or builds a fresh maze when the floor has no row. It
 * then hands the flat id list to CellContainer, whose initializeItem callback fills mAllCells;
 * every coordinate lookup depends on that row-major order and on MagicTowerUtils.TowerWidth.
 * GenerateLevel and GenerateCopy walk a road route between the entries and place content on it,
 * and SaveLevel must run before SaveFile so the written tables include the edited floor.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System;

/// <summary>
/// Singleton behaviour that owns the editing session. The public fields are UI references plus the
/// floor id. The private fields hold the palette selection, the one-shot entry-placement flags and
/// mTable, the row of the floor being edited.
/// </summary>
public class MagicTowerEditorWnd : SingletonMonoBehavior<MagicTowerEditorWnd>
{
	/// <summary>
	/// Grid view whose listData is the flat list of node ids for every cell. Its initializeItem
	/// callback is reassigned on every Refresh.
	/// </summary>
	public UIWarpContainer CellContainer;
	public UIToggle SelectItemToggle;
	public UIInput ItemIdInput;
	public UIInput ItemCountInput;

	public UILabel SelectSellInfoLabel;

	public GameObject UpEntryIcon;
	public GameObject DownEntryIcon;

	public UIInput LevelInput;

	/// <summary>
	/// Floor being edited. Ids above 1000 are treated as copy floors (type 1) by OnBtnSetLevel, and
	/// their Level becomes the id minus 1000.
	/// </summary>
	public int CurLevelId = 1;

	/// <summary>
	/// Cells in container order. GetCell, GetCellPos and SaveLevel all read position y * TowerWidth
	/// + x, so they rely on the container creating items in index order.
	/// </summary>
	List<MagicTowerEditorItem> mAllCells = new List<MagicTowerEditorItem>();

	/// <summary>
	/// Node id painted by a click when ItemIdInput is empty; 0 means nothing is selected, and
	/// OnCellItemClick then paints nothing.
	/// </summary>
	int mSelectItemId;
	/// <summary>
	/// Node type used together with a typed id. OnCellItemClick accepts only Item and Monster and
	/// ignores the click for any other value.
	/// </summary>
	int mSelectItemType;

	/// <summary>
	/// Row of the current floor. For a new floor it is not yet in Table_MagicTower; SaveLevel
	/// registers it.
	/// </summary>
	Table_MagicTower mTable;

	/// <summary>
	/// One-shot flags: the next cell click places the matching entry, clears the flag and does
	/// nothing else.
	/// </summary>
	bool mIsSetUpPos;
	bool mIsSetDownPos;

	/// <summary>
	/// Besides the meaning above, this value picks the grid height in Refresh and the generator
	/// that OnBtnGenerate runs.
	/// </summary>
	int mCurType = 0; // 0 普通层，1 副本层

	private void OnEnable()
	{
		// Only the input text is reset here. Refresh loads whatever CurLevelId holds, which after
		// a session may differ from the "1" shown.
		LevelInput.value = "1";
		Refresh();
	}

	/// <summary>
	/// Rebuilds the grid for CurLevelId. It sets the tower size, gets cell ids from the table row
	/// or from a new maze, and recreates the cells through the container callback. It shows the
	/// entry icons and the route dots only for floors that already exist in the table.
	/// </summary>
	void Refresh()
	{
		List<int> itemIds = new List<int>();
		// Both layouts are 29 wide, normal floors 19 high and copy floors 11 high. The maze call
		// below halves (size - 1), so odd sizes give 14 by 9 or 14 by 5 maze rooms.
		if (mCurType == 0)
		{
			MagicTowerUtils.TowerWidth = 29;
			MagicTowerUtils.TowerHeight = 19;
		}
		else
		{
			MagicTowerUtils.TowerWidth = 29;
			MagicTowerUtils.TowerHeight = 11;
		}

		mTable = Table_MagicTower.getById(CurLevelId);
		if (mTable == null)
		{
			// The loops read the matrix with x as the first dimension and y as the second, so
			// itemIds comes out row by row, matching the row-major cell order. The grid expects
			// TowerWidth * TowerHeight values from it.
			int[,] matrix = MigongGenerator.Generate((MagicTowerUtils.TowerWidth - 1) / 2, (MagicTowerUtils.TowerHeight - 1) / 2);
			for (int y = 0; y < matrix.GetLength(1); y++)
			{
				for (int x = 0; x < matrix.GetLength(0); x++)
				{
					itemIds.Add(matrix[x, y]);
				}

			}

			// The new row is only held in mTable; Table_MagicTower.getById keeps returning null
			// for this id until SaveLevel adds it.
			mTable = new Table_MagicTower();
			mTable.Id = CurLevelId;
			mTable.Type = mCurType;
            // Normal floors use the id as level. Copy floors subtract 1000, so id 1005 becomes
            // level 5.
            if(mCurType == 0)
            {
				mTable.Level = CurLevelId;
			}
            else
            {
				mTable.Level = CurLevelId - 1000;
			}
				
			mTable.MapWidth = MagicTowerUtils.TowerWidth;
			mTable.MapHeight = MagicTowerUtils.TowerHeight;

			// A fresh maze has no entry positions yet, so both icons stay hidden until they are
			// placed by a click or by GenerateEntry.
			UpEntryIcon.SetActive(false);
			DownEntryIcon.SetActive(false);
		}
		else
		{
			// MapData holds rows separated by ';' and cells by ',', for example "101,102;103,104"
			// for a 2 by 2 grid. int.Parse throws FormatException on any non-numeric cell,
			// including an empty one left by a trailing separator.
			string[] rows = mTable.MapData.Split(';');
			foreach (var row in rows)
			{
				var cells = row.Split(',');
				foreach (var cell in cells)
				{
					itemIds.Add(int.Parse(cell));

				}
			}
		}

		// Cleared before the container refresh because the callback below appends every cell it
		// initializes; without this, cells of the previous floor would stay in front and break the
		// index math.
		mAllCells.Clear();
		// The callback derives coordinates from the container's current index. With width 29,
		// index 60 gives x = 60 % 29 = 2 and y = 60 / 29 = 2.
		CellContainer.initializeItem = (GameObject obj, object data) =>
		{
			var item = obj.GetComponent<MagicTowerEditorItem>();
			int x = CellContainer.CurItemIndex % MagicTowerUtils.TowerWidth;
			int y = CellContainer.CurItemIndex / MagicTowerUtils.TowerWidth;
			item.Init((int)data, x, y);
			mAllCells.Add(item);
		};

		// Assigning listData and calling Refresh runs the callback once per id, so mAllCells is
		// filled before the code below reads it.
		CellContainer.listData = itemIds;
		CellContainer.Refresh();

		// Checks the table rather than mTable, so a freshly generated floor keeps its icons
		// hidden. GetCellPos needs the filled mAllCells, so this must follow
		// CellContainer.Refresh.
		if (Table_MagicTower.getById(CurLevelId) != null)
		{
			DownEntryIcon.SetActive(true);
			DownEntryIcon.transform.localPosition = GetCellPos(mTable.DownEntryPosX, mTable.DownEntryPosY);
			UpEntryIcon.SetActive(true);
			UpEntryIcon.transform.localPosition = GetCellPos(mTable.UpEntryPosX, mTable.UpEntryPosY);

			RefreshNavDots();
		}
	}

	/// <summary>
	/// Hides every route dot, then shows the dots on the path that
	/// MagicTowerEditorUtils.FindingPath returns between the up entry and the down entry stored in
	/// mTable.
	/// </summary>
	void RefreshNavDots()
	{
		foreach (var item in mAllCells)
		{
			item.NavDot.SetActive(false);
		}

		var paths = MagicTowerEditorUtils.FindingPath(mAllCells, mTable.UpEntryPosX, mTable.UpEntryPosY, mTable.DownEntryPosX, mTable.DownEntryPosY);
		foreach (var item in paths)
		{
			item.NavDot.SetActive(true);
		}
	}

	/// <summary>
	/// Counts every cell whose node type is not Block, so monsters, items and buildings count as
	/// well as plain road.
	/// </summary>
	public int GetRoadCount()
	{
		int roadCount = 0;
		foreach (var item in mAllCells)
		{
			if (item.node.Type != (int)MagicTowerNodeTypeDef.Block)
			{
				++roadCount;
			}
		}
		return roadCount;
	}

	/// <summary>
	/// Palette click. Clearing the id input makes later cell clicks paint mSelectItemId, because
	/// OnCellItemClick checks the typed id first.
	/// </summary>
	public void OnBtnSelectItem(Index index)
	{
		// Kept so that OnItemIdInputChanged and OnBtnClearSelect can switch this toggle off later.
		SelectItemToggle = index.GetComponent<UIToggle>();
		ItemIdInput.value = "";
		ItemCountInput.value = "1";

		// The Index component's index is used directly as the node id to paint.
		mSelectItemId = index.index;
	}

	public void OnBtnSelectItemType(Index index)
	{
		mSelectItemType = index.index;
	}

	/// <summary>
	/// Typing an id switches the palette toggle off. mSelectItemId is left as it is, but a
	/// non-empty ItemIdInput takes precedence in OnCellItemClick.
	/// </summary>
	public void OnItemIdInputChanged()
	{
		if (SelectItemToggle != null)
		{
			SelectItemToggle.Set(false);
		}
		ItemCountInput.value = "1";

	}

	public void OnBtnSetLevel()
	{
		// A mistyped level keeps the floor being edited.
		int levelId;
		if (!int.TryParse(LevelInput.value, out levelId))
		{
			return;
		}
		CurLevelId = levelId;
        // For example, 1003 selects the copy layout (type 1) and 12 the normal layout.
        if (CurLevelId > 1000)
        {
            mCurType = 1;
        }
        else
        {
            mCurType = 0;
        }
		// Rebuilds the grid for the new id, discarding any unsaved edits of the previous floor.
		Refresh();
	}

	/// <summary>
	/// Handles a cell click in a fixed priority: a pending up entry, then a pending down entry,
	/// then a typed item or monster id, then the palette id. Each branch that acts ends the
	/// handling, so one click does one thing.
	/// </summary>
	public void OnCellItemClick(MagicTowerEditorItem item)
	{
		SelectSellInfoLabel.text = $"当前选择：x={item.x} y={item.y}";
        // Logs whether any of the four orthogonal neighbours holds a monster; this has no effect
        // on the edit.
        Debug.Log(IsNeiboughMonster(item));

        // Moves the up entry. Only mTable's coordinates change; MapData is not touched until
        // SaveLevel.
        if (mIsSetUpPos)
		{
			mIsSetUpPos = false;
			UpEntryIcon.SetActive(true);
			UpEntryIcon.transform.localPosition = item.transform.localPosition;
			mTable.UpEntryPosX = item.x;
			mTable.UpEntryPosY = item.y;

			RefreshNavDots();
			return;
		}

		// Same for the down entry. If both flags were armed, this branch runs on the click after
		// the one that placed the up entry.
		if (mIsSetDownPos)
		{
			mIsSetDownPos = false;
			DownEntryIcon.SetActive(true);
			DownEntryIcon.transform.localPosition = item.transform.localPosition;
			mTable.DownEntryPosX = item.x;
			mTable.DownEntryPosY = item.y;

			RefreshNavDots();
			return;
		}


		// A typed id wins over the palette even if a palette id is still selected.
		if (!string.IsNullOrEmpty(ItemIdInput.value))
		{
			int itemId = 0;
			if (!int.TryParse(ItemIdInput.value, out itemId))
			{
				return;
			}
			int count = 1;
			// The count is parsed only for items; monsters keep count 1. A failed parse leaves the
			// cell unchanged.
			if ((mSelectItemType == MagicTowerNodeType.Item) && !int.TryParse(ItemCountInput.value, out count))
			{
				return;
			}

			// Types other than Item and Monster are rejected without changing the cell.
			if (mSelectItemType != MagicTowerNodeType.Item && mSelectItemType != MagicTowerNodeType.Monster)
			{
				return;
			}

			// Manual placement passes -1 as the level argument, while the generators pass a
			// computed monster level there.
			item.SetItem(itemId, mSelectItemType, count, -1);
		}
		else if (mSelectItemId > 0)
		{
			// Palette painting. When mSelectItemId is 0 the click only updates the info label.
			item.SetNodeId(mSelectItemId);
		}
	}

	/// <summary>
	/// Writes one table as tab-separated text. It copies the first four lines of the header
	/// template loaded from "Table/" + name, then appends one line per row from the save callback,
	/// with values joined by tabs. Rows appear in the order of the collection passed in.
	/// </summary>
	static void SaveCsvFile<T>(string name, string path, ICollection<T> alltable, Func<T, List<string>> save) where T : Table
	{
		var textHeader = AssetLoader.instance.LoadString("Table/" + name);
		StringBuilder fileContent = new StringBuilder();

		CsvParser csv = new CsvParser();
		csv.Load(textHeader, '\t');
		// Four header lines are copied verbatim, so the template must contain at least four lines.
		for (int i = 0; i < 4; i++)
		{
			fileContent.Append(csv.getLine() + "\n");
		}

		foreach (var c in alltable)
		{
			var values = save(c);

			for (int i = 0; i < values.Count; i++)
			{
				if (i != 0) fileContent.Append("\t");
				fileContent.Append(values[i]);

			}
			fileContent.Append("\n");

		}

		// The path is relative to the working directory. For example, name "MagicTower" with path
		// "PublicTables" writes "../public/tables/PublicTables/MagicTower.txt".
		IOUtils.WriteStringToFile("../public/tables/" + path + "/" + name + ".txt", fileContent.ToString());

	}

	public void OnBtnSave()
	{
		// SaveLevel runs first because it puts the floor's row and nodes into the tables that
		// SaveFile writes.
		SaveLevel();
		SaveFile();
	}

	/// <summary>
	/// Folds the current grid into the tables. The node map loses this floor's old nodes and gets
	/// back only those still referenced by a cell, plus new ones for cells with no id. The grid is
	/// then encoded into mTable.MapData, and mTable is registered if the floor is new.
	/// </summary>
	void SaveLevel()
	{
		// The next free id is computed before the map is changed, so removed ids of this floor
		// count toward the maximum and are not handed out again here.
		int itemIdGenerator = GetItemIdGenerator();

		// The code uses getIdMap as the node table's own store, so the removes and adds below
		// change Table_MagicTowerNode directly.
		var allNodeMap = Table_MagicTowerNode.getIdMap();
		// The floor's nodes are collected first, because removing entries from the dictionary
		// while enumerating it would throw.
		Dictionary<int, Table_MagicTowerNode> allLevelNodes = new Dictionary<int, Table_MagicTowerNode>();
		foreach (var item in Table_MagicTowerNode.getIdMap())
		{
			if (item.Value.LevelId == CurLevelId)
			{
				allLevelNodes.Add(item.Key, item.Value);
			}
		}

		// Every node of this floor is dropped. Only nodes still referenced by a cell are put back
		// below, so nodes painted over disappear from the table.
		foreach (var item in allLevelNodes)
		{
			allNodeMap.Remove(item.Key);
		}

		List<List<int>> nodes = new List<List<int>>();
		for (int y = 0; y < MagicTowerUtils.TowerHeight; y++)
		{
			var row = new List<int>();
            for (int x = 0; x < MagicTowerUtils.TowerWidth; x++)
            {
                // Same row-major index as GetCell.
                var item = mAllCells[y * MagicTowerUtils.TowerWidth + x];
				// An id of 0 or below marks a cell whose node is not in the table yet. For
				// example, if the largest existing key is 250, the first such cell gets 251 and
				// the next 252.
				if (item.Id <= 0)
				{
					item.Id = itemIdGenerator++;
					row.Add(item.Id);
					// The cell's own node object is stored, so later edits to item.node reach the
					// table row.
					allNodeMap.Add(item.Id, item.node);
				}
				else
				{
					row.Add(item.Id);
					Table_MagicTowerNode node = null;
					// Ids not belonging to this floor are written into MapData but not re-added
					// here; they were never removed, so adding them would throw on the duplicate
					// key.
					if (allLevelNodes.TryGetValue(item.Id, out node))
					{
						allNodeMap.Add(item.Id, node);
					}

				}
			}

			nodes.Add(row);
		}



		// Produces the same format that Refresh parses: commas inside a row, ';' between rows, and
		// no trailing separator. A 2 by 2 grid gives "251,252;253,254".
		string mapDatas = "";
		for (int i = 0; i < nodes.Count; i++)
		{
			for (int j = 0; j < nodes[i].Count; j++)
			{
				if (j != 0) mapDatas += ",";
				mapDatas += nodes[i][j].ToString();
			}

			if (i != nodes.Count - 1) mapDatas += ";";
		}


		// A floor seen for the first time is added once, so the check keeps Add from throwing on a
		// duplicate key.
		if (Table_MagicTower.getById(CurLevelId) == null)
		{
			Table_MagicTower.getIdMap().Add(CurLevelId, mTable);
		}
		mTable.MapData = mapDatas;

	}

	/// <summary>
	/// Writes the five tables this window can change. The node table is copied and sorted by Id, so
	/// its file lists rows in ascending id order; the other tables are written in dictionary
	/// enumeration order.
	/// </summary>
	void SaveFile()
	{
		SaveCsvFile<Table_MagicTower>("MagicTower", "PublicTables", Table_MagicTower.getIdMap().Values, (table) =>
		{
			return table.Save();
		});

		var values = new List<Table_MagicTowerNode>(Table_MagicTowerNode.getIdMap().Values);
		values.Sort((l, r) => { return l.Id.CompareTo(r.Id); });
		SaveCsvFile<Table_MagicTowerNode>("MagicTowerNode", "PublicTables", values, (table) =>
		{
			return table.Save();
		});

		SaveCsvFile<Table_Exchange>("Exchange", "PublicTables", Table_Exchange.getIdMap().Values, (table) =>
		{
			return table.Save();
		});

		SaveCsvFile<Table_MagicTowerShop>("MagicTowerShop", "ClientTables", Table_MagicTowerShop.getIdMap().Values, (table) =>
		 {
			 return table.Save();
		 });

		SaveCsvFile<Table_MagicTowerCopy>("MagicTowerCopy", "PublicTables", Table_MagicTowerCopy.getIdMap().Values, (table) =>
		{
			return table.Save();
		});
	}

	/// <summary>
	/// Returns the next free node id: the largest key plus 1, but never below 101. Keys {1, 2, 3,
	/// 4} give 101, while keys up to 340 give 341.
	/// </summary>
	int GetItemIdGenerator()
	{
		int maxId = 0;
		foreach (var e in Table_MagicTowerNode.getIdMap())
		{
			if (maxId < e.Key)
			{
				maxId = e.Key;
			}
		}

		if (maxId < 100)
		{
			return 101;
		}
		return maxId + 1;

	}

	/// <summary>
	/// Local position of the cell at (x, y). Coordinates outside the grid throw from the list
	/// indexer.
	/// </summary>
	Vector3 GetCellPos(int x, int y)
	{
		return mAllCells[y * MagicTowerUtils.TowerWidth + x].transform.localPosition;
	}

	/// <summary>
	/// Cell at (x, y) by row-major index. No bounds check is done here, so callers test the edges
	/// first.
	/// </summary>
	MagicTowerEditorItem GetCell(int x, int y)
	{
		return mAllCells[y * MagicTowerUtils.TowerWidth + x];
	}

	/// <summary>
	/// Clears both selection sources, so that later clicks only place pending entries or update the
	/// label.
	/// </summary>
	public void OnBtnClearSelect()
	{
		if (SelectItemToggle != null)
		{
			SelectItemToggle.Set(false);
		}
		ItemIdInput.value = "";
		mSelectItemId = 0;
	}

	/// <summary>
	/// Arms the flag; the next cell click places the up entry.
	/// </summary>
	public void OnBtnSetUpEntryPos()
	{
		mIsSetUpPos = true;
	}

	public void OnBtnSetDownEntryPos()
	{
		mIsSetDownPos = true;
	}

	/// <summary>
	/// True when any orthogonal neighbour inside the grid holds a monster. Edge cells check only
	/// the neighbours that exist, so (0, 0) tests just right and below.
	/// </summary>
	bool IsNeiboughMonster(MagicTowerEditorItem node)
	{
		if (node.x > 0)
		{
			if (GetCell(node.x - 1, node.y).node.Type == MagicTowerNodeType.Monster)
			{
				return true;
			}
		}

		if ((node.x + 1) < MagicTowerUtils.TowerWidth)
		{
			if (GetCell(node.x + 1, node.y).node.Type == MagicTowerNodeType.Monster)
			{
				return true;
			}
		}

		if (node.y > 0)
		{
			if (GetCell(node.x, node.y - 1).node.Type == MagicTowerNodeType.Monster)
			{
				return true;
			}
		}

		if ((node.y + 1) < MagicTowerUtils.TowerHeight)
		{
			if (GetCell(node.x, node.y + 1).node.Type == MagicTowerNodeType.Monster)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Copy entries, shops and exchanges count as buildings for the spacing checks.
	/// </summary>
	bool IsBuilding(int type)
	{
		return type == MagicTowerNodeType.Copy || type == MagicTowerNodeType.Shop || type == MagicTowerNodeType.Exchange;
	}

	/// <summary>
	/// Same four-neighbour scan as IsNeiboughMonster, testing for buildings instead.
	/// </summary>
	bool IsNeiboughBuilding(MagicTowerEditorItem node)
	{
		if (node.x > 0)
		{
			if (IsBuilding(GetCell(node.x - 1, node.y).node.Type))
			{
				return true;
			}
		}

		if ((node.x + 1) < MagicTowerUtils.TowerWidth)
		{
			if (IsBuilding(GetCell(node.x + 1, node.y).node.Type))
			{
				return true;
			}
		}

		if (node.y > 0)
		{
			if (IsBuilding(GetCell(node.x, node.y - 1).node.Type))
			{
				return true;
			}
		}

		if ((node.y + 1) < MagicTowerUtils.TowerHeight)
		{
			if (IsBuilding(GetCell(node.x, node.y + 1).node.Type))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Generates content on the grid that Refresh loaded; nothing is saved until OnBtnSave.
	/// </summary>
	public void OnBtnGenerate()
	{
		if (mCurType == 0)
		{
			GenerateLevel();
		}
		else
		{
			GenerateCopy();
		}
	}

    /// <summary>
    /// Levels above this get larger pools: 7 loot slots instead of 4, 20 weapon-like offsets
    /// instead of 12, and extra item kinds in the drop lists.
    /// </summary>
    static int HighLevelThreshold = 20;

    /// <summary>
    /// Regenerates every floor from scratch. It removes all floor rows and every node with an id
    /// above 4, keeping ids 1 to 4, then runs the generation as a coroutine.
    /// </summary>
    public void OnBtnGenerateAll()
    {
        Table_MagicTower.getIdMap().Clear();

        // The kept nodes are copied aside first, because the map is cleared and refilled and
        // cannot be changed while it is being enumerated.
        var db = new Dictionary<int, Table_MagicTowerNode>();
        foreach(var pair in Table_MagicTowerNode.getIdMap())
        {
            if(pair.Key <= 4)
            {
                db.Add(pair.Key, pair.Value);
            }
        }
        Table_MagicTowerNode.getIdMap().Clear();
        foreach (var pair in db)
        {
            Table_MagicTowerNode.getIdMap().Add(pair.Key, pair.Value);
        }
        StartCoroutine(GenerateAll());
    }

    /// <summary>
    /// For each level i it builds normal floor i, then copy floor 1000 + i, saving each into the
    /// tables. It yields one frame per level, then builds the copy configurations and writes all
    /// files once.
    /// </summary>
    IEnumerator GenerateAll()
    {
        for (int i = 1; i <= MagicTowerUtils.MaxLevel; ++i)
        {
            CurLevelId = i;
            mCurType = 0;
            // Table_MagicTower was cleared, so Refresh finds no row and builds a new maze with new
            // rows for each floor.
            Refresh();
            GenerateLevel();
            SaveLevel();

            // The copy floor id matches GenerateCopyId(i), so a floor's copy entry points to the
            // floor generated here.
            CurLevelId = 1000 + i;
            mCurType = 1;
            Refresh();
            GenerateCopy();
            SaveLevel();
            Debug.Log("generate level:" + i);
            yield return null;
        }

        GenerateAllCopyConfig();
        SaveFile();
    }

    /// <summary>
    /// Fills a normal floor. It resets cells, places the entries, then walks an ordered road route
    /// with the cursor curNodeIndex. For each of five monster tiers it places up to five groups of
    /// monsters and items, and the exchange, shop and copy entry at chosen group positions. The
    /// local lambdas share the cursor, the last placed item and rand, so their call order decides
    /// what lands where.
    /// </summary>
    void GenerateLevel()
    {
        // Previous content is wiped, but walls stay, so the maze shape is kept.
        foreach (var cell in mAllCells)
        {
            if (cell.node.Type != (int)MagicTowerNodeTypeDef.Block)
            {
                cell.SetNodeId(MagicTowerNodeStandId.Road);
            }
        }

        GenerateEntry();
        var lootItemIdGenerator = new List<int>();
        int lootItemCount;
        // Number of loot slots: 2 at levels up to 5, 4 up to HighLevelThreshold, 7 above. The
        // slots are shuffled once and then handed out in turn.
        if(mTable.Level <= 5)
        {
            lootItemCount = 2;
        }else if(mTable.Level <= HighLevelThreshold)
        {
            lootItemCount = 4;
        }
        else
        {
            lootItemCount = 7;
        }
        for (int i = 0; i < lootItemCount; i ++)
        {
            lootItemIdGenerator.Add(i);
        }
        Expand.RandomSort(lootItemIdGenerator);
        int lootItemIndex = 0;

        var rand = new System.Random();
        // Three tier numbers, each in 0..2 and sorted, deciding in which tier the exchange, shop
        // and copy entry appear on levels above 3.
        List<int> monsterSpecailItemIndices = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            monsterSpecailItemIndices.Add(rand.Next(3));
        }
        monsterSpecailItemIndices.Sort();
        // Group numbers for the same three buildings, matched against the group loop index j. When
        // the third value is 3 it is moved to the front.
        var monsterSpecailItemIndicesCount = RandomUtils.RandomNumbers(4, 3, rand);
        if(monsterSpecailItemIndicesCount[2] == 3)
        {
            monsterSpecailItemIndicesCount.RemoveAt(2);
            monsterSpecailItemIndicesCount.Insert(0, 3);
        }

        // The walk treats allRoads as an ordered route starting from the down entry argument.
        // Consecutive cells that are orthogonal neighbours form a straight run.
        var allRoads = MagicTowerEditorUtils.GenerateAllRoads(mAllCells, mTable.DownEntryPosX, mTable.DownEntryPosY, mTable.UpEntryPosX, mTable.UpEntryPosY);
        // The first two route cells are skipped and stay plain road.
        int curNodeIndex = 2;
        MagicTowerEditorItem item = null;

        // Counts how many following steps from the cursor go to an orthogonal neighbour, stopping
        // at the first jump. (3,4) to (3,5) counts; (3,4) to (5,4) ends the run.
        Func<int> straightCount = () =>
        {
            int count = 0;
            for (int j = curNodeIndex; j < allRoads.Count - 1; j++)
            {
                if ((allRoads[j].x == allRoads[j + 1].x || allRoads[j].y == allRoads[j + 1].y) &&
                    Math.Abs(allRoads[j].x + allRoads[j].y - allRoads[j + 1].x - allRoads[j + 1].y) == 1)
                {
                    ++count;
                }
                else
                {
                    break;
                }
            }
            return count;
        };

        // Consumes one route cell as road and labels it with its 1-based position, so the cell at
        // index 2 shows "3".
        System.Action skip = () =>
        {
            if (curNodeIndex < allRoads.Count)
            {
                item = allRoads[curNodeIndex];
                ++curNodeIndex;
                item.SetNodeId(MagicTowerNodeStandId.Road);
                item.IndexLabel.text = curNodeIndex.ToString();
            }
        };

        //生成怪物
        int[] monsterTypeIds = { 1, 2, 4, 7, 10 };

        for (int i = 0; i < monsterTypeIds.Length; i++)
        {
            var monsterId = monsterTypeIds[i] + mTable.Level - 1;
            var monsterLevel = Math.Min(MagicTowerUtils.MaxLevel, monsterId);

            // Places count monster placements. Each first advances past route cells next to a
            // monster, then past cells next to a building; the second loop does not recheck
            // monsters. From tier 2 on, a single placement may become a run of 2, 3 or 4 adjacent
            // monsters when the tier's level exceeds 4, 7 or 8 and the following cells are free.
            System.Action<int> skipMonsterNode = (int count) =>
            {
                for (int j = 0; j < count; ++j)
                {
                    var skipCounts = new List<int>();
                    skipCounts.Add(1);

                    while (curNodeIndex < allRoads.Count && IsNeiboughMonster(allRoads[curNodeIndex]))
                    {
                        skip();
                    }

                    while (curNodeIndex < allRoads.Count && IsNeiboughBuilding(allRoads[curNodeIndex]))
                    {
                        skip();
                    }

                    // Longer runs are offered only when count is 1. The lookahead checks both the
                    // index bounds and the neighbours of each extra cell, so the run loop below
                    // never leaves the route.
                    if (i > 1 && count == 1)
                    {
                        if (monsterLevel > 4 && (curNodeIndex + 1) < allRoads.Count && !IsNeiboughMonster(allRoads[curNodeIndex + 1]) && !IsNeiboughBuilding(allRoads[curNodeIndex + 1]))
                        {
                            skipCounts.Add(2);
                        }

                        if (monsterLevel > 7)
                        {
                            bool isValidSkip3 = true;
                            for (int k = 1; k < 3; k++)
                            {
                                if ((curNodeIndex + k) >= allRoads.Count ||
                                    IsNeiboughMonster(allRoads[curNodeIndex + k]) || IsNeiboughBuilding(allRoads[curNodeIndex + k]))
                                {
                                    isValidSkip3 = false;
                                    break;
                                }
                            }
                            if (isValidSkip3)
                            {
                                skipCounts.Add(3);
                            }
                        }
                        if (monsterLevel > 8)
                        {
                            bool isValidSkip4 = true;
                            for (int k = 1; k < 4; k++)
                            {
                                if ((curNodeIndex + k) >= allRoads.Count ||
                                    IsNeiboughMonster(allRoads[curNodeIndex + k]) || IsNeiboughBuilding(allRoads[curNodeIndex + k]))
                                {
                                    isValidSkip4 = false;
                                    break;
                                }
                            }
                            if (isValidSkip4)
                            {
                                skipCounts.Add(4);
                            }
                        }
                    }

                    if (curNodeIndex < allRoads.Count)
                    {
                        // Picks uniformly among the offered lengths; with [1, 2, 3], each has a
                        // one-in-three chance.
                        int realSkipCount = skipCounts[rand.Next(0, skipCounts.Count)];

                        for (int index = 0; index < realSkipCount; ++index)
                        {
                            int realMonsterId = monsterId;
                            var realMonsterLevel = monsterLevel;

                            // Longer runs get weaker monsters: a run of 4 uses the level minus 8,
                            // 3 minus 7 and 2 minus 4.
                            if (realSkipCount == 4)
                            {
                                realMonsterLevel = monsterLevel - 8;
                            }
                            else if (realSkipCount == 3)
                            {
                                realMonsterLevel = monsterLevel - 7;
                            }
                            else if (realSkipCount == 2)
                            {
                                realMonsterLevel = monsterLevel - 4;
                            }
                            else
                            {
                                // A single monster may use a variant id. At monsterLevel 9 the
                                // bound is min(2, (9 - 1) / 4 + 1 = 3) = 2, so offset is 0 or 1;
                                // offset 1 gives id + 2000 and level 9 - 4 = 5. At levels 1 to 4
                                // the bound is 1, so the offset is always 0.
                                var offsetLevel = rand.Next(0, Math.Min(2, (monsterLevel - 1) / 4 + 1));
                                realMonsterId = monsterId + 2000 * offsetLevel;
                                realMonsterLevel = monsterLevel - offsetLevel * 4;
                            }

                            item = allRoads[curNodeIndex];
                            ++curNodeIndex;
                            item.SetItem(realMonsterId, MagicTowerNodeType.Monster, 1, realMonsterLevel);
                            item.IndexLabel.text = curNodeIndex.ToString();

                        }
                    }
                }
            };

            // Places one item after skipping cells next to buildings. Unlike monsters, items may
            // sit next to monsters.
            System.Action<int> genItemImp = (int itemid) =>
            {
                while (curNodeIndex < allRoads.Count && IsNeiboughBuilding(allRoads[curNodeIndex]))
                {
                    skip();
                }

                if (curNodeIndex < allRoads.Count)
                {
                    item = allRoads[curNodeIndex];
                    ++curNodeIndex;
                    item.SetItem(itemid, MagicTowerNodeType.Item, 1, -1);
                    item.IndexLabel.text = curNodeIndex.ToString();

                }
            };

            // Drop pool for this tier. Each id adds (monsterLevel - 1) / 10, so levels 1 to 10 add
            // 0 and levels 11 to 20 add 1.
            var genItemIds = new List<int>();
            genItemIds.Add(102000010 + (monsterLevel - 1) / 10);
            genItemIds.Add(102000290 + (monsterLevel - 1) / 10);
            if (mTable.Level > HighLevelThreshold)
            {
                if (rand.Next(2) == 0)
                    genItemIds.Add(102000030 + (monsterLevel - 1) / 10);
                else
                    genItemIds.Add(102000310 + (monsterLevel - 1) / 10);
            }
            
            // The first tier of levels up to 5 gets a second copy of the first pool entry instead
            // of the random pick.
            if (mTable.Level <= 5 && i == 0)
            {
                genItemIds.Add(102000010 + (monsterLevel - 1) / 10);
            }
            else if (rand.Next(2) == 0)
            {
                genItemIds.Add(102000020 + (monsterLevel - 1) / 10);
            }
            else
            {
                genItemIds.Add(102000300 + (monsterLevel - 1) / 10);
            }
                

            genItemIds.Add(102000110 + (monsterLevel - 1) / 10);
            // Base plus loot slot times 10 plus the level offset. With 4 slots, slot 2 at
            // monsterLevel 12 gives 102000220 + 20 + 1.
            genItemIds.Add(102000220 + lootItemIdGenerator[rand.Next(0, lootItemIdGenerator.Count)] * 10 + (monsterLevel - 1) / 10);
            genItemIds.Add(102000120 + (monsterLevel - 1) / 10);
            genItemIds.Add(102000130 + (monsterLevel - 1) / 10);
            // Tiers 3 and 4 each add one loot id from the shuffled slots. lootItemIndex is shared
            // across tiers and wraps at lootItemCount, so with 2 slots tier 3 takes slot order 0
            // and tier 4 order 1.
            if (i > 2)
            {
                genItemIds.Add(102000040 + lootItemIdGenerator[lootItemIndex++] * 10 + (monsterLevel - 1) / 10);
                if (lootItemIndex >= lootItemCount)
                {
                    lootItemIndex = 0;
                }
            }
            if (i > 3)
            {
                genItemIds.Add(102000040 + lootItemIdGenerator[lootItemIndex++] * 10 + (monsterLevel - 1) / 10);
                if (lootItemIndex >= lootItemCount)
                {
                    lootItemIndex = 0;
                }
            }

            // The same base is added a second time, so it appears twice in the pool and is drawn
            // twice per cycle.
            genItemIds.Add(102000130 + (monsterLevel - 1) / 10);
            Expand.RandomSort(genItemIds);
            int itemIndex = 0;

            // Draws the next pool entry. Once all have been used, the pool is reshuffled and
            // restarts, so each cycle uses every entry once.
            System.Action genItem = () =>
            {
                genItemImp(genItemIds[itemIndex++]);
                if (itemIndex >= genItemIds.Count)
                {
                    Expand.RandomSort(genItemIds);
                    itemIndex = 0;
                }
            };

            // If the cursor is on the up entry, that cell is consumed as road first. After placing
            // the exchange, one more cell is consumed as road, so the building is followed by a
            // plain road cell.
            System.Action genExchange = () =>
            {
                if (curNodeIndex < allRoads.Count && allRoads[curNodeIndex].x == mTable.UpEntryPosX && allRoads[curNodeIndex].y == mTable.UpEntryPosY)
                {
                    skip();
                }
                if (curNodeIndex >= allRoads.Count)
                {
                    return;
                }
                // Exchange rows are keyed by level, so all exchanges on a floor share one row,
                // which is regenerated on each call.
                int exchangeId = GenerateExchange(mTable.Level);
                item = allRoads[curNodeIndex];
                ++curNodeIndex;
                item.node.Icon = "lottery";
                item.SetItem(exchangeId, MagicTowerNodeType.Exchange, 1, -1);
                item.IndexLabel.text = curNodeIndex.ToString();
                skip();
            };

            System.Action genShop = () =>
            {
                if (curNodeIndex < allRoads.Count && allRoads[curNodeIndex].x == mTable.UpEntryPosX && allRoads[curNodeIndex].y == mTable.UpEntryPosY)
                {
                    skip();
                }
                if (curNodeIndex >= allRoads.Count)
                {
                    return;
                }
                int shopId = GenerateShop(mTable.Level);
                item = allRoads[curNodeIndex];
                ++curNodeIndex;
                item.node.Icon = "shop";
                item.SetItem(shopId, MagicTowerNodeType.Shop, 1, -1);
                item.IndexLabel.text = curNodeIndex.ToString();
                skip();
            };

            System.Action genCopyEntry = () =>
            {
                if (curNodeIndex < allRoads.Count && allRoads[curNodeIndex].x == mTable.UpEntryPosX && allRoads[curNodeIndex].y == mTable.UpEntryPosY)
                {
                    skip();
                }
                if (curNodeIndex >= allRoads.Count)
                {
                    return;
                }
                // Points to copy floor 1000 + level, the id GenerateAll uses for that level's copy
                // floor.
                int copyId = GenerateCopyId(mTable.Level);
                item = allRoads[curNodeIndex];
                ++curNodeIndex;
                item.node.Icon = "copyentry";
                item.SetItem(copyId, MagicTowerNodeType.Copy, 1, -1);
                item.IndexLabel.text = curNodeIndex.ToString();
                skip();
            };

            // Up to five groups per tier, ending early when the route runs out.
            for (int j = 0; curNodeIndex < allRoads.Count && j < 5; j++)
            {
                // Runs shorter than 4 cells get one monster and one item at a time until a run of
                // at least 4 starts at the cursor.
                int skipTmp = straightCount() + 1;
                while (skipTmp < 4)
                {
                    if (curNodeIndex >= allRoads.Count)
                    {
                        break;
                    }
                    skipMonsterNode(1);
                    genItem();
                    skipTmp = straightCount() + 1;
                }

                if (curNodeIndex >= allRoads.Count)
                {
                    break;
                }

                // Leading count by run length: under 6 gives 1, 6 or 7 gives 1 to 2, 8 or 9 gives
                // 1 to 3, and 10 or more gives 2 to 4.
                int monSkipBeg = 1;
                if (skipTmp < 6)
                {
                    monSkipBeg = 1;
                }
                else if (skipTmp < 8)
                {
                    monSkipBeg = rand.Next(1, 3);
                }
                else if (skipTmp < 10)
                {
                    monSkipBeg = rand.Next(1, 4);
                }
                else
                {
                    monSkipBeg = rand.Next(2, 5);
                }

                // monSkipEnd adds 1 to 3 more, then is cut so that beg + end fits the run. With
                // skipTmp 4, beg 1 and end 4, the sum 5 exceeds 4, so end becomes 3.
                int monSkipEnd = monSkipBeg + rand.Next(1, 4);

                if (mTable.Level <= 5 && i < 3) monSkipEnd = monSkipBeg + rand.Next(1, 3);

                if (monSkipEnd + monSkipBeg > skipTmp)
                {
                    monSkipEnd = skipTmp - monSkipBeg;
                }

                // Runs max(end, beg) steps, placing a monster on each of the first end steps.
                // Tiers from 2 on add an item every step. Lower tiers add items only on the last
                // beg steps and road otherwise: with end 3 and beg 1, steps 0 and 1 give monster
                // and road, and step 2 gives monster and item.
                for (int k = 0; k < monSkipEnd || k < monSkipBeg; ++k)
                {
                    if (k < monSkipEnd)
                    {
                        skipMonsterNode(1);
                    }
                    if (i > 1)
                    {
                        genItem();
                    }
                    else
                    {
                        if (k >= (monSkipEnd - monSkipBeg))
                        {
                            genItem();
                        }
                        else if (k < monSkipEnd)
                        {
                            skip();
                        }
                    }
                }
                // skipMonsterNode captures this variable, so the next group of the tier uses the
                // next id; monsterLevel is unchanged.
                monsterId += 1;

                // Levels up to 3 use fixed positions: the exchange after tier 0 group 1, the shop
                // after tier 0 group 4, and the copy entry after tier 1 group 0. Higher levels use
                // the drawn tier and group. A building whose group is never reached is not placed.
                if (mTable.Level <= 3)
                {
                    if (i == 0 && j == 1)
                    {
                        genExchange();
                    }
                }
                else if (i == monsterSpecailItemIndices[0] && j == monsterSpecailItemIndicesCount[0])
                {
                    genExchange();
                }

                if (mTable.Level <= 3)
                {
                    if (i == 0 && j == 4)
                    {
                        genShop();
                    }
                }
                else if (i == monsterSpecailItemIndices[1] && j == monsterSpecailItemIndicesCount[1])
                {
                    genShop();
                }

                if (mTable.Level <= 3)
                {
                    if (i == 1 && j == 0)
                    {
                        genCopyEntry();
                    }
                }
                else if (i == monsterSpecailItemIndices[2] && j == monsterSpecailItemIndicesCount[2])
                {
                    genCopyEntry();
                }
            }
        }

    }

    /// <summary>
    /// Chooses the two doors on the grid border and moves each entry one cell inward. The doors
    /// must have a road neighbour and be at least 10 apart in Manhattan distance. Whole draws
    /// repeat until the route between the entries has an allowed length; then the door nodes, icons
    /// and mTable positions are written.
    /// </summary>
    void GenerateEntry()
    {
        var rand = new System.Random();
        // True when an orthogonal neighbour's type is Road. The callers reset non-block cells to
        // the road node just before calling this.
        Func<MagicTowerEditorItem, bool> isValidEntry = (node) => 
        {
            if (node.x > 0)
            {
                if (GetCell(node.x - 1, node.y).node.Type == (int)MagicTowerNodeTypeDef.Road)
                {
                    return true;
                }
            }

            if ((node.x + 1) < MagicTowerUtils.TowerWidth)
            {
                if (GetCell(node.x + 1, node.y).node.Type == (int)MagicTowerNodeTypeDef.Road)
                {
                    return true;
                }
            }

            if (node.y > 0)
            {
                if (GetCell(node.x, node.y - 1).node.Type == (int)MagicTowerNodeTypeDef.Road)
                {
                    return true;
                }
            }

            if ((node.y + 1) < MagicTowerUtils.TowerHeight)
            {
                if (GetCell(node.x, node.y + 1).node.Type == (int)MagicTowerNodeTypeDef.Road)
                {
                    return true;
                }
            }
            return false;
        };

        int upLevelX = 0;
        int upLevelY = 0;
        int downLevelY = 0;
        int downLevelX = 0;

        // Entry coordinates start equal to the door coordinates and are moved inward in
        // generateEntries.
        int upEntryX = upLevelX;
        int upEntryY = upLevelY;
        int downEntryX = downLevelX;
        int downEntryY = downLevelY;

        // Draws a border cell other than a corner: the left or right column with y in 1..H-2, or
        // the top or bottom row with x in 1..W-2. Random.Next's upper bound is exclusive.
        Action generateUpLevel = () =>
        {
            if (rand.Next(2) == 0)
            {
                if(rand.Next(2) == 0)
                {
                    upLevelX = 0;
                }
                else
                {
                    upLevelX = MagicTowerUtils.TowerWidth - 1;
                }
                upLevelY = rand.Next(1, MagicTowerUtils.TowerHeight - 1);
            }
            else
            {
                if (rand.Next(2) == 0)
                {
                    upLevelY = 0;
                }
                else
                {
                    upLevelY = MagicTowerUtils.TowerHeight - 1;
                }
                upLevelX = rand.Next(1, MagicTowerUtils.TowerWidth - 1);
            }

        };

        Action generateDownLevel = () =>
        {
            if (rand.Next(2) == 0)
            {
                if(rand.Next(2) == 0)
                {
                    downLevelX = 0;
                }
                else
                {
                    downLevelX = MagicTowerUtils.TowerWidth - 1;
                }
                downLevelY = rand.Next(1, MagicTowerUtils.TowerHeight - 1);
            }
            else
            {
                if (rand.Next(2) == 0)
                {
                    downLevelY = 0;
                }
                else
                {
                    downLevelY = MagicTowerUtils.TowerHeight - 1;
                }
                downLevelX = rand.Next(1, MagicTowerUtils.TowerWidth - 1);
            }
        };

        Action generateEntries = () =>
        {
            generateUpLevel();
            // There is no attempt limit; drawing repeats until a door with a road neighbour is
            // found.
            while (!isValidEntry(GetCell(upLevelX, upLevelY)))
            {
                generateUpLevel();
            }

            generateDownLevel();
            // The down door must also be at least 10 away; doors at (0,5) and (28,7) are 28 + 2 =
            // 30 apart.
            while (Math.Abs(upLevelX-downLevelX)+Math.Abs(upLevelY-downLevelY) < 10 || !isValidEntry(GetCell(downLevelX, downLevelY)))
            {
                generateDownLevel();
            }

            upEntryX = upLevelX;
            upEntryY = upLevelY;

            downEntryX = downLevelX;
            downEntryY = downLevelY;

            // Moves the entry one step inward from the border it lies on. A door at (28,7) gets
            // its entry at (27,7); corners are never drawn, so only one coordinate changes.
            if (upLevelX == 0)
            {
                upEntryX = 1;
            }
            else if (upLevelX == (MagicTowerUtils.TowerWidth - 1))
            {
                upEntryX = MagicTowerUtils.TowerWidth - 2;
            }

            if (upLevelY == 0)
            {
                upEntryY = 1;
            }
            else if (upLevelY == (MagicTowerUtils.TowerHeight - 1))
            {
                upEntryY = MagicTowerUtils.TowerHeight - 2;
            }

            if (downLevelX == 0)
            {
                downEntryX = 1;
            }
            else if (downLevelX == (MagicTowerUtils.TowerWidth - 1))
            {
                downEntryX = MagicTowerUtils.TowerWidth - 2;
            }

            if (downLevelY == 0)
            {
                downEntryY = 1;
            }
            else if (downLevelY == (MagicTowerUtils.TowerHeight - 1))
            {
                downEntryY = MagicTowerUtils.TowerHeight - 2;
            }
        };

        generateEntries();
        // The route is measured between the inward entries, not the doors.
        var road = MagicTowerEditorUtils.FindingPath(mAllCells, upEntryX, upEntryY, downEntryX, downEntryY);

        // Maximum route length by level: below 5 it is 60, below 10 it is 100, below 20 it is 150,
        // below 30 it is 200, otherwise 500. Copy floors need 40 to 500 cells.
        int minLength = 30;
        int maxLength = 500;

        if(mTable.Level < 5)
        {
            maxLength = 60;
        }
        else if (mTable.Level < 10)
        {
            maxLength = 100;
        }
        else if (mTable.Level < 20)
        {
            maxLength = 150;
        }
        else if (mTable.Level < 30)
        {
            maxLength = 200;
        }

        if (mTable.Type == 1)
        {
            minLength = 40;
            maxLength = 500;
        }
        // Whole draws repeat until the route length fits; a short maze at a high minimum can keep
        // this looping for a long time.
        while (road.Count < minLength || road.Count > maxLength)
        {
            generateEntries();
            road = MagicTowerEditorUtils.FindingPath(mAllCells, upEntryX, upEntryY, downEntryX, downEntryY);
        }

        // Door nodes are written only after the final draw, so rejected draws leave no marks on
        // the grid.
        GetCell(upLevelX, upLevelY).SetNodeId(MagicTowerNodeStandId.UpLevel);
        GetCell(downLevelX, downLevelY).SetNodeId(MagicTowerNodeStandId.DownLevel);

        {
            var node = GetCell(upEntryX, upEntryY);
            UpEntryIcon.SetActive(true);
            UpEntryIcon.transform.localPosition = node.transform.localPosition;
            mTable.UpEntryPosX = node.x;
            mTable.UpEntryPosY = node.y;
        }

        {
            var node = GetCell(downEntryX, downEntryY);
            DownEntryIcon.SetActive(true);
            DownEntryIcon.transform.localPosition = node.transform.localPosition;
            mTable.DownEntryPosX = node.x;
            mTable.DownEntryPosY = node.y;
        }

        RefreshNavDots();

    }

    /// <summary>
    /// Builds or refreshes the exchange row for a level, keyed by the level itself. The cost is set
    /// only when the row is created, but the GainItem slots are rewritten on every call. Each entry
    /// is three numbers separated by '/'.
    /// </summary>
    int GenerateExchange(int level)
    {
        var exchangeId = level;
        var table = Table_Exchange.getById(exchangeId);
        if(table == null)
        {
            table = new Table_Exchange();
            table.Id = exchangeId;
            table.Type = 1;
            table.Category = 1;
            table.CostItemId[0] = 102000130 + (level - 1) / 10;
            table.CostItemCount[0] = 1;

            Table_Exchange.getIdMap().Add(exchangeId, table);
        }

        var rand = new System.Random();

        // Reward entries go into slots in the random order given by slotOrder, so the reward kinds
        // do not keep fixed positions.
        var slotOrder = RandomUtils.RandomNumbers(12, 12, rand);
        int index = 0;

        List<int> items;
        if (level > HighLevelThreshold)
        {
            // Two offsets drawn from 0..19 above HighLevelThreshold or 0..11 otherwise; each
            // becomes one entry.
            items = RandomUtils.RandomNumbers(20, 2, rand);
        }
        else
        {
            items = RandomUtils.RandomNumbers(12, 2, rand);
        }
        foreach (var id in items)
        {
            int offset;

            // offset selects both the id suffix and the count. Offset 3 with id 5 gives 207000000
            // + 50 + 3 + 1 with count itemCounts[3] = 8.
            if (mTable.Level <= 3)
            {
                offset = rand.Next(0, 2);
            }
            else
            {
                offset = rand.Next(0, 6);
            }

            int[] itemCounts = { 64, 32, 16, 8, 4, 2 };
            // Level 0 forces offset 0 with count 160.
            if (level == 0)
            {
                itemCounts[0] = 160;
                offset = 0;
            }

            table.GainItem[slotOrder[index++]] = (207000000 + id * 10 + offset + 1) + "/0/" + itemCounts[offset];
        }

        {
            // Eight slots are fixed: two above, one here, two slot entries, one either-or entry
            // and two level-scaled entries. Up to four optional entries follow, and the rest of
            // the twelve are filled from the candidate list.
            List<int> petItemIndex;
            if (mTable.Level <= 5)
            {
                petItemIndex = RandomUtils.RandomNumbers(2, 1, rand);
            }
            else if (mTable.Level <= HighLevelThreshold)
            {
                petItemIndex = RandomUtils.RandomNumbers(4, 1, rand);
            }
            else
            {
                petItemIndex = RandomUtils.RandomNumbers(7, 1, rand);
            }
            foreach (var id in petItemIndex)
            {
                int[] itemCounts = { 60, 55, 50, 45, 40, 35, 30 };
                // The count comes from the drawn index, so index 0 gets 60 and index 6 gets 30.
                table.GainItem[slotOrder[index++]] = (102000040 + id * 10 + (level - 1) / 10) + "/1/" + itemCounts[id];
            }

            List<int> slotItemIndex;
            if (mTable.Level <= 5)
            {
                slotItemIndex = RandomUtils.RandomNumbers(2, 2, rand);
            }
            else if (mTable.Level <= HighLevelThreshold)
            {
                slotItemIndex = RandomUtils.RandomNumbers(4, 2, rand);
            }
            else
            {
                slotItemIndex = RandomUtils.RandomNumbers(7, 2, rand);
            }

            foreach (var id in slotItemIndex)
            {
                int[] itemCounts = { 60, 55, 50, 45, 40, 35, 30 };
                table.GainItem[slotOrder[index++]] = (102000220 + id * 10 + (level - 1) / 10) + "/1/" + itemCounts[id];
            }

            {
                if (rand.Next(2) == 0)
                {
                    if (mTable.Level <= 5)
                    {
                        table.GainItem[slotOrder[index++]] = (102000010 + (level - 1) / 10) + "/1/200";
                    }
                    else
                    {
                        table.GainItem[slotOrder[index++]] = (102000010 + (level - 1) / 10) + "/1/100";
                    }
                }
                else
                {
                    if (mTable.Level <= 5)
                    {
                        table.GainItem[slotOrder[index++]] = (102000290 + (level - 1) / 10) + "/2/200";
                    }
                    else
                    {
                        table.GainItem[slotOrder[index++]] = (102000290 + (level - 1) / 10) + "/2/100";
                    }

                }
            }

            // The middle number is twice the level; level 6 gives "102000001/12/100".
            table.GainItem[slotOrder[index++]] = "102000001/" + (level * 2) + "/100";
            table.GainItem[slotOrder[index++]] = "102000002/" + (level * 2) + "/100";

            {
                List<int> petItemIds = new List<int>();
                List<int> petItemCounts = new List<int>();
                List<int> petItemRatios = new List<int>();

                if (rand.Next(2) == 0)
                {
                    petItemIds.Add(102000020 + (level - 1) / 10);
                    petItemCounts.Add(1);
                    petItemRatios.Add(100);
                }
                else
                {
                    petItemIds.Add(102000300 + (level - 1) / 10);
                    petItemCounts.Add(2);
                    petItemRatios.Add(100);
                }

                if (level > HighLevelThreshold)
                {
                    if (rand.Next(2) == 0)
                    {
                        petItemIds.Add(102000030 + (level - 1) / 10);
                        petItemCounts.Add(1);
                        petItemRatios.Add(100);
                    }
                    else
                    {
                        petItemIds.Add(102000310 + (level - 1) / 10);
                        petItemCounts.Add(2);
                        petItemRatios.Add(100);
                    }
                }

                petItemIds.Add(102000110 + (level - 1) / 10);
                petItemCounts.Add(1);
                petItemRatios.Add(100);

                petItemIds.Add(102000120 + (level - 1) / 10);
                petItemCounts.Add(1);
                petItemRatios.Add(100);

                petItemIds.Add(102000130 + (level - 1) / 10);
                petItemCounts.Add(2);
                petItemRatios.Add(50);

                petItemIds.Add(102000140 + (level - 1) / 10);
                petItemCounts.Add(1);
                petItemRatios.Add(30);

                petItemIds.Add(102000160 + (level - 1) / 10);
                petItemCounts.Add(1);
                petItemRatios.Add(1);

                // Added on levels 7, 14, 21 and every seventh after.
                if (level % 7 == 0)
                {
                    table.GainItem[slotOrder[index++]] = (102000150 + (level - 1) / 10) + "/1/20";
                }

                if (level % 2 == 0)
                {
                    var ratios = new int[] { 50, 40, 30, 20, 10 };
                    // On even levels k = (level - 1) % 10 / 2. Level 14 gives 13 % 10 / 2 = 1, so
                    // the id is 102000170 + 10 + 1 with ratio 40.
                    var k = (level - 1 )% 10 / 2;
                    table.GainItem[slotOrder[index++]] = (102000170 + k * 10 + (level - 1) / 10) + "/1/" + ratios[k];

                }

                if (rand.Next(0, 5) == 0)
                {
                    var ratios = new int[] { 30, 20, 10, 5, 1 };
                    var k = rand.Next(0, 5);
                    table.GainItem[slotOrder[index++]] = (102000320 + k) + "/1/" + ratios[k];
                }

                if (rand.Next(0, 4) == 0)
                {
                    var ratios = new int[] { 40, 30, 20, 10, 5, 1 };
                    var k = rand.Next(0, 6);
                    table.GainItem[slotOrder[index++]] = (102000330 + k) + "/1/" + ratios[k];
                }

                if (rand.Next(0, 4) == 0)
                {
                    // The guard matters only here: eight fixed plus three earlier optional entries
                    // can reach 11, and a fourth optional entry would make 12, filling every slot.
                    if (index < slotOrder.Count)
                    {
                        var ratios = new int[] { 50, 40, 30, 20, 10, 5, 1 };
                        var k = rand.Next(0, 7);
                        table.GainItem[slotOrder[index++]] = (102000340 + k) + "/1/" + ratios[k];
                    }
                }

                // Fills all remaining slots from the candidate list built above, so all twelve
                // slots are written on every call.
                var ids = RandomUtils.RandomNumbers(petItemIds.Count, slotOrder.Count - index, rand);
                foreach (var id in ids)
                {
                    table.GainItem[slotOrder[index++]] = petItemIds[id] + "/" + petItemCounts[id] + "/" + petItemRatios[id];
                }
                return exchangeId;
            }
        }
	}

    /// <summary>
    /// Builds or refreshes the shop row for a level, keyed by the level, writing ShopItemId from
    /// slot 0 to its end. Each level-based extra lowers monsterMaterialNum by one, so the entries
    /// before the weapon ids always number 12 plus up to three random extras, and weapon ids fill
    /// whatever is left.
    /// </summary>
    int GenerateShop(int level)
    {
        var shopId = level;
        var table = Table_MagicTowerShop.getById(shopId);
        if (table == null)
        {
            table = new Table_MagicTowerShop();
            table.Id = shopId;
            Table_MagicTowerShop.getIdMap().Add(shopId, table);
        }

        var rand = new System.Random();

        int index = 0;
        // Level offset as elsewhere: level 15 gives 10010 + 1.
        table.ShopItemId[index++] = 10010 + (level - 1) / 10;

        int monsterMaterialNum = 6;
        List<int> petItemIds = new List<int>();

        petItemIds.Add(10020 + (level - 1) / 10);
        if (level > HighLevelThreshold)
        {
            petItemIds.Add(10030 + (level - 1) / 10);
        }

        // A one-in-five chance picks 10001; otherwise 10950 is added.
        if (rand.Next(0, 5) == 1)
        {
            petItemIds.Add(10001);
        }
        else
        {
            petItemIds.Add(10950);
        }
        petItemIds.Add(10002);

        petItemIds.Add(10110 + (level - 1) / 10);
        petItemIds.Add(10120 + (level - 1) / 10);
        petItemIds.Add(10130 + (level - 1) / 10);
        petItemIds.Add(10140 + (level - 1) / 10);

        if (level % 3 == 0)
        {
            monsterMaterialNum--;
            table.ShopItemId[index++] = 10150 + (level - 1) / 10;
        }

        if(level % 2 == 0)
        {
            monsterMaterialNum--;
            int k = (level - 1) % 10 / 2;
            // On even levels this uses the same k as the exchange; level 14 gives 10800 + 10 + 1.
            table.ShopItemId[index++] = 10800 + k * 10 + (level - 1) / 10;
        }

        if (rand.Next(0, 4) == 0)
        {
            var k = rand.Next(0, 5);
            table.ShopItemId[index++] = 10920 + k;
        }

        if (rand.Next(0, 3) == 0)
        {
            var k = rand.Next(0, 6);
            table.ShopItemId[index++] = 10930 + k;
        }

        if (rand.Next(0, 3) == 0)
        {
            var k = rand.Next(0, 7);
            table.ShopItemId[index++] = 10940 + k;
        }
        // Draws the remaining material count from the 7 or 8 candidates, depending on whether the
        // level is above HighLevelThreshold.
        var ids = RandomUtils.RandomNumbers(petItemIds.Count, monsterMaterialNum, rand);
        foreach (var id in ids)
        {
            table.ShopItemId[index++] = petItemIds[id];
        }


        List<int> startIds;
        
            if (mTable.Level <= 5)
            {
                startIds = RandomUtils.RandomNumbers(3, 3, rand);
            }
            else if (mTable.Level <= HighLevelThreshold)
            {
                startIds = RandomUtils.RandomNumbers(4, 3, rand);
            }
            else
            {
                startIds = RandomUtils.RandomNumbers(7, 3, rand);
            }

        foreach (var id in startIds)
        {
            // Level 15 with id 2 gives 10040 + 20 + 1 = 10061.
            table.ShopItemId[index++] = 10040 + id*10 + (level - 1) / 10;
        }


        List<int> slotIds;
        
            if (mTable.Level <= 5)
            {
                slotIds = RandomUtils.RandomNumbers(3, 2, rand);
            }
            else if (mTable.Level <= HighLevelThreshold)
            {
                slotIds = RandomUtils.RandomNumbers(4, 2, rand);
            }
            else
            {
                slotIds = RandomUtils.RandomNumbers(7, 2, rand);
            }

        foreach (var id in slotIds)
        {
            table.ShopItemId[index++] = 10850 + id*10 + (level - 1) / 10;
        }

        List<int> weaponIds;
        if (level > HighLevelThreshold)
        {
            // The count of weapon entries is exactly the number of slots left, so the loop ends
            // with index equal to ShopItemId.Length.
            weaponIds = RandomUtils.RandomNumbers(20, table.ShopItemId.Length - index, rand);
        }
        else
        {
            weaponIds = RandomUtils.RandomNumbers(12, table.ShopItemId.Length - index, rand);
        }

        foreach (var id in weaponIds)
        {
            var grade = rand.Next(0, 6);
            // Each weapon id gets a random grade 0 to 5 added after id * 10.
            table.ShopItemId[index++] = 10161 + id * 10 + grade;
        }

        return shopId;
    }

    int GenerateCopyId(int level)
    {
        return 1000 + level;
    }

    /// <summary>
    /// Fills a copy floor like GenerateLevel but with four tiers of three groups and no buildings.
    /// All monsters use the level of the copy id minus 1000. The last route cell gets a monster
    /// with id (Id - 1000) + 8000, so copy floor 1012 ends with 8012 at level 12.
    /// </summary>
    void GenerateCopy()
    {
        foreach (var cell in mAllCells)
        {
            if (cell.node.Type != (int)MagicTowerNodeTypeDef.Block)
            {
                cell.SetNodeId(MagicTowerNodeStandId.Road);
            }
        }

        GenerateEntry();
        var lootItemIdGenerator = new List<int>();
        int lootItemCount;
        if (mTable.Level <= 5)
        {
            lootItemCount = 2;
        }
        else if (mTable.Level <= HighLevelThreshold)
        {
            lootItemCount = 4;
        }
        else
        {
            lootItemCount = 7;
        }
        for (int i = 0; i < lootItemCount; i++)
        {
            lootItemIdGenerator.Add(i);
        }
        Expand.RandomSort(lootItemIdGenerator);
        int lootItemIndex = 0;

        //生成怪物
        var rand = new System.Random();
        var allRoads = MagicTowerEditorUtils.GenerateAllRoads(mAllCells, mTable.DownEntryPosX, mTable.DownEntryPosY, mTable.UpEntryPosX, mTable.UpEntryPosY);
        // As in GenerateLevel, the first two route cells stay road.
        int curNodeIndex = 2;
        MagicTowerEditorItem item = null;

        // Capped at MaxLevel, so every monster on this floor shares one level.
        var monsterLevel = Math.Min(MagicTowerUtils.MaxLevel, mTable.Id - 1000);

        Func<int> straightCount = () =>
        {
            int count = 0;
            for (int j = curNodeIndex; j < allRoads.Count - 1; j++)
            {
                if ((allRoads[j].x == allRoads[j + 1].x || allRoads[j].y == allRoads[j + 1].y) &&
                    Math.Abs(allRoads[j].x + allRoads[j].y - allRoads[j + 1].x - allRoads[j + 1].y) == 1)
                {
                    ++count;
                }
                else
                {
                    break;
                }
            }
            return count;
        };

        System.Action skip = () =>
        {
            if (curNodeIndex < allRoads.Count)
            {
                item = allRoads[curNodeIndex];
                ++curNodeIndex;
                item.SetNodeId(MagicTowerNodeStandId.Road);
                item.IndexLabel.text = curNodeIndex.ToString();
            }
        };

        // Unlike GenerateLevel, items are placed without checking for neighbouring buildings.
        System.Action<int> genItemImp = (int itemid) =>
        {
            if (curNodeIndex < allRoads.Count)
            {
                item = allRoads[curNodeIndex];
                ++curNodeIndex;
                item.SetItem(itemid, MagicTowerNodeType.Item, 1, -1);
                item.IndexLabel.text = curNodeIndex.ToString();
            }
        };



        for (int i = 0; i < 4; i++)
        {
            // Every tier restarts at the same base id, increased by one after each group.
            int monsterId = mTable.Id - 1000;
            System.Action<int> skipMonsterNode = (int count) =>
            {
                for (int j = 0; j < count; ++j)
                {
                    var skipCounts = new List<int>();
                    skipCounts.Add(1);

                    while (curNodeIndex < allRoads.Count && IsNeiboughMonster(allRoads[curNodeIndex]))
                    {
                        skip();
                    }


                    // Tier i may offer a run of i + 1 monsters: 2 in tier 1, 3 in tier 2 and 4 in
                    // tier 3, when the lookahead cells are free of monster neighbours. Tier 0
                    // places only single monsters.
                    if (i > 0 && count == 1)
                    {
                        if (i == 1 && (curNodeIndex + 1) < allRoads.Count && !IsNeiboughMonster(allRoads[curNodeIndex + 1]) && !IsNeiboughBuilding(allRoads[curNodeIndex + 1]))
                        {
                            skipCounts.Add(2);
                        }

                        if (i == 2)
                        {
                            bool isValidSkip3 = true;
                            for (int k = 1; k < 3; k++)
                            {
                                if ((curNodeIndex + k) >= allRoads.Count ||
                                    IsNeiboughMonster(allRoads[curNodeIndex + k]))
                                {
                                    isValidSkip3 = false;
                                    break;
                                }
                            }
                            if (isValidSkip3)
                            {
                                skipCounts.Add(3);
                            }
                        }
                        if (i == 3)
                        {
                            bool isValidSkip4 = true;
                            for (int k = 1; k < 4; k++)
                            {
                                if ((curNodeIndex + k) >= allRoads.Count ||
                                    IsNeiboughMonster(allRoads[curNodeIndex + k]))
                                {
                                    isValidSkip4 = false;
                                    break;
                                }
                            }
                            if (isValidSkip4)
                            {
                                skipCounts.Add(4);
                            }
                        }
                    }

                    if (curNodeIndex < allRoads.Count)
                    {
                        int realSkipCount = skipCounts[rand.Next(0, skipCounts.Count)];

                        for (int index = 0; index < realSkipCount; ++index)
                        {
                            var realMonsterId = monsterId;
                            // Single monsters get tier variants, so a tier 2 single uses id +
                            // 4000. Runs keep the base id.
                            if (realSkipCount == 1)
                            {
                                realMonsterId = monsterId + 2000 * i;
                            }

                            item = allRoads[curNodeIndex];
                            ++curNodeIndex;
                            item.SetItem(realMonsterId, MagicTowerNodeType.Monster, 1, monsterLevel);
                            item.IndexLabel.text = curNodeIndex.ToString();
                        }
                    }
                }
            };

            var genItemIds = new List<int>();
            genItemIds.Add(102000010 + (monsterLevel - 1) / 10);
            genItemIds.Add(102000290 + (monsterLevel - 1) / 10);
            if (rand.Next(2) == 0)
                genItemIds.Add(102000020 + (monsterLevel - 1) / 10);
            else
                genItemIds.Add(102000300 + (monsterLevel - 1) / 10);

            if (mTable.Level > HighLevelThreshold)
            {
                if (rand.Next(2) == 0)
                    genItemIds.Add(102000030 + (monsterLevel - 1) / 10);
                else
                    genItemIds.Add(102000310 + (monsterLevel - 1) / 10);
            }
            
            genItemIds.Add(102000110 + (monsterLevel - 1) / 10);
            genItemIds.Add(102000120 + (monsterLevel - 1) / 10);
            genItemIds.Add(102000220 + lootItemIdGenerator[rand.Next(0, lootItemIdGenerator.Count)] * 10 + (monsterLevel - 1) / 10);
            genItemIds.Add(102000130 + (monsterLevel - 1) / 10);
            // Tiers 2 and 3 each add one loot id, taken in turn from the shuffled slots.
            if (i > 1)
            {
                genItemIds.Add(102000040 + lootItemIdGenerator[lootItemIndex++] * 10 + (monsterLevel - 1) / 10);
                if (lootItemIndex >= lootItemCount)
                {
                    lootItemIndex = 0;
                }
            }
            genItemIds.Add(102000130 + (monsterLevel - 1) / 10);
            Expand.RandomSort(genItemIds);
            int itemIndex = 0;

            System.Action genItem = () =>
            {
                genItemImp(genItemIds[itemIndex++]);
                if (itemIndex >= genItemIds.Count)
                {
                    Expand.RandomSort(genItemIds);
                    itemIndex = 0;
                }
            };

            // Three groups per tier, ending early when the route runs out.
            for (int j = 0; curNodeIndex < allRoads.Count && j < 3; j++)
            {
                int skipTmp = straightCount() + 1;
                while (skipTmp < 4)
                {
                    if (curNodeIndex >= allRoads.Count)
                    {
                        break;
                    }
                    skipMonsterNode(1);
                    genItem();
                    skipTmp = straightCount() + 1;
                }

                if (curNodeIndex >= allRoads.Count)
                {
                    break;
                }

                int monSkipBeg = 1;
                if (skipTmp < 6)
                {
                    monSkipBeg = 1;
                }
                else if (skipTmp < 8)
                {
                    monSkipBeg = rand.Next(1, 3);
                }
                else if (skipTmp < 10)
                {
                    monSkipBeg = rand.Next(1, 4);
                }
                else
                {
                    // On copy floors the leading count for runs of 10 or more is 2 to 5.
                    monSkipBeg = rand.Next(2, 6);
                }

                int monSkipEnd = monSkipBeg + rand.Next(1, 4);

                if (monSkipEnd + monSkipBeg > skipTmp)
                {
                    monSkipEnd = skipTmp - monSkipBeg;
                }

                for (int k = 0; k < monSkipEnd || k < monSkipBeg; ++k)
                {
                    if (k < monSkipEnd)
                    {
                        skipMonsterNode(1);
                    }
                    if (i > 1)
                    {
                        genItem();
                    }
                    else
                    {
                        if (k >= (monSkipEnd - monSkipBeg))
                        {
                            genItem();
                        }
                        else if (k < monSkipEnd)
                        {
                            skip();
                        }
                    }
                }
                monsterId += 1;
            }
        }


        // Overwrites the last route cell whatever it holds. An empty route makes the index -1 and
        // throws.
        item = allRoads[allRoads.Count - 1];
        item.SetItem(mTable.Id - 1000 + 8000, MagicTowerNodeType.Monster, 1, monsterLevel);

        // Cells whose Id equals the up-door stand id get Id 1, which SaveLevel writes into MapData
        // unchanged because it is above 0.
        foreach (var cell in mAllCells)
        {
            if (cell.Id == MagicTowerNodeStandId.UpLevel)
            {
                cell.Id = 1;
            }
        }
	}

    /// <summary>
    /// Rebuilds every copy configuration. Each level from 1 to MaxLevel gets a default row with
    /// rewards; every fourth level instead gets one of 25 special conditions with a higher reward
    /// star.
    /// </summary>
    void GenerateAllCopyConfig()
    {
        Table_MagicTowerCopy.getIdMap().Clear();
        var rand = new System.Random();
        // Builds a candidate list of reward ids whose counts grow with star, then writes 4
        // randomly chosen candidates into RewardItemId and RewardItemCount slots 0 to 3.
        Action<Table_MagicTowerCopy, int, int> genReward = (copy, level, star) =>
        {
            var itemIds = new List<int>();
            var itemCounts = new List<int>();

            int weaponIdOffset;
            if(level > HighLevelThreshold)
            {
                weaponIdOffset = RandomUtils.RandomNumber(0, 20);
            }
            else
            {
                weaponIdOffset = RandomUtils.RandomNumber(0, 12);
            }
            // The suffix is 1 + (star + 1) / 2 + 1: star 0 gives +2, stars 1 and 2 give +3, star 3
            // gives +4.
            itemIds.Add(207000000 + weaponIdOffset * 10 + 1 + (star + 1) / 2  + 1);
            itemCounts.Add(0);

            int petItemIdOffset;
            if (level <= 5)
            {
                petItemIdOffset = RandomUtils.RandomNumber(0, 2);
            }
            else if (level <= HighLevelThreshold)
            {
                petItemIdOffset = RandomUtils.RandomNumber(0, 4);
            }
            else
            {
                petItemIdOffset = RandomUtils.RandomNumber(0, 7);
            }

            itemIds.Add(102000040 + petItemIdOffset * 10 + (level - 1) / 10);
            // Star 2 gives 1 + 3 / 2 = 2.
            itemCounts.Add(1 + (star + 1) / 2);

            int slotItemIdOffset;
            if (level <= 5)
            {
                slotItemIdOffset = RandomUtils.RandomNumber(0, 2);
            }
            else if (level <= HighLevelThreshold)
            {
                slotItemIdOffset = RandomUtils.RandomNumber(0, 4);
            }
            else
            {
                slotItemIdOffset = RandomUtils.RandomNumber(0, 7);
            }
            itemIds.Add(102000220 + slotItemIdOffset * 10 + (level - 1) / 10);
            itemCounts.Add(2 + star * 2);

            itemIds.Add(102000001);
            // Level 8 at star 1 gives 8 * 4 = 32.
            itemCounts.Add(level * (3 + star));

            itemIds.Add(102000002);
            // Truncated after float math: level 8 at star 2 gives 8 * 1.667 = 13.33, stored as 13.
            itemCounts.Add((int)(level * (1 + star / 3.0f)));

            itemIds.Add(102000010 + (level - 1) / 10);
            itemCounts.Add(3 + 2 * star);

            itemIds.Add(102000020 + (level - 1) / 10);
            itemCounts.Add(3 + 2 * star);

            if (level > HighLevelThreshold)
            {
                itemIds.Add(102000030 + (level - 1) / 10);
                itemCounts.Add(3 + 2 * star);
            }

            itemIds.Add(102000110 + (level - 1) / 10);
            itemCounts.Add(3 + 2 * star);

            itemIds.Add(102000120 + (level - 1) / 10);
            itemCounts.Add(3 + 2 * star);

            itemIds.Add(102000130 + (level - 1) / 10);
            itemCounts.Add(3 + 2 * star);

            itemIds.Add(102000140 + (level - 1) / 10);
            itemCounts.Add(1 + (star + 1) / 2);

            if (star >= 3)
            {
                itemIds.Add(102000160 + (level - 1) / 10);
                itemCounts.Add(1);

                itemIds.Add(102000150 + (level - 1) / 10);
                itemCounts.Add(1);
            }

            // For star 1 the id is 102000170 + 20 plus the level offset.
            if (star > 0)
            {
                itemIds.Add(102000170 + (star+1) * 10 + (level - 1) / 10);
                itemCounts.Add(2);
            }

            // There are at least 11 candidates (star 0, level up to 20), so 4 picks fit.
            int rewardCount = 4;
            var rewardIndex = RandomUtils.RandomNumbers(itemIds.Count, rewardCount, rand);


            for (int index = 0; index < rewardCount; ++index)
            {
                copy.RewardItemId[index] = itemIds[rewardIndex[index]];
                copy.RewardItemCount[index] = itemCounts[rewardIndex[index]];
            }

        };

        // Applies restriction number index (0 to 24) to the copy and sets its reward star. Indices
        // 2, 3, 16 and 17 set the usable pet count to one below the level's carry count, so they
        // need a Table_Level row for that level.
        Action<Table_MagicTowerCopy, int> genCopyConditions = (copy, index) => 
        {
            var level = copy.Id - 1000;
            if(index == 0)
            {
                copy.MinLevel = System.Math.Max(1, level - 1);
                copy.MaxLevel = Math.Min(MagicTowerUtils.MaxLevel, level + 1);
                genReward(copy, level, 1);
            }else if (index == 1)
            {
                copy.MinLevel = level;
                copy.MaxLevel = level;
                genReward(copy, level, 2);

            }else if (index == 2)
            {
                var table_level = Table_Level.getById(level);
                copy.MaxUsePetCount = table_level.CarryPetCount - 1;
                genReward(copy, level, 2);

            }else if(index == 3)
            {
                var table_level = Table_Level.getById(level);
                copy.MaxUsePetCount = table_level.CarryPetCount-1;
                copy.CanCarryPet = false;
                genReward(copy, level, 3);

            }else if(index == 4)
            {
                copy.CanCarryPet = false;
                genReward(copy, level, 1);

            }else if(index == 5)
            {
                copy.FreezePlayer = true;
                genReward(copy, level, 3);

            }else if(index == 6)
            {
                copy.EnterTimesDaily = 1;
                genReward(copy, level, 1);

            }else if(index == 7)
            {
                copy.EnterTimesTotal = 5;
                genReward(copy, level, 3);

            }else if(index == 8)
            {
                copy.DisableWeapon = true;
                genReward(copy, level, 3);

            }else if(index == 9)
            {
                copy.DisableSkill = true;
                genReward(copy, level, 3);

            }else if(index == 10)
            {
                copy.CanRecoveryHp = false;
                copy.EnterTimesDaily = 3;
                genReward(copy, level, 3);

            }else if(index == 11)
            {
                copy.CanRecoveryMp = false;
                copy.EnterTimesDaily = 3;
                genReward(copy, level, 2);

            }else if(index == 12)
            {
                copy.CanRecoverySp = false;
                copy.EnterTimesDaily = 3;
                genReward(copy, level, 2);

            }else if(index == 13)
            {
                copy.EnterTimesTotal = 3;
				copy.RefreshDaily = false;
                genReward(copy, level, 3);

            }else if(index == 14)
            {
                copy.CanRecoveryHp = false;
                copy.EnterTimesTotal = 10;
				copy.RefreshDaily = false;
                genReward(copy, level, 3);

            }else if(index == 15)
            {
                copy.CanRecoveryHp = false;
                copy.EnterTimesTotal = 10;
                genReward(copy, level, 3);

            }else if(index == 16)
            {
                var table_level = Table_Level.getById(level);
                copy.MaxUsePetCount = table_level.CarryPetCount-1;
                copy.CanRecoveryHp = false;
                copy.EnterTimesDaily = 3;
                genReward(copy, level, 3);

            }else if(index == 17)
            {
                var table_level = Table_Level.getById(level);
                copy.MaxUsePetCount = table_level.CarryPetCount - 1;
                copy.CanCarryPet = false;
                copy.CanRecoveryMp = false;
                copy.EnterTimesTotal = 10;
                genReward(copy, level, 3);

            }else if(index == 18)
            {
                copy.FreezePlayer = true;
                copy.CanRecoveryHp = false;
                copy.EnterTimesDaily = 3;
                genReward(copy, level, 3);

            }else if(index == 19)
            {
                copy.FreezePlayer = true;
                copy.CanRecoveryMp = false;
                copy.EnterTimesTotal = 10;
				copy.RefreshDaily = false;
                genReward(copy, level, 3);

            }else if(index == 20)
            {
                copy.EnterTimesTotal = 1;
                genReward(copy, level, 3);

            }else if(index == 21)
            {
                copy.MinLevel = level;
                copy.MaxLevel = level;
                copy.EnterTimesTotal = 5;
                genReward(copy, level, 3);

            }else if(index == 22)
            {
                copy.FreezePlayer = true;
                copy.MaxUsePetCount = 1;
                copy.MinLevel = System.Math.Max(1, level - 5);
                copy.MaxLevel = Math.Min(MagicTowerUtils.MaxLevel, level + 5);
                genReward(copy, level, 3);

            } else if (index == 23)
            {
                copy.DisableWeapon = true;
                copy.MinLevel = System.Math.Max(1, level - 8);
                copy.MaxLevel = Math.Min(MagicTowerUtils.MaxLevel, level + 8);
                genReward(copy, level, 3);
            } else if (index == 24)
            {
                copy.DisableSkill = true;
                copy.MinLevel = System.Math.Max(1, level - 8);
                copy.MaxLevel = Math.Min(MagicTowerUtils.MaxLevel, level + 8);
                genReward(copy, level, 3);
            }
        };

        // Condition numbers for the special floors: level 4 uses entry 0 and level 8 uses entry 1.
        // MaxLevel / 4 must not exceed 25 to stay within the list.
        var conditionIndexs = RandomUtils.RandomNumbers(25, 5 * 5, rand);

        for (int level = 1; level <= MagicTowerUtils.MaxLevel; level++)
        {
            Table_MagicTowerCopy copy;
            // The map was cleared above, so every level creates its row here with the defaults
            // below.
            if(Table_MagicTowerCopy.getIdMap().TryGetValue(1000 + level, out copy) == false)
            {
                copy = new Table_MagicTowerCopy();
                copy.Id = 1000 + level;
                Table_MagicTowerCopy.getIdMap().Add(copy.Id, copy);

                // Default level window from level - 3 to level + 4, clamped to 1..MaxLevel; level
                // 2 gives 1 to 6.
                copy.MinLevel = System.Math.Max(1, level - 3);
                copy.MaxLevel = Math.Min(MagicTowerUtils.MaxLevel, level + 4);
                copy.MaxUsePetCount = -1;
                copy.CanCarryPet = true;
                copy.RefreshDaily = true;
                copy.FreezePlayer = false;
                copy.EnterTimesDaily = -1;
                copy.EnterTimesTotal = -1;
                copy.DisableWeapon = false;
                copy.DisableSkill = false;
                copy.CanRecoveryHp = true;
                copy.CanRecoveryMp = true;
                copy.CanRecoverySp = true;
            }

            // Plain floors get star 0 rewards; every fourth floor gets its drawn condition, which
            // also generates the rewards.
            if (level % 4 == 0)
            {
                genCopyConditions(copy, conditionIndexs[level / 4 - 1]);
            }
            else
            {
                genReward(copy, level, 0);
            }
        }
    }

    /// <summary>
    /// For each game object key up to 200, with a one-in-two chance, adds 100 to CombatAttr2Id on
    /// that row and its related rows, then writes the table. Key 1 changes rows 1, 10001, 2001,
    /// 12001, 4001, 14001, 6001, 16001, 8001 and 18001; every one of these rows must exist.
    /// </summary>
    public static void RefixMonsterCombatAttrs()
    {
        var rand = new System.Random();
        foreach (var pair in Table_GameObject.getIdMap())
        {
            // Only base keys are rolled; the related rows are reached through them, and
            // enumeration is not disturbed because no keys are added or removed.
            if(pair.Key <= 200 && rand.Next(0, 2) == 0)
            {
                pair.Value.CombatAttr2Id += 100;
                Table_GameObject.getById(pair.Key + 10000).CombatAttr2Id += 100;
                for(int i=1; i<=4; ++i)
                {
                    Table_GameObject.getById(pair.Key + 2000 * i).CombatAttr2Id += 100;
                    Table_GameObject.getById(pair.Key + 2000 * i + 10000).CombatAttr2Id += 100;
                }

            }
        }

        // Written to the component folder below PublicTables; each run adds another 100 to the
        // chosen rows.
        SaveCsvFile<Table_GameObject>("GameObject", "PublicTables/component", Table_GameObject.getIdMap().Values, (table) =>
        {
            return table.Save();
        });
    }
}

/*
 * Opens the level editor in a new temporary working folder, drives it with host commands and
 * checks the tables it saves. The checks read the saved tables back into the game's Table_
 * classes. Saved tables land in ../public/tables relative to that working folder. Dispose destroys
 * the window and restores the original directory. It then reloads the shipped tables through the
 * same ReadBack so later tests see the original data, and deletes the whole temporary parent
 * folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The level editor as its scene holds it (host's open), saving into a temporary working folder.</summary>
public class TowerEditorTests : IDisposable
{
    /// <summary>
    /// The last path segment names the shipped file under Resources/Table; the whole path places
    /// the saved file under public/tables.
    /// </summary>
    static readonly string[] Tables = { "PublicTables/MagicTower", "PublicTables/MagicTowerNode", "PublicTables/Exchange", "ClientTables/MagicTowerShop", "PublicTables/MagicTowerCopy" };
    readonly string home = Directory.GetCurrentDirectory();
    /// <summary>
    /// The unique parent holds both "w" and the sibling "public" folder the editor saves into, so
    /// deleting that parent removes everything.
    /// </summary>
    readonly string work = Path.Combine(Path.GetTempPath(), "editor" + Guid.NewGuid().ToString("N"), "w");

    static TowerEditorTests()
    {
        StartedGame.Ensure();
    }

    public TowerEditorTests()
    {
        Directory.CreateDirectory(work);
        Directory.SetCurrentDirectory(work);
        // The host returns an empty string when a command succeeds; Do relies on the same rule.
        Assert.Equal("", Host.Execute("open MagicTowerEditorWnd"));
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(MagicTowerEditorWnd.instance.gameObject);
        Directory.SetCurrentDirectory(home);
        // the game's tables as shipped, for the tests after
        foreach (string table in Tables)
        {
            ReadBack(Path.Combine(AppContext.BaseDirectory, "Resources", "Table", Path.GetFileName(table) + ".txt"));
        }
        Directory.Delete(Path.GetDirectoryName(work), true);
    }

    static void Do(string line)
    {
        Assert.Equal("", Host.Execute(line));
    }

    /// <summary>Reads a written table file through its Table_X's Load, in place of what was in memory.</summary>
    static string[] ReadBack(string file)
    {
        // The class comes from the file name, for example MagicTowerNode.txt gives
        // Table_MagicTowerNode in the Game assembly. Its Clear (if it has one) and its id map are
        // emptied, so rows missing from the file don't survive.
        Type table = Type.GetType("Table_" + Path.GetFileNameWithoutExtension(file) + ", Game");
        if (table.GetMethod("Clear") != null)
        {
            table.GetMethod("Clear").Invoke(null, null);
        }
        ((IDictionary)table.GetMethod("getIdMap").Invoke(null, null)).Clear();
        CsvParser csv = new CsvParser();
        csv.Load(File.ReadAllText(file), '\t');
        // The first four lines are header lines and are returned for comparison. Each later row is
        // passed to Load on a new table instance.
        string[] header = { csv.getLine(), csv.getLine(), csv.getLine(), csv.getLine() };
        for (List<string> row = csv.getRow(); row != null; row = csv.getRow())
        {
            table.GetMethod("Load").Invoke(Activator.CreateInstance(table), new object[] { row });
        }
        return header;
    }

    void ReadBackSaved()
    {
        foreach (string table in Tables)
        {
            string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Table", Path.GetFileName(table) + ".txt"));
            // The saved file must keep the shipped file's four header lines unchanged, and its
            // rows must load.
            Assert.Equal(shipped.Split('\n').AsSpan(0, 4).ToArray(), ReadBack(Path.Combine(work, "../public/tables", table + ".txt")));
        }
    }

    static void AssertFloorNodesExist(Table_MagicTower floor)
    {
        // MapData separates rows with ';' and cells with ','; each cell must be the id of an
        // existing node.
        foreach (string cell in floor.MapData.Replace(';', ',').Split(','))
        {
            Assert.NotNull(Table_MagicTowerNode.getById(int.Parse(cell)));
        }
    }

    [Fact]
    public void AGeneratedFloorIsSavedAndReadBackAndAMistypedLevelKeepsTheFloor()
    {
        Do("set MagicTowerEditorWnd/LevelInput 7");
        Do("click MagicTowerEditorWnd OnBtnSetLevel");
        Do("click MagicTowerEditorWnd OnBtnGenerate");
        Do("click MagicTowerEditorWnd OnBtnSave");
        // a mistyped level, then the palette's down stairs placed on a cell, saved again
        Do("set MagicTowerEditorWnd/LevelInput 7x");
        Do("click MagicTowerEditorWnd OnBtnSetLevel");
        Do("click MagicTowerEditorWnd OnBtnSelectItem MagicTowerEditorWnd/Palette/DownStairs");
        Do("click MagicTowerEditorWnd/CellContainer/ItemGrid/0 OnClickItem");
        Do("click MagicTowerEditorWnd OnBtnSave");
        // Taken before the read-back, so the saved text can be compared with what the editor held.
        string mapData = Table_MagicTower.getById(7).MapData;
        Assert.Null(Table_MagicTower.getById(0));

        ReadBackSaved();
        Table_MagicTower floor = Table_MagicTower.getById(7);
        Assert.Equal(4, Table_MagicTower.getIdMap().Count);
        Assert.Equal(mapData, floor.MapData);
        List<string> cells = new List<string>(floor.MapData.Replace(';', ',').Split(','));
        // 19 rows of 29 cells give 551 entries.
        Assert.Equal(19 * 29, cells.Count);
        // Cell 0 holds the placed down stairs; the count checks below expect exactly one "3" and
        // two "4" cells on the floor.
        Assert.Equal("4", cells[0]);
        Assert.Single(cells.FindAll(c => c == "3"));
        Assert.Equal(2, cells.FindAll(c => c == "4").Count);
        AssertFloorNodesExist(floor);
        AssertFloorNodesExist(Table_MagicTower.getById(1));
        Assert.Contains(Table_MagicTowerNode.getIdMap().Values, n => n.LevelId == 7 && n.Type == MagicTowerNodeType.Monster && n.Param[1] > 0);
        Assert.NotEqual("", Table_Exchange.getById(7).GainItem[0]);
        Assert.True(Table_MagicTowerShop.getById(7).ShopItemId[0] > 0);
    }

    [Fact]
    public void NavDotsTakeTheShortestWayBetweenTheEntries()
    {
        Do("set MagicTowerEditorWnd/LevelInput 2");
        Do("click MagicTowerEditorWnd OnBtnSetLevel");
        // a wall below the up entry: the way round its near end is the shorter one
        Do("click MagicTowerEditorWnd OnBtnSelectItem MagicTowerEditorWnd/Palette/Wall");
        // Wall cells at row 2, columns 12 to 17; row 2 starts at index 2 * 29 = 58.
        for (int x = 12; x <= 17; x++)
        {
            Do("click MagicTowerEditorWnd/CellContainer/ItemGrid/" + (2 * 29 + x) + " OnClickItem");
        }
        Do("click MagicTowerEditorWnd OnBtnSetUpEntryPos");
        // The up entry goes at (12, 1) and the down entry at (16, 3), on opposite sides of the
        // wall. Round the left end through column 11 takes 8 steps; round the right end through
        // column 18 takes 10, so 8 dots are expected.
        Do("click MagicTowerEditorWnd/CellContainer/ItemGrid/" + (1 * 29 + 12) + " OnClickItem");
        Do("click MagicTowerEditorWnd OnBtnSetDownEntryPos");
        Do("click MagicTowerEditorWnd/CellContainer/ItemGrid/" + (3 * 29 + 16) + " OnClickItem");
        MagicTowerEditorItem[] cells = MagicTowerEditorWnd.instance.CellContainer.ItemGrid.GetComponentsInChildren<MagicTowerEditorItem>();
        Assert.Equal(8, Array.FindAll(cells, c => c.NavDot.activeSelf).Length);
    }

    [Fact]
    public void GeneratingTheWholeTowerWritesEveryFloorDungeonAndCopyRule()
    {
        Do("click MagicTowerEditorWnd OnBtnGenerateAll");
        EngineLoop.Run(101);

        ReadBackSaved();
        // 100 floors plus 100 dungeons with ids 1001 to 1100.
        Assert.Equal(200, Table_MagicTower.getIdMap().Count);
        for (int level = 1; level <= 100; level++)
        {
            AssertFloorNodesExist(Table_MagicTower.getById(level));
            // Each dungeon map has 11 rows.
            Assert.Equal(11, Table_MagicTower.getById(1000 + level).MapData.Split(';').Length);
            Table_MagicTowerCopy copy = Table_MagicTowerCopy.getById(1000 + level);
            Assert.InRange(level, copy.MinLevel, copy.MaxLevel);
            foreach (int item in copy.RewardItemId)
            {
                // pet and slot rewards by the dungeon's own level: 2 kinds up to level 5, 4 up to 20
                int kinds = level <= 5 ? 2 : level <= 20 ? 4 : 7;
                foreach (int first in new[] { 102000040, 102000220 })
                {
                    Assert.False(item >= first + kinds * 10 && item < first + 70, item + " on level " + level);
                }
            }
        }
    }
}

/*
 * Checks the table classes after TableLoader has registered every table in their assembly. It
 * covers unique id lookups, grouped and two-key lookups, save and load round trips, and the
 * dropping of malformed rows. Missing keys give null or an empty list, and loading a row makes it
 * reachable through getById.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class TableTests
{
    static TableTests()
    {
        // Runs once before the first test in this class, so every table is registered before any
        // lookup.
        TableLoader.RegisterAll(typeof(Table_Item).Assembly);
    }

    [Fact]
    public void UniqueLookupsReadTheirFiles()
    {
        Table_Shop shop = Table_Shop.getById(10010);
        Assert.Equal("复活药水", shop.Item.Name);
        Assert.Equal("1/300", shop.getPriceByIndex(0));
        Assert.True(shop.Active);
        // Row 10010 has no price at index 2, so the lookup gives an empty string rather than
        // throwing.
        Assert.Equal("", shop.getPriceByIndex(2));
        Table_Skill skill = Table_Skill.getById(1001);
        Assert.Equal(2500, skill.CooldownTime);
        Assert.Equal(1, skill.SkillCost.getDelTypeByIndex(0));
        Assert.Equal("10", skill.SkillCost.getDelNumByIndex(0));
        // A missing cost entry reports -1 as its type. The passive skill 1002 has no SkillCost at
        // all.
        Assert.Equal(-1, skill.SkillCost.getDelTypeByIndex(1));
        Assert.True(Table_Skill.getById(1002).IsPassive);
        Assert.Null(Table_Skill.getById(1002).SkillCost);
        Assert.Null(Table_Item.getById(1));
    }

    [Fact]
    public void GroupAndCompositeKeys()
    {
        List<Table_RandomName> surnames = Table_RandomName.getListByType(1);
        Assert.Equal(new[] { "王", "李", "张" }, surnames.ConvertAll(r => r.Name));
        Assert.Equal(3, Table_RandomName.getListByType(3).Count);
        Assert.Empty(Table_RandomName.getListByType(4));
        // Creature levels are keyed by a pair of values. The pair (1, 2) has MaxPower 400, and (1,
        // 4) has no row.
        Assert.Equal(400, Table_CreatureLevel.getByKey(1, 2).MaxPower);
        Assert.Null(Table_CreatureLevel.getByKey(1, 4));
        Assert.Equal(9, Table_MagicTowerNode.getListByLevelId(1).Count);
        Assert.Empty(Table_MagicTowerNode.getListByLevelId(9));
    }

    [Fact]
    public void EditorSaveReadsBack()
    {
        Table_MagicTowerCopy copy = new Table_MagicTowerCopy();
        copy.Id = 1999;
        copy.MaxUsePetCount = -1;
        copy.FreezePlayer = true;
        copy.RewardItemId[3] = 102000001;
        copy.RewardItemCount[3] = 12;
        List<string> saved = copy.Save();
        Table_MagicTowerCopy read = new Table_MagicTowerCopy();
        read.Load(saved);
        // Load registers the loaded row itself under its id, so getById returns that very object.
        // Saving it again gives identical lines, including the -1 and the index-3 reward.
        Assert.Same(read, Table_MagicTowerCopy.getById(1999));
        Assert.Equal(saved, read.Save());
        Assert.True(read.FreezePlayer);
        Assert.Equal(12, read.getRewardItemCountByIndex(3));
    }

    [Fact]
    public void MalformedRowsAreDroppedAndLogged()
    {
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            // Row 5 has too few fields and row 7 has "bad" in a numeric column. Both are dropped
            // and written to Console.Error as "Item.txt :" plus the id plus "failed!", while row 8
            // loads.
            new Table_Item().Load(new List<string> { "5", "short" });
            new Table_Item().Load(new List<string> { "7", "n", "bad", "1", "1", "", "" });
            new Table_Item().Load(new List<string> { "8", "ok", "1", "1", "1", "", "" });
        }
        finally
        {
            Console.SetError(err);
        }
        Assert.Null(Table_Item.getById(5));
        Assert.Null(Table_Item.getById(7));
        Assert.Equal("ok", Table_Item.getById(8).Name);
        Assert.Contains("Item.txt :5failed!", log.ToString());
        Assert.Contains("Item.txt :7failed!", log.ToString());
    }
}

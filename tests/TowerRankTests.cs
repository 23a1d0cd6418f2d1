/*
 * Opens the tower's ranking window from the map menu on a new tower role, then switches tabs,
 * challenges, and opens pop menus and player or pet info. The checks read the rendered screen
 * text. Do clicks or sets a control and can run frames until given text shows. Load runs frames
 * until the window's three server-filled lists change and then stay the same for a few frames.
 * Roles from other tests stay on the rankings, so some assertions locate their row by name.
 * Dispose calls TowerCombatTests.Restart to leave the login scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The tower's rankings, challenges and the full player info, opened from the map's menu.</summary>
public class TowerRankTests : IDisposable
{
    /// <summary>
    /// Path prefixes for the ranking window, its first list's rows and the full player info window.
    /// </summary>
    const string R = "MagicTowerFightRankUIBehavior/", Row = R + "RankContainer/ItemGrid/", Info = "MagicTowerFullPlayerInfoUIBehavior/";

    public void Dispose()
    {
        TowerCombatTests.Restart();
    }

    static string Do(string line, string shows = null)
    {
        string screen = LoginTests.Do(line);
        // With shows given, frames run until that text is on screen, and the returned screen is
        // the one that shows it.
        return shows == null ? screen : StartedGame.Until(shows);
    }

    /// <summary>Does the action (opening the window or a tab), then runs frames until the window's lists have
    /// come from the server and stay (a tab set while the window opens asks again).</summary>
    static string Load(string line)
    {
        Func<object[]> lists = () =>
        {
            MagicTowerFightRankUIBehavior w = SingletonUIBehaviour<MagicTowerFightRankUIBehavior>.instance;
            // The three lists' data as they stand now; before the window exists, three nulls.
            return w == null ? new object[3] : new object[] { w.RankContainer.listData, w.PetRankContainer.listData, w.CompleteGameRankContainer.listData };
        };
        object[] seen = lists();
        Do(line);
        // still stays -1 until some list changes, then counts frames without change. The loop ends
        // after 5 steady frames or 200 in all. Example: a change on frame 3 sets still to 0, and
        // frames 4 to 8 bring it to 5. If nothing ever changes, all 200 frames run.
        for (int i = 0, still = -1; i < 200 && still < 5; i++)
        {
            Host.Execute("wait 1");
            object[] now = lists();
            // A list counts as unchanged when the previous frame's lists contain it.
            still = Array.TrueForAll(now, l => Array.IndexOf(seen, l) >= 0) ? (still < 0 ? -1 : still + 1) : 0;
            seen = now;
        }
        return TextScreen.Render();
    }

    /// <summary>A new role in the tower with the ranking window open (all zones, its level, single fights).</summary>
    static string OpenRanking(string phone, string name)
    {
        TowerShopTests.EnterTower(phone, name);
        return Load("click MagicTowerMainWnd/MenuRoot/FightRankButton OnBtnFightRank");
    }

    [Fact]
    public void EmptyRankingIsJoinedByAChallengeAndItsTabsAndHelpFollowTheArea()
    {
        string screen = OpenRanking("13911000011", "榜一");
        // The first role on an empty ranking gets a challenge button; level areas have no left
        // menu 5.
        Assert.Contains(R + "ChallengeButton (button)", screen);
        Assert.DoesNotContain(R + "RankLeftMenu5", screen);
        // A challenge on an empty ranking places the role at row 0, at Lv 1.
        screen = Do("click " + R + "ChallengeButton OnBtnChallenge", Row + "0/NameLabel \"榜一\"");
        Assert.Contains(Row + "0/LevelLabel \"Lv 1\"", screen);
        Assert.Contains("挑战成功，快去竞技场查看你的排名吧！", screen);
        Assert.DoesNotContain(R + "ChallengeButton (button)", screen);
        Assert.Contains("全服同级单挑：第1-3名奖励复活药水*3、强化药剂*5\n第4-10名奖励复活药水\"",
            Do("click " + R + "HelpButton OnBtnHelp"));

        // this zone's ranking is another list; the complete-game tab comes with the areas without levels
        Assert.Contains(R + "ChallengeButton (button)", Load("set " + R + "RankTopMenu0 true"));
        // Top tab 3 brings left menu 5 (off) and no rows; selecting menu 5 removes the challenge
        // button.
        screen = Load("set " + R + "RankTopMenu3 true");
        Assert.Contains(R + "RankLeftMenu5 (off)", screen);
        Assert.DoesNotContain(Row + "0/", screen);
        Assert.DoesNotContain(R + "ChallengeButton (button)", Load("set " + R + "RankLeftMenu5 true"));
        Assert.Contains("通关排行：按通关用时排名，每周结算。\"", Do("click " + R + "HelpButton OnBtnHelp"));
        screen = Load("set " + R + "RankTopMenu1 true");
        Assert.Contains(Row + "0/NameLabel \"榜一\"", screen);
        Assert.Contains(R + "RankLeftMenu0 (on)", screen);
        Assert.DoesNotContain(R + "RankLeftMenu5", screen);
    }

    [Fact]
    public void ChallengerFightsARankedHeroAndTakesItsPlaceButNotFromACopy()
    {
        // The defender joins list 1 and then dies to the group on the map.
        OpenRanking("13911000012", "守擂");
        Assert.Contains(R + "ChallengeButton (button)", Load("set " + R + "RankLeftMenu1 true"));
        Do("click " + R + "ChallengeButton OnBtnChallenge", Row + "0/NameLabel \"守擂\"");
        // the defender dies to a group and declines the revive: its tower is reset only on its next entry
        TowerShopTests.WalkTo(2, 6);
        Do("click MagicTowerMainWnd/CellContainer/ItemGrid/" + (7 * MagicTowerUtils.TowerWidth + 2) + " OnClickItem", "吸引所有附近魔怪");
        // Accepts the warning, declines the revive with button 2, confirms the reset and closes
        // the final notice.
        Do("click MessageBoxUIBehavior/Buttons0 OnBtn1", "花费100钻石可以复活");
        Do("click MessageBoxUIBehavior/Buttons1 OnBtn2", "重置到初始状态");
        Do("click MessageBoxUIBehavior/Buttons0 OnBtn1", "游戏重启后生效");
        Do("click MessageBoxUIBehavior/Buttons0 OnBtn1");
        OpenRanking("13911000013", "攻擂");
        Assert.Contains(Row + "0/NameLabel \"守擂\"", Load("set " + R + "RankLeftMenu1 true"));
        // the challenger has fought no monster before: its hero comes into the fight with its table row all the same
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        // Error output is captured to check that the fight logs no exception; the finally restores
        // it even if the wait fails.
        Console.SetError(log);
        string screen;
        try
        {
            screen = Do("click " + Row + "0/ChallengeButton OnBtnChallenge", "挑战成功");
        }
        finally
        {
            Console.SetError(err);
        }
        Assert.Contains("MagicTowerCombatUIBehavior", screen);
        Assert.DoesNotContain("Exception", log.ToString());
        // Switching to another list and back reloads list 1 with the swapped order.
        Load("set " + R + "RankLeftMenu0 true");
        screen = Load("set " + R + "RankLeftMenu1 true");
        Assert.Contains(Row + "0/NameLabel \"攻擂\"", screen);
        Assert.Contains(Row + "1/NameLabel \"守擂\"", screen);

        TowerShopTests.WalkTo(7, 4);
        // Clicking (7, 5) from (7, 4) enters the copy, whose label shows floor 1001.
        Do("click MagicTowerMainWnd/CellContainer/ItemGrid/" + (5 * MagicTowerUtils.TowerWidth + 7) + " OnClickItem", "第 1001 层");
        Load("click MagicTowerMainWnd/MenuRoot/FightRankButton OnBtnFightRank");
        Assert.Contains(Row + "1/NameLabel", Load("set " + R + "RankLeftMenu1 true"));
        // Inside a copy, challenges are refused with a message.
        Assert.Contains("秘境中无法进行挑战！", Do("click " + Row + "1/ChallengeButton OnBtnChallenge"));
    }

    /// <summary>Carries the role's first pet into battle, as the package window does; returns it.</summary>
    static ItemPet CarryFirstPet()
    {
        // Takes the first item of the pet package, which must be a pet.
        ItemPet pet = (ItemPet)new List<Item>(RolePetPackage.Instance.getAllItems())[0];
        RolePetPackage.Instance.carry(RoleMagicTower.Instance.Uuid, pet.ItemUuid);
        // Waits up to 100 frames for the carry to show in the pet's data; the pet is returned
        // either way.
        for (int i = 0; i < 100 && !pet.petData.carry; i++)
        {
            Host.Execute("wait 1");
        }
        return pet;
    }

    [Fact]
    public void RankedPlayerShowsItsStatsActiveSkillsWeaponsAndCarriedPets()
    {
        OpenRanking("13911000014", "全能");
        CarryFirstPet();
        Assert.Contains(R + "ChallengeButton (button)", Load("set " + R + "RankLeftMenu2 true"));
        Do("click " + R + "ChallengeButton OnBtnChallenge", Row + "0/NameLabel \"全能\"");
        // Row 0's pop menu has "view info" as its first entry.
        Do("click " + Row + "0 OnClickItem", "MagicTowerPopMenu/m_ItemGrid/0/m_BtnLabel \"查看信息\"");
        string screen = Do("click MagicTowerPopMenu/m_ItemGrid/0 OnBtnClick", Info + "InfoMenu/activate/HpLabel \"100/100\"");
        Assert.Contains(Info + "InfoMenu/activate/MpLabel \"20/100\"", screen);
        Assert.Contains(Info + "InfoMenu/activate/HAttackLabel \"20\"", screen);
        // The pet tab starts off; only the info tab is active.
        Assert.Contains(Info + "PetMenu (off)", screen);

        screen = Do("set " + Info + "SkillMenu true");
        Assert.Contains(Info + "SkillMenu/activate/ItemContainer/ItemGrid/1/NameLabel \"火球\"", screen);
        // Grid slot 0 is not basic attack, and the info tab's content is gone once the skill tab
        // is on.
        Assert.DoesNotContain("ItemGrid/0/NameLabel \"普通攻击\"", screen);
        Assert.DoesNotContain(Info + "InfoMenu/activate", screen);
        screen = Do("set " + Info + "WeaponMenu true");
        Assert.Contains(Info + "WeaponMenu/activate/ItemContainer/ItemGrid/0/DescLabel \"单手剑，物理攻击+10\"", screen);
        screen = Do("set " + Info + "PetMenu true");
        Assert.Contains(Info + "PetMenu/activate/ItemContainer/ItemGrid/0/NameLabel \"小火龙\"", screen);
        // The third star is dim (alpha 0.40).
        Assert.Contains("StarFlags2 [star alpha 0.40]", screen);
        screen = Do("click " + Info + "PetMenu/activate/ItemContainer/ItemGrid/0 OnClickItem", "MagicTowerPetInfoWnd/AgilityLabel");
        Assert.Contains("MagicTowerPetInfoWnd/SkillContainer/ItemGrid/2/NameLabel \"火球\"", screen);
        Assert.Contains("MagicTowerPetInfoWnd/HpLabel \"37/37\"", screen);
        Assert.Contains("MagicTowerPetInfoWnd/MpLabel \"10/50\"", screen);
    }

    [Fact]
    public void PetRankingIsJoinedOnlyByACarriedPet()
    {
        OpenRanking("13911000015", "驯兽");
        ItemPet pet = CarryFirstPet();
        Assert.Contains(R + "ChallengeButton (button)", Load("set " + R + "RankLeftMenu3 true"));
        // The choose list offers at least two pets; entry 1 is not carried and is refused, while
        // entry 0, carried above, joins.
        Do("click " + R + "ChallengeButton OnBtnChallenge", "ChooseFromListUIBehavior/ItemContainer/ItemGrid/1");
        Assert.Contains("该魔宠未出战，无法进行角斗！", Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/1 OnBtnClick"));
        Do("click " + R + "ChallengeButton OnBtnChallenge", "ChooseFromListUIBehavior/ItemContainer/ItemGrid/1");
        string screen = Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/0 OnBtnClick", R + "PetRankContainer/ItemGrid/0/NameLabel");
        Assert.Contains(R + "PetRankContainer/ItemGrid/0/NameLabel \"小火龙\"", screen);
        Assert.Contains(R + "PetRankContainer/ItemGrid/0/OwnerNameLabel \"驯兽\"", screen);
        Do("click " + R + "PetRankContainer/ItemGrid/0 OnClickItem", "查看信息");
        screen = Do("click MagicTowerPopMenu/m_ItemGrid/0 OnBtnClick", "MagicTowerPetInfoWnd/AgilityLabel");
        Assert.Contains("MagicTowerPetInfoWnd/SkillContainer/ItemGrid/2/NameLabel \"火球\"", screen);
    }

    [Fact]
    public void ReachingTheTopFloorEntersTheCompleteGameRanking()
    {
        TowerShopTests.EnterTower("13911000016", "通关者");
        // Clicking (28, 17) takes the hero up to floor 2.
        Do("click MagicTowerMainWnd/CellContainer/ItemGrid/" + (17 * MagicTowerUtils.TowerWidth + 28) + " OnClickItem", "第 2 层");
        Load("click MagicTowerMainWnd/MenuRoot/FightRankButton OnBtnFightRank");
        Load("set " + R + "RankTopMenu3 true");
        string screen = Load("set " + R + "RankLeftMenu5 true");
        // the other tests' heroes that reached the top floor may stand before it
        string row = R + "CompleteGameRankContainer/ItemGrid/" + Regex.Match(screen, "ItemGrid/(\\d+)/NameLabel \"通关者\"").Groups[1].Value;
        // The finish date is today's local date in yyyy-MM-dd form.
        Assert.Contains(row + "/DateLabel \"" + DateTime.Now.ToString("yyyy-MM-dd") + "\"", screen);
        Do("click " + row + " OnClickItem", "查看信息");
        // Waits until the pet tab shows, whether it is on or off.
        screen = Do("click MagicTowerPopMenu/m_ItemGrid/0 OnBtnClick", Info + "PetMenu (");
        Assert.Contains(Info + "PetMenu (", screen);
    }
}

/*
 * Drives the running game from login into the tower to check the hero's sync messages, walking,
 * stairs, the windows that cells open, and path finding. EnterTower logs a new role in by phone,
 * enters, and returns the rendered map. Click turns (x, y) into a cell index on a grid 29 wide,
 * runs frames until the hero stops and then three more so the server's reply has landed.
 * Assertions read both the rendered text screen and live objects such as Hero. Each test uses its
 * own phone number so it gets a fresh role, and Dispose sends the game back to the login scene for
 * the next test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TowerTests : System.IDisposable
{
    const string A = "PrivateLoginUIBehavior/AutoLoginPanel";

    /// <summary>
    /// Runs once, before the class is first used, so every test finds the game already started.
    /// </summary>
    static TowerTests()
    {
        StartedGame.Ensure();
    }

    public void Dispose()
    {
        // xUnit calls this after each test, so the next test's phone login starts from the login
        // scene whatever this one left open.
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
    }

    /// <summary>
    /// Polls up to 100 single-frame waits and asserts nothing itself: if the message never comes,
    /// the assertion that follows fails instead.
    /// </summary>
    static void Wait(System.Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Host.Execute("wait 1");
        }
    }

    [Fact]
    public void EnteringTheTowerSyncsTheHeroAndTakingAnItemFillsThePackage()
    {
        LoginTests.PhoneLogin("13900000080");
        LoginTests.CreateRole("登塔");
        StartedGame.Until(A);
        List<MsgPlayerEnterMagicTower> entered = new List<MsgPlayerEnterMagicTower>();
        List<MsgMagicTowerExploreNode> explored = new List<MsgMagicTowerExploreNode>();
        // The handlers are kept in variables so the finally block removes exactly the delegates
        // that were registered.
        System.Action<MsgPlayerEnterMagicTower> onEnter = entered.Add;
        System.Action<MsgMagicTowerExploreNode> onExplore = explored.Add;
        // Both handlers are registered before the enter click, so the first enter message cannot
        // arrive unseen.
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)ServerMessageDef.SMSG_MAGICTOWER_PLAYER_ENTER_LEVEL, onEnter);
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)ProtoCommon.MagicTower.MSG_MTExploreNode, onExplore);
        try
        {
            LoginTests.Do("click " + A + "/EnterGameButton OnBtnEnterGame");
            Wait(() => entered.Count > 0);
            // The third component is the floor: the later entries read (1, 1, 2) on floor 2 and
            // (27, 17, 1) back on floor 1.
            Assert.Equal(new Vector3f(1, 1, 1), entered[0].enterPos);
            Assert.Equal(RoleMagicTower.Instance.Uuid, entered[0].uuid);
            Creature hero = Role.Instance.logicObject.GetComponent<Creature>();
            Assert.Equal(100, hero.HP);
            Assert.Equal(100, hero.MaxHP);
            Assert.Equal(1, RoleMagicTower.Instance.Level);
            Assert.False(hero.Die);

            // the potion at (3, 1) is two cells away: refused; one cell away: taken and explored
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerGainItem(new Vector3f(3, 1, 1)));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerPlayerMove(new List<Vector3f> { new Vector3f(2, 1, 1) }));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerGainItem(new Vector3f(3, 1, 1)));
            Wait(() => explored.Count > 0);
            // Exactly one explore node shows that the refused first take produced nothing.
            Assert.Single(explored);
            Assert.Equal(1, RolePackage.Instance.getItemCount(102000160));

            // up to floor 2 onto its down entry; the top floor has no floor above
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, true, new List<int>()));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, true, new List<int>()));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, false, new List<int>()));
            // Three enter messages in all: the first entry, the way up and the way down. The
            // second up request adds none.
            Wait(() => entered.Count > 2);
            Assert.Equal(new Vector3f(1, 1, 2), entered[1].enterPos);
            Assert.Equal(new Vector3f(27, 17, 1), entered[2].enterPos);
            // On re-entering floor 1, the node explored by the accepted take comes back in the
            // list.
            Assert.Equal(new List<int> { 102 }, entered[2].exploredNodes);
        }
        finally
        {
            // Removed even when an assertion fails, so messages from later tests do not land in
            // this test's lists.
            MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)ServerMessageDef.SMSG_MAGICTOWER_PLAYER_ENTER_LEVEL, onEnter);
            MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)ProtoCommon.MagicTower.MSG_MTExploreNode, onExplore);
        }
    }

    const string W = "MagicTowerMainWnd", Cells = W + "/CellContainer/ItemGrid/", Menu = W + "/MenuRoot/";

    /// <summary>Logs a new role in and enters the tower through the login window; returns the map's screen.</summary>
    static string EnterTower(string phone)
    {
        LoginTests.PhoneLogin(phone);
        // The name ends with the phone's last three digits, so each test's role has a different
        // name.
        LoginTests.CreateRole("塔" + phone.Substring(phone.Length - 3));
        StartedGame.Until(A);
        LoginTests.Do("click " + A + "/EnterGameButton OnBtnEnterGame");
        StartedGame.Until(W + "/LevelLabel");
        // The level label can show before the map has drawn, so two more frames pass before the
        // screen is read.
        Host.Execute("wait 2");
        return TextScreen.Render();
    }

    /// <summary>Clicks the cell, then runs frames until the hero stops and the server has answered.</summary>
    static string Click(int x, int y)
    {
        // The index is row-major: (10, 5) gives 5 * 29 + 10 = 155.
        LoginTests.Do("click " + Cells + (y * 29 + x) + " OnClickItem");
        // The 300-frame cap stops the loop if the hero never stops. The three extra frames give
        // the server's answer time to arrive.
        for (int i = 0; i < 300 && Hero.IsMoving; i++)
        {
            Host.Execute("wait 1");
        }
        Host.Execute("wait 3");
        return TextScreen.Render();
    }

    static MagicTowerPlayerItem Hero
    {
        get { return MagicTowerMainWnd.instance.PlayerItem; }
    }

    [Fact]
    public void MapShowsTheFloorAndTheHeroWalksAroundTheWall()
    {
        string screen = EnterTower("13900000081");
        Assert.Contains(W + "/LevelLabel \"第 1 层\"", screen);
        // Cell 36 is (7, 1), since 1 * 29 + 7 = 36.
        Assert.Contains(Cells + "36/ItemTexture <lottery>", screen);
        Assert.Contains(Menu + "PlayerInfoBar/HPLabel \"100/100\"", screen);
        Assert.DoesNotContain(Menu + "PlayerInfoBar/SP", screen);
        Assert.Equal(1, Hero.x);

        // (10, 5) lies in the wall of column 10, so the click leaves the hero where he stands.
        Click(10, 5);
        Assert.Equal(1, Hero.x);
        Assert.Equal(1, Hero.y);

        // round the wall of column 10 through its gap in rows 15-17: 10 + 14 + 14 cells, not a cell more
        Click(11, 1);
        Assert.Equal(11, Hero.x);
        Assert.Equal(1, Hero.y);
        Assert.False(Hero.IsMoving);

        // the server kept the walk: it hands over the boost potion two cells off the path only from next to it
        Click(4, 4);
        List<string> notices = new List<string>();
        System.Action<E_MagicTowerCenterNotice> onNotice = evt => notices.Add(evt.Content);
        EventManager.RegisterEventHandler(onNotice);
        Click(4, 5);
        EventManager.RemoveEventHandler(onNotice);
        Assert.Equal(new[] { "获得物品强化药剂*2！", "您获得了一瓶强化药剂，打开背包可以进行使用！" }, notices);
        // Cell 149 is (4, 5), since 5 * 29 + 4 = 149. Its texture is gone once the item has been
        // taken.
        Assert.DoesNotContain(Cells + "149/ItemTexture", TextScreen.Render());
    }

    [Fact]
    public void StairsGoDownAndUpWithinTheTower()
    {
        EnterTower("13900000082");
        // The stairs at (0, 1) lead down, but floor 1 has nothing below it: both the floor and the
        // hero stay put.
        Click(0, 1);
        Assert.Contains("第 1 层", TextScreen.Render());
        Assert.Equal(1, Hero.x);

        // The stairs at (28, 17) lead up, and the hero arrives at x = 1 on floor 2.
        Assert.Contains("第 2 层", Click(28, 17));
        Assert.Equal(1, Hero.x);
        // the sword found on floor 2 is a weapon: it goes to the weapon package, with its notice
        Click(5, 4);
        Assert.Contains("您获得了一个装备，打开背包可以进行使用！", Click(5, 5));
        // The same stairs on floor 2 are refused with a level requirement instead of leading up.
        Assert.Contains("请在达到100级后再来吧！", Click(28, 17));
        Assert.Contains("第 1 层", Click(0, 1));
        // Going down lands the hero at (27, 17), next to floor 1's up stairs.
        Assert.Equal(27, Hero.x);
        Assert.Equal(17, Hero.y);
    }

    [Fact]
    public void CellsOpenTheirWindowsAndMenusSwitch()
    {
        // the guide shows on the role's first entry only
        Assert.Contains("UI Root/MagicTowerGuideUIBehavior", EnterTower("13900000083"));
        LoginTests.Do("click MagicTowerGuideUIBehavior Hide");
        Assert.Contains("MagicTowerCopyInfoUIBehavior/RequireLevelLabel \"1 ~ 5\"", Click(7, 5));
        // From the start at (1, 1) the item at (4, 5) is out of reach, so the click opens its info
        // window instead of taking it.
        Assert.Contains("MagicTowerItemInfoUIBehavior/NameLabel \"强化药剂\"", Click(4, 5));

        LoginTests.Do("click " + Menu + "PlayerInfoBar OnBtnPlayerInfoBar");
        Assert.Contains("MagicTowerCombatInfoUIBehavior/HpLabel \"100/100\"", StartedGame.Until("MagicTowerCombatInfoUIBehavior"));
        Assert.Contains("MagicTowerChatWnd", LoginTests.Do("click " + Menu + "ChatButton OnBtnChat"));
        string screen = LoginTests.Do("click " + Menu + "HideMenusButton OnBtnHideMenus");
        Assert.Contains(W + "/HideMenusToggle (on)", screen);
        // Hiding the menus removes every line under MenuRoot from the screen.
        Assert.DoesNotContain(Menu, screen);
        Assert.Contains(Menu + "LeaveButton", LoginTests.Do("click " + W + "/ShowMenusButton OnBtnShowMenus"));
        Assert.Contains("PrivateLoginUIBehavior/AutoLoginPanel", LoginTests.Do("click " + Menu + "LeaveButton OnBtnLeave"));
        LoginTests.Do("click " + A + "/EnterGameButton OnBtnEnterGame");
        // Entering again with the same role after leaving shows no guide.
        Assert.DoesNotContain("MagicTowerGuideUIBehavior", StartedGame.Until(W + "/LevelLabel"));
    }

    [Fact]
    public void PathFindingTakesTheShortestWayOverWalkableCells()
    {
        EnterTower("13900000084");
        List<MagicTowerCellItem> cells = new List<MagicTowerCellItem>();
        // The list is filled in the same row-major order as the cell indices: 29 columns by 19
        // rows.
        for (int i = 0; i < 29 * 19; i++)
        {
            cells.Add(MagicTowerMainWnd.instance.GetCell(i % 29, i / 29));
        }
        // open floor: the Manhattan length, ending on the target and not holding the start
        List<MagicTowerCellItem> path = MagicTowerUtils.FindingPath(cells, 11, 2, 20, 9);
        // From (11, 2) to (20, 9): 9 + 7 = 16 steps.
        Assert.Equal(16, path.Count);
        Assert.Same(cells[9 * 29 + 20], path[path.Count - 1]);
        Assert.DoesNotContain(cells[2 * 29 + 11], path);
        // monsters and items block the way until explored; the wall has no way through
        Assert.Equal(4, MagicTowerUtils.FindingPath(cells, 5, 2, 5, 4).Count);
        cells[3 * 29 + 5].Explored = true;
        Assert.Equal(2, MagicTowerUtils.FindingPath(cells, 5, 2, 5, 4).Count);
        // (10, 5) is in the wall, so there is no path. A start equal to the target gives an empty
        // path, because the start is never part of it.
        Assert.Empty(MagicTowerUtils.FindingPath(cells, 1, 1, 10, 5));
        Assert.Empty(MagicTowerUtils.FindingPath(cells, 1, 1, 1, 1));
        Assert.True(cells[1 * 29 + 7].canMoveTo);
        Assert.False(cells[1 * 29 + 3].canMoveTo);

        // The hero is at (1, 1): (2, 1) touches his side, while the diagonal (2, 2) does not count
        // as a neighbour.
        Assert.True(MagicTowerUtils.isNeighbour(Hero, cells[1 * 29 + 2]));
        Assert.False(MagicTowerUtils.isNeighbour(Hero, cells[2 * 29 + 2]));
    }
}

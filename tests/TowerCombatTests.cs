/*
 * Drives the tower client through its windows the way a player would, and checks fights, monster
 * info, the attribute window, hero death and revive, and entering and leaving a copy. Each test
 * instance registers handlers that append every enter-tower and explore-node message to `got`.
 * Waits can then key on the message count, and assertions can read a given message by its index.
 * Enter logs in a fresh role and waits for the first enter message. WalkTo, Hit and Box click
 * cells or dialog buttons and then poll frames through Wait. Dispose removes the handlers and
 * calls Restart, so each test starts from the login scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Fights, monster info, attributes, death and copies as a user plays them on the map, with the server stand-in.</summary>
public class TowerCombatTests : System.IDisposable
{
    const string C = "MagicTowerCombatUIBehavior";
    /// <summary>
    /// Every enter and explore message received while this instance lives, in arrival order. Enter
    /// leaves the initial enter message at index 0, so a test's first explore or re-entry message
    /// is got[1].
    /// </summary>
    readonly List<object> got = new List<object>();
    /// <summary>
    /// Kept in fields so that Dispose removes the same delegates the constructor registered.
    /// </summary>
    readonly System.Action<MsgPlayerEnterMagicTower> onEnter;
    readonly System.Action<MsgMagicTowerExploreNode> onExplore;
    /// <summary>
    /// Set by Application.quitting; the death test reads it to see that a refused revive quits the
    /// game.
    /// </summary>
    bool quit;

    static TowerCombatTests()
    {
        // Runs once for the class, before the first test instance is built.
        StartedGame.Ensure();
    }

    public TowerCombatTests()
    {
        onEnter = got.Add;
        onExplore = got.Add;
        // xUnit builds a new instance for each test, so these registrations last for one test
        // only.
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)MessageId.MID_MsgPlayerEnterMagicTower, onEnter);
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)MessageId.MID_MsgMagicTowerExploreNode, onExplore);
        Application.quitting += OnQuit;
    }

    public void Dispose()
    {
        MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)MessageId.MID_MsgPlayerEnterMagicTower, onEnter);
        MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)MessageId.MID_MsgMagicTowerExploreNode, onExplore);
        Application.quitting -= OnQuit;
        // Leaves the login scene with no tower state, whatever the test did or where it failed.
        Restart();
    }

    void OnQuit()
    {
        quit = true;
    }

    /// <summary>As a restart leaves it: in the login scene with no tower role nor logic objects.</summary>
    internal static void Restart()
    {
        // Clears the tower role before the scene change, then destroys every logic object left
        // over from the previous role.
        RoleMagicTower.Instance = null;
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        // Enumerates a copy, so the loop still holds if Destroy takes the object out of
        // AllLogicObjects.
        foreach (LogicObject obj in new List<LogicObject>(LogicObjectManager.instance.AllLogicObjects.Values))
        {
            obj.Destroy();
        }
    }

    /// <summary>
    /// Runs one-frame waits until done is true, at most 200 of them. It never asserts, so a timeout
    /// only shows up in the assertions that follow. If done is already true, no frame runs.
    /// </summary>
    static void Wait(System.Func<bool> done)
    {
        for (int i = 0; i < 200 && !done(); i++)
        {
            Host.Execute("wait 1");
        }
    }

    /// <summary>
    /// Floor defaults to 1; copies use their own floor ids, such as 1001.
    /// </summary>
    static Vector3f At(int x, int y, int floor = 1)
    {
        return new Vector3f(x, y, floor);
    }

    static Creature Hero
    {
        // Looked up on every read, so it follows the current role after a restart or revive.
        get { return Role.Instance.logicObject.GetComponent<Creature>(); }
    }

    static string Text(string path)
    {
        // Transform.Find returns null for a missing path, so a wrong path fails here with a null
        // reference instead of returning text.
        return UIManager.Root.Find(path).GetComponent<UILabel>().text;
    }

    static string Click(int x, int y)
    {
        // Cells are numbered row by row: index = y * TowerWidth + x. Returns the screen text from
        // the click, which the copy test searches for the refusal message.
        return LoginTests.Do("click MagicTowerMainWnd/CellContainer/ItemGrid/" + (y * MagicTowerUtils.TowerWidth + x) + " OnClickItem");
    }

    /// <summary>Clicks the cell and runs frames until the hero stands on it.</summary>
    static void WalkTo(int x, int y)
    {
        Click(x, y);
        // The player item is fetched once; the lambda polls its position and IsMoving on each
        // frame.
        MagicTowerPlayerItem hero = MagicTowerMainWnd.instance.PlayerItem;
        // If the cell can't be reached, Wait gives up after 200 frames and the caller's assertions
        // report it.
        Wait(() => !hero.IsMoving && hero.x == x && hero.y == y);
    }

    /// <summary>Clicks the monster and runs frames until the fight is won (the cell explored) or lost.</summary>
    void Hit(int x, int y)
    {
        // A win adds an explore message, and a loss sets Die; either one ends the wait.
        int count = got.Count;
        Click(x, y);
        Wait(() => got.Count > count || Hero.Die);
    }

    static string Box(int button)
    {
        // Rendered before the click, so the returned text still holds the dialog's prompt. Button
        // n is the child Buttons(n-1) with handler OnBtn(n); Box(1) clicks Buttons0 OnBtn1.
        string screen = TextScreen.Render();
        LoginTests.Do("click MessageBoxUIBehavior/Buttons" + (button - 1) + " OnBtn" + button);
        return screen;
    }

    /// <summary>A new role in the tower on floor 1 (the hero at 1, 1).</summary>
    void Enter(string phone)
    {
        // Restarts first, so a role from an earlier test can't leave its map or logic objects
        // behind.
        Restart();
        LoginTests.PhoneLogin(phone);
        // The name takes the phone's last two digits: "13900000091" gives 斗士91, which the combat
        // log assertions expect.
        LoginTests.CreateRole("斗士" + phone.Substring(9));
        StartedGame.Until("AutoLoginPanel");
        LoginTests.Do("click PrivateLoginUIBehavior/AutoLoginPanel/EnterGameButton OnBtnEnterGame");
        // Waits for the initial enter message and for the hero sprite to show on the map.
        Wait(() => got.Count > 0 && MagicTowerMainWnd.instance.PlayerItem.gameObject.activeSelf);
    }

    static string Log()
    {
        // The true argument includes inactive labels; the text comes back in grid order, one line
        // per log entry.
        return string.Join("\n", System.Array.ConvertAll(MagicTowerCombatUIBehavior.instance.CombatLogContainer.ItemGrid.GetComponentsInChildren<UILabel>(true), l => l.text));
    }

    [Fact]
    public void HittingTheSlimeNextToTheHeroFightsItThenTheWindowClosesAndAResetClearsTheFloor()
    {
        Enter("13900000091");
        // (4, 3) is next to the slime at (5, 3), so the click on it starts a fight instead of a
        // walk.
        WalkTo(4, 3);
        Hit(5, 3);
        // got[0] is the entry message, so the explore message that marks the won fight is got[1].
        Assert.Equal(At(5, 3), ((MsgMagicTowerExploreNode)got[1]).pos);
        Assert.Equal(string.Join("\n", new[]
        {
            "[ff0000]斗士91使用了技能普通攻击。[-]", "[0000ff]史莱姆·怪受到了伤害，生命值-17。[-]",
            "[0000ff]史莱姆·怪使用了技能吸魔。[-]", "[ff0000]斗士91受到了伤害，生命值-2。[-]", "[ff0000]斗士91受到了伤害，魔法值-5。[-]",
            "[ff0000]斗士91使用了技能普通攻击。[-]", "[0000ff]史莱姆·怪受到了伤害，生命值-13。[-]", "[0000ff]史莱姆·怪战败死亡。[-]",
        }), Log());
        // Worked from the log: the hero starts at 100/100 HP and loses 2, giving 98. It starts
        // with 20 MP, as the attribute window shows at level 1, and loses 5 to the drain, giving
        // 15. The slime's 17 + 13 damage empties its 30 HP, giving 0/30.
        Assert.Equal("98/100", Text(C + "/PlayerInfo/HpLabel"));
        Assert.Equal("15/100", Text(C + "/PlayerInfo/MpLabel"));
        Assert.Equal("0/30", Text(C + "/EnemyInfo/HpLabel"));
        Assert.Equal(98, Hero.HP);
        // Only one logic object remains once the slime's object is gone.
        Assert.Single(LogicObjectManager.instance.AllLogicObjects);
        Assert.True(MagicTowerMainWnd.instance.GetCell(5, 3).Explored);

        // the fight is over once the map has the explored cell: the close button closes
        LoginTests.Do("click " + C + "/CloseButton OnClickHide");
        Assert.False(UIBehavior.IsShow<MagicTowerCombatUIBehavior>());

        // the top floor's reset (sent from its dialog at level 100): back on floor 1, nothing explored
        RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerReset());
        Wait(() => got.Count > 2);
        Assert.Equal(At(1, 1), ((MsgPlayerEnterMagicTower)got[2]).enterPos);
        Assert.False(MagicTowerMainWnd.instance.GetCell(5, 3).Explored);
    }

    [Fact]
    public void AGroupWarnsOnceKillsTheHeroAndOnlyAPaidReviveBringsItBack()
    {
        Enter("13900000092");
        WalkTo(2, 6);
        // The monster at (2, 7) is next to the hero at (2, 6). Box(1) then accepts the one-time
        // group warning.
        Click(2, 7);
        Assert.Contains("攻击目标魔怪将吸引所有附近魔怪", Box(1));
        Wait(() => Hero.Die);
        Assert.False(UIBehavior.IsShow<MagicTowerCombatUIBehavior>());
        Assert.False(MagicTowerCombatUIBehavior.instance.EnemyInfo.gameObject.activeSelf);
        // The two enemies' order in the grid is not fixed, so the names are sorted before
        // comparing.
        string[] names = { Text(C + "/EnemyComp/WarpContainer/ItemGrid/0/NameLabel"), Text(C + "/EnemyComp/WarpContainer/ItemGrid/1/NameLabel") };
        System.Array.Sort(names);
        Assert.Equal(new[] { "史莱姆", "史莱姆1" }, names);
        Assert.Contains("[ff0000]斗士92战败死亡。[-]", Log());

        // no revive item, no diamonds: the revive is refused and the game quits
        Assert.Contains("花费100钻石可以复活", Box(1));
        Assert.Contains("钻石不足", Box(1));
        Assert.True(quit);
        Assert.True(Hero.Die);

        // with 100 diamonds from a code, the dialog that the map shows a dead hero revives it for them
        ((RoleInfoProxy)hcore.System.Instance.CreateProxy("RoleInfo", Role.Instance.Uuid)).useExchangeCode("WELCOME");
        Wait(() => Role.Instance.RoleData.diamond == 100);
        // Opening the scene with a dead hero brings up the revive dialog, and Box(1) accepts it.
        RoleScene.Instance.sendSimulationMessage(new MsgOpenMagicTowerScene());
        Wait(() => TextScreen.Render().Contains("MessageBoxUIBehavior"));
        Box(1);
        Wait(() => !Hero.Die);
        Assert.Equal(100, Hero.HP);
        Assert.Equal(0, Role.Instance.RoleData.diamond);

        // no second warning; this time the dead hero resets the role, which the next entry starts anew
        Click(2, 7);
        Wait(() => Hero.Die);
        // Box(2) declines the revive; the next two boxes confirm the reset and acknowledge that it
        // applies on restart.
        Assert.Contains("花费100钻石可以复活", Box(2));
        Assert.Contains("重置到初始状态", Box(1));
        Assert.Contains("游戏重启后生效", Box(1));
        // Counted before reopening, so the wait below looks only for the new enter message.
        int entered = got.Count;
        RoleScene.Instance.sendSimulationMessage(new MsgOpenMagicTowerScene());
        Wait(() => got.Count > entered && !Hero.Die);
        Assert.Equal(At(1, 1), ((MsgPlayerEnterMagicTower)got[got.Count - 1]).enterPos);
    }

    [Fact]
    public void AReviveItemIsUsedBeforeDiamonds()
    {
        Enter("13900000093");
        WalkTo(2, 1);
        // Picking up the item at (3, 1) puts one of item 102000160 in the package; the wait
        // confirms it arrived.
        Click(3, 1);
        Wait(() => RolePackage.Instance.getItemCount(102000160) == 1);
        WalkTo(2, 6);
        Click(2, 7);
        Box(1);
        Wait(() => Hero.Die);
        // With the item held, the death dialog offers the item instead of diamonds; accepting uses
        // it up, leaving a count of 0.
        Assert.Contains("是否消耗一个复活药水进行复活", Box(1));
        Wait(() => !Hero.Die);
        Assert.Equal(0, RolePackage.Instance.getItemCount(102000160));
    }

    [Fact]
    public void AFarMonstersInfoShowsItsAttributesAndSkills()
    {
        Enter("13900000094");
        // (3, 7) is not next to the hero at (1, 1), so the click opens the monster's info window
        // instead of a fight.
        Click(3, 7);
        Wait(() => UIBehavior.IsShow<MagicTowerMonsterInfoUIBehavior>());
        const string M = "MagicTowerMonsterInfoUIBehavior";
        Assert.Equal("史莱姆", Text(M + "/NameLabel"));
        Assert.Equal("5", Text(M + "/LevelLabel"));
        Assert.Equal("300", Text(M + "/HpLabel"));
        Assert.Equal("120", Text(M + "/HAttackLabel"));
        Assert.Equal("吸魔", Text(M + "/SkillContainer/ItemGrid/0/NameLabel"));
        Assert.Equal("5", Text(M + "/SkillContainer/ItemGrid/0/LevelLabel"));
        Assert.Equal("攻击并吸取目标的魔力冷却时间2秒。", Text(M + "/SkillContainer/ItemGrid/0/DescLabel"));
        Assert.Equal("普通攻击", Text(M + "/SkillContainer/ItemGrid/1/NameLabel"));
        MagicTowerMonsterInfoUIBehavior info = UIManager.Root.Find(M).GetComponent<MagicTowerMonsterInfoUIBehavior>();
        // A lit star has alpha 1 and an unlit one 0.4.
        Assert.Equal(new[] { 1f, 0.4f }, new[] { info.StarFlags[0].color.a, info.StarFlags[1].color.a });
    }

    [Fact]
    public void TheAttributeWindowShowsTheHerosAttributesFromTheTables()
    {
        Enter("13900000095");
        LoginTests.Do("click MagicTowerMainWnd/MenuRoot/PlayerInfoBar OnBtnPlayerInfoBar");
        Wait(() => UIBehavior.IsShow<MagicTowerCombatInfoUIBehavior>());
        const string I = "MagicTowerCombatInfoUIBehavior";
        Assert.Equal("1", Text(I + "/LevelLabel"));
        Assert.Equal("100/100", Text(I + "/HpLabel"));
        Assert.Equal("20", Text(I + "/HAttackLabel"));
        Assert.Equal("10", Text(I + "/AgilityLabel"));
        Assert.True(UIManager.Root.Find(I + "/LevelUpButton").gameObject.activeSelf);

        // level 1 is raised by crystals alone: 10 reach its MaxPower; level 2 is manual: 20 more stop at 399, and the
        // level-up window asks for its revive potion, picked up at (3, 1)
        const string L = "click MagicTowerLevelUpUIBehavior/LevelUpButton OnBtnLevelUp";
        // At level 1 the level-up button only points the player to absorbing crystals.
        LoginTests.Do("click " + I + "/LevelUpButton OnClickLevelUp");
        Assert.Contains("请前往道具包裹吸收魔晶进行升级！", LoginTests.Do(L));
        // Ten of item 102000001 used on the tower role raise it to level 2; the next 20 fill MP to
        // the 399 shown, but level 2 also needs an item.
        RolePackage.Instance.useItem(102000001, 10, RoleMagicTower.Instance.Uuid, -1, -1, null);
        Wait(() => Text(I + "/LevelLabel") == "2");
        RolePackage.Instance.useItem(102000001, 20, RoleMagicTower.Instance.Uuid, -1, -1, null);
        Wait(() => Text(I + "/MpLabel") == "20/399");
        LoginTests.Do("click " + I + "/LevelUpButton OnClickLevelUp");
        Assert.Contains("当前升级所需物品不足！", LoginTests.Do(L));
        // Fetching the item from (3, 1) lets the level-up window's button succeed, reaching level
        // 3 with attack 80 and using the item up.
        WalkTo(2, 1);
        Click(3, 1);
        Wait(() => RolePackage.Instance.getItemCount(102000160) == 1);
        LoginTests.Do("click " + I + "/LevelUpButton OnClickLevelUp");
        LoginTests.Do(L);
        Wait(() => Text(I + "/LevelLabel") == "3");
        Assert.Equal("80", Text(I + "/HAttackLabel"));
        Assert.Equal(0, RolePackage.Instance.getItemCount(102000160));

        // a ranked creature's attributes, from its GameObject row at the level its attributes say
        hcore.Packet combat = null;
        hcore.NetOutStream level = new hcore.NetOutStream();
        // A count-prefixed attribute list with one entry: Level = 5 for the creature with id 101.
        level.WriteCount(1);
        hcore.Serializer.Save(level, AttributeTypeDef.Level, typeof(int), 5);
        // The callback runs on a later frame, so the test waits until it has filled `combat`. The
        // 300 MaxHP matches the level 5 slime's HP shown in the info window.
        RoleScene.Instance.queryCombatInfoByAttr(101, new hcore.NetBuffer(level.ToArray()), b =>
        {
            combat = new hcore.Packet();
            combat.Load(b);
        });
        Wait(() => combat != null);
        Assert.Equal(300, combat.Get<int>(CombatAttrTypeDef.MaxHP));
    }

    [Fact]
    public void ACopyIsEnteredOnlyWithinItsLevelRangeAndLeftByItsStairs()
    {
        Enter("13900000096");
        WalkTo(8, 5);
        // The copy entrance at (9, 5) refuses the level 1 hero, and the click returns the refusal
        // text.
        Assert.Contains("当前等级太低", Click(9, 5));
        // The entrance at (7, 5) admits the hero, who arrives at (1, 1) on floor 1001.
        Click(7, 5);
        Wait(() => got.Count > 1);
        Assert.Equal(At(1, 1, 1001), ((MsgPlayerEnterMagicTower)got[1]).enterPos);
        Assert.Equal("1号秘境", Text("MagicTowerMainWnd/LevelLabel"));
        // The stairs at (0, 1) lead back out to (8, 5) on floor 1, the cell the hero left from.
        Click(0, 1);
        Wait(() => got.Count > 2);
        Assert.Equal(At(8, 5), ((MsgPlayerEnterMagicTower)got[2]).enterPos);
    }
}

using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Fights, monster info, attributes, death and copies through the started program and the server stand-in. The map
/// window is not in the build yet: each job is started as its cell click does, with the message it sends.
/// </summary>
public class TowerCombatTests : System.IDisposable
{
    const string C = "MagicTowerCombatUIBehavior";
    readonly List<object> got = new List<object>();
    readonly System.Action<MsgPlayerEnterMagicTower> onEnter;
    readonly System.Action<MsgMagicTowerExploreNode> onExplore;

    static TowerCombatTests()
    {
        StartedGame.Ensure();
    }

    public TowerCombatTests()
    {
        onEnter = got.Add;
        onExplore = got.Add;
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)MessageId.MID_MsgPlayerEnterMagicTower, onEnter);
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)MessageId.MID_MsgMagicTowerExploreNode, onExplore);
    }

    public void Dispose()
    {
        MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)MessageId.MID_MsgPlayerEnterMagicTower, onEnter);
        MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)MessageId.MID_MsgMagicTowerExploreNode, onExplore);
        Restart();
    }

    /// <summary>As a restart leaves it: in the login scene with no tower role nor logic objects.</summary>
    static void Restart()
    {
        RoleMagicTower.Instance = null;
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        foreach (LogicObject obj in new List<LogicObject>(LogicObjectManager.instance.AllLogicObjects.Values))
        {
            obj.Destroy();
        }
    }

    static void Wait(System.Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Host.Execute("wait 1");
        }
    }

    static void Send(object msg)
    {
        RoleScene.Instance.sendSimulationMessage(msg);
    }

    static Vector3f At(int x, int y, int floor = 1)
    {
        return new Vector3f(x, y, floor);
    }

    /// <summary>A new role in the tower on floor 1, then standing at (x, y); what the server sends is kept in got.</summary>
    void Enter(string phone, int x, int y)
    {
        Restart();
        LoginTests.PhoneLogin(phone);
        LoginTests.CreateRole("斗士" + phone.Substring(9));
        StartedGame.Until("AutoLoginPanel");
        LoginTests.Do("click PrivateLoginUIBehavior/AutoLoginPanel/EnterGameButton OnBtnEnterGame");
        Wait(() => got.Count > 0);
        Send(new MsgMagicTowerPlayerMove(new List<Vector3f> { At(x, y) }));
    }

    static string Log()
    {
        return string.Join("\n", System.Array.ConvertAll(MagicTowerCombatUIBehavior.instance.CombatLogContainer.ItemGrid.GetComponentsInChildren<UILabel>(true), l => l.text));
    }

    static Creature Hero
    {
        get { return Role.Instance.logicObject.GetComponent<Creature>(); }
    }

    static string Text(string path)
    {
        return UIManager.Root.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>Hits the monster at (x, y) and runs frames until the fight has been told.</summary>
    void Hit(int x, int y)
    {
        int explored = got.Count;
        Send(new MsgMagicTowerHitMonster(At(x, y)));
        Wait(() => got.Count > explored || Hero.Die);
    }

    [Fact]
    public void HittingTheSlimeNextToTheHeroFightsItThenTheWindowClosesAndAResetClearsTheFloor()
    {
        Enter("13900000091", 4, 3);
        Send(new MsgMagicTowerHitMonster(At(6, 3)));
        Hit(5, 3);
        Assert.Equal(At(5, 3), ((MsgMagicTowerExploreNode)got[1]).pos);
        Assert.Equal(string.Join("\n", new[]
        {
            "[ff0000]斗士91使用了技能普通攻击。[-]", "[0000ff]史莱姆·怪受到了伤害，生命值-17。[-]",
            "[0000ff]史莱姆·怪使用了技能吸魔。[-]", "[ff0000]斗士91受到了伤害，生命值-2。[-]", "[ff0000]斗士91受到了伤害，魔法值-5。[-]",
            "[ff0000]斗士91使用了技能普通攻击。[-]", "[0000ff]史莱姆·怪受到了伤害，生命值-13。[-]", "[0000ff]史莱姆·怪战败死亡。[-]",
        }), Log());
        Assert.Equal("98/100", Text(C + "/PlayerInfo/HpLabel"));
        Assert.Equal("15/20", Text(C + "/PlayerInfo/MpLabel"));
        Assert.Equal("0/30", Text(C + "/EnemyInfo/HpLabel"));
        Assert.Equal(98, Hero.HP);
        Assert.Single(LogicObjectManager.instance.AllLogicObjects);

        // the close button works once the fight is over (the map's explore handler says so)
        LoginTests.Do("click " + C + "/CloseButton OnClickHide");
        Assert.False(UIBehavior.IsShow<MagicTowerCombatUIBehavior>());

        Send(new MsgMagicTowerReset());
        Wait(() => got.Count > 2);
        Assert.Equal(At(1, 1), ((MsgPlayerEnterMagicTower)got[2]).enterPos);
        Assert.Empty(((MsgPlayerEnterMagicTower)got[2]).exploredNodes);
    }

    [Fact]
    public void TheHeroFallsToAGroupThenRevivesOnlyWhenItCanPay()
    {
        Enter("13900000092", 14, 3);
        Hit(15, 3);
        Assert.True(Hero.Die);
        Assert.False(UIBehavior.IsShow<MagicTowerCombatUIBehavior>());
        Assert.False(MagicTowerCombatUIBehavior.instance.EnemyInfo.gameObject.activeSelf);
        string[] names = { Text(C + "/EnemyComp/WarpContainer/ItemGrid/0/NameLabel"), Text(C + "/EnemyComp/WarpContainer/ItemGrid/1/NameLabel") };
        System.Array.Sort(names);
        Assert.Equal(new[] { "史莱姆", "史莱姆1" }, names);
        Assert.Contains("[ff0000]斗士92战败死亡。[-]", Log());
        Assert.Single(got);

        // no revive item and no diamonds: refused; with 100 diamonds from a code: revived for them
        Send(new MsgMagicTowerRelive(true));
        Host.Execute("wait 10");
        Assert.True(Hero.Die);
        ((RoleInfoProxy)hcore.System.Instance.CreateProxy("RoleInfo", Role.Instance.Uuid)).useExchangeCode("WELCOME");
        Wait(() => Role.Instance.RoleData.diamond == 100);
        Send(new MsgMagicTowerRelive(true));
        Wait(() => !Hero.Die);
        Assert.Equal(100, Hero.HP);
        Assert.Equal(0, Role.Instance.RoleData.diamond);
    }

    [Fact]
    public void AReviveItemIsUsedBeforeDiamondsAndAResetStartsTheTowerAnew()
    {
        Enter("13900000093", 2, 1);
        Send(new MsgMagicTowerGainItem(At(3, 1)));
        Wait(() => got.Count > 1);
        Send(new MsgMagicTowerPlayerMove(new List<Vector3f> { At(14, 3) }));
        Hit(15, 3);
        Send(new MsgMagicTowerRelive(true));
        Wait(() => !Hero.Die);
        Assert.Equal(0, RolePackage.Instance.getItemCount(102000160));

        Hit(15, 3);
        Send(new MsgMagicTowerRelive(false));
        Send(new MsgOpenMagicTowerScene());
        Wait(() => got.Count > 2);
        Assert.Equal(At(1, 1), ((MsgPlayerEnterMagicTower)got[2]).enterPos);
        Assert.Empty(((MsgPlayerEnterMagicTower)got[2]).exploredNodes);
        Assert.Equal(100, Hero.HP);
    }

    [Fact]
    public void AFarMonstersInfoShowsItsAttributesAndSkills()
    {
        Enter("13900000094", 1, 1);
        Send(new MsgMagicTowerQueryMonsterInfo(107));
        Wait(() => UIBehavior.IsShow<MagicTowerMonsterInfoUIBehavior>());
        const string M = "MagicTowerMonsterInfoUIBehavior";
        Assert.Equal("史莱姆", Text(M + "/NameLabel"));
        Assert.Equal("5", Text(M + "/LevelLabel"));
        Assert.Equal("300", Text(M + "/HpLabel"));
        Assert.Equal("120", Text(M + "/HAttackLabel"));
        Assert.Equal("吸魔", Text(M + "/SkillContainer/ItemGrid/0/NameLabel"));
        Assert.Equal("5", Text(M + "/SkillContainer/ItemGrid/0/LevelLabel"));
        Assert.Equal("普通攻击", Text(M + "/SkillContainer/ItemGrid/1/NameLabel"));
        MagicTowerMonsterInfoUIBehavior info = UIManager.Root.Find(M).GetComponent<MagicTowerMonsterInfoUIBehavior>();
        Assert.Equal(new[] { 1f, 0.4f }, new[] { info.StarFlags[0].color.a, info.StarFlags[1].color.a });
    }

    [Fact]
    public void TheAttributeWindowShowsTheHerosAttributesFromTheTables()
    {
        Enter("13900000095", 1, 1);
        Send(new MsgQueryAttrInfo(RoleMagicTower.Instance.Uuid));
        Wait(() => UIBehavior.IsShow<MagicTowerCombatInfoUIBehavior>());
        const string I = "MagicTowerCombatInfoUIBehavior";
        Assert.Equal("1", Text(I + "/LevelLabel"));
        Assert.Equal("100/100", Text(I + "/HpLabel"));
        Assert.Equal("20", Text(I + "/HAttackLabel"));
        Assert.Equal("10", Text(I + "/AgilityLabel"));
        Assert.True(UIManager.Root.Find(I + "/LevelUpButton").gameObject.activeSelf);

        // a ranked creature's attributes, from its GameObject row at the level its attributes say
        hcore.Packet combat = null;
        hcore.NetOutStream level = new hcore.NetOutStream();
        level.WriteCount(1);
        hcore.Serializer.Save(level, AttributeTypeDef.Level, typeof(int), 5);
        ((RoleSceneProxy)hcore.System.Instance.CreateProxy("RoleScene", Role.Instance.Uuid)).queryCombatInfoByAttr(101, new hcore.NetBuffer(level.ToArray()), b =>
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
        Enter("13900000096", 8, 5);
        Send(new MsgMagicTowerEnterCopy(Role.Instance.logicObjectId, At(9, 5), 1002, new List<int>()));
        Send(new MsgMagicTowerEnterCopy(Role.Instance.logicObjectId, At(7, 5), 1001, new List<int>()));
        Wait(() => got.Count > 1);
        Assert.Equal(At(1, 1, 1001), ((MsgPlayerEnterMagicTower)got[1]).enterPos);
        Send(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, false, new List<int>()));
        Wait(() => got.Count > 2);
        Assert.Equal(At(8, 5), ((MsgPlayerEnterMagicTower)got[2]).enterPos);
    }
}

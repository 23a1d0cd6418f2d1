/*
 * Plays the magic-tower package window through the same command lines and screen text as the login
 * tests. Each test logs in a new phone, creates a role, enters the tower and opens the package,
 * then works one tab's items through pop-up menus, dialogs and choose lists. Do runs a command and
 * steps until the expected text shows. Menu finds a pop-up entry by its label, Without waits for
 * text to vanish, and Notice builds a pop-up notice line. Expected counts and texts follow from
 * the items a new role is given, such as 30 of the first tool.
 */
using UnityEngine;
using Xunit;

/// <summary>The package window and its tabs, played through the started program against the server stand-in; each
/// test plays a new role entering the tower with the stand-in's starting items.</summary>
public class PackageTests : System.IDisposable
{
    /// <summary>
    /// Each grid path ends in a slash so a row index can follow, as in T + "1" for the second tool
    /// row; OK confirms the message box.
    /// </summary>
    const string P = "MagicTowerPackageUIBehavior", T = P + "/ToolMenu/activate/ItemContainer/ItemGrid/", W = P + "/WeaponMenu/activate/ItemContainer/ItemGrid/",
        S = P + "/SkillMenu/activate/ItemContainer/ItemGrid/", PE = P + "/PetMenu/activate/ItemContainer/ItemGrid/", OK = "click MessageBoxUIBehavior/Buttons0 OnBtn1";

    static PackageTests()
    {
        StartedGame.Ensure();
    }

    /// <summary>Back to the login scene, as the other tests find the program.</summary>
    public void Dispose()
    {
        // Leaves the tower for the login scene after every test, with one wait for the change to
        // show.
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        Host.Execute("wait 1");
    }

    /// <summary>Runs the action, then frames until the screen shows the text; returns the screen.</summary>
    static string Do(string line, string expect = null)
    {
        LoginTests.Do(line);
        // Without an expected text, the loop waits for a newline, and Contains with an empty
        // string passes on any screen.
        string screen = StartedGame.Until(expect ?? "\n");
        Assert.Contains(expect ?? "", screen);
        return screen;
    }

    /// <summary>Opens the row's menu and clicks its entry.</summary>
    static string Menu(string row, string entry, string expect = null)
    {
        Do("click " + row + " OnClickItem", "MagicTowerPopMenu");
        // The loop has no bound of its own. It ends on the entry with the given label, or on the
        // assertion once row i has no active label, so entries are read in grid order from 0.
        for (int i = 0; ; i++)
        {
            Transform label = UIManager.Root.Find("MagicTowerPopMenu/m_ItemGrid/" + i + "/m_BtnLabel");
            Assert.True(label != null && label.gameObject.activeInHierarchy, "no menu entry " + entry);
            if (label.GetComponent<UILabel>().text == entry)
            {
                return Do("click MagicTowerPopMenu/m_ItemGrid/" + i + " OnBtnClick", expect);
            }
        }
    }

    /// <summary>Runs frames until the screen no longer shows the text, for up to 5 s; returns the screen.</summary>
    static string Without(string text)
    {
        // Gives up after 150 waits and then fails on the assertion if the text is still shown.
        for (int i = 0; i < 150 && TextScreen.Render().Contains(text); i++)
        {
            Host.Execute("wait 1");
        }
        Assert.DoesNotContain(text, TextScreen.Render());
        return TextScreen.Render();
    }

    static string Notice(string text)
    {
        // The notice path and quoted label as the screen text writes them.
        return "PopupNoticeUIBehavior/MessageLabel \"" + text + "\"";
    }

    /// <summary>A new role enters the tower from a new start (the last test's windows closed, the package made anew)
    /// and opens the package from the map's menu.</summary>
    static string Enter(string phone, string name)
    {
        // Every window is hidden and the package window destroyed, so the package is built anew
        // for this role and not shown with the last test's items.
        foreach (UIBehavior window in UIManager.Root.GetComponentsInChildren<UIBehavior>())
        {
            window.Hide();
        }
        Transform package = UIManager.Root.Find(P);
        if (package != null)
        {
            Object.Destroy(package.gameObject);
        }
        // Reset so that entering the tower sets up the new role.
        RoleMagicTower.Instance = null;
        LoginTests.PhoneLogin(phone);
        LoginTests.CreateRole(name);
        StartedGame.Until("PrivateLoginUIBehavior/AutoLoginPanel");
        // Each click waits for something that appears after it: entering waits for the map's
        // package button, and opening the package waits for the fourth tool row.
        Do("click PrivateLoginUIBehavior/AutoLoginPanel/EnterGameButton OnBtnEnterGame", "MagicTowerMainWnd/MenuRoot/PackageButton");
        return Do("click MagicTowerMainWnd/MenuRoot/PackageButton OnBtnPackage", T + "3/NameLabel");
    }

    /// <summary>The tabs whose panels the screen shows.</summary>
    static string Shown(string screen)
    {
        // A tab counts as shown when any path under its activate node is on the screen; the tests
        // use this to check that one panel is open after each switch.
        return string.Join(" ", System.Array.FindAll(new[] { "Tool", "Weapon", "Skill", "Pet" }, t => screen.Contains(P + "/" + t + "Menu/activate/")));
    }

    [Fact]
    public void PackageShowsFourTabsAndRedeemsDiamonds()
    {
        string screen = Enter("13900001001", "包裹甲");
        // A new role starts with 0 diamonds on the tool tab, category 1; the category-2 tool and
        // the second weapon position stay hidden until their toggles are set.
        Assert.Contains(P + "/DiamondLabel \"0\"", screen);
        Assert.Contains(P + "/ToolMenu (on)", screen);
        Assert.Contains(P + "/ToolMenu/activate/Category1 (on)", screen);
        Assert.Contains(T + "0/CountLabel \"x30\"", screen);
        Assert.Contains(T + "3/NameLabel \"宝箱\"", screen);
        Assert.DoesNotContain("魔宠经验", screen);
        Assert.Equal("Tool", Shown(screen));
        screen = Do("set " + P + "/WeaponMenu true", W + "0/EquipedTag \"已装备\"");
        Assert.Contains(P + "/WeaponMenu/activate/Position0 (on)", screen);
        Assert.Contains(W + "1/DescLabel \"单手剑，物理攻击+15\"", screen);
        Assert.DoesNotContain("皮甲", screen);
        Assert.Equal("Weapon", Shown(screen));
        screen = Do("set " + P + "/SkillMenu true", S + "0/EquipedTag \"使用中\"");
        Assert.Contains(S + "2/DescLabel \"造成20点伤害\"", screen);
        Assert.Equal("Skill", Shown(screen));
        screen = Do("set " + P + "/PetMenu true", PE + "0/EquipButton \"出战\"");
        Assert.Equal("Pet", Shown(screen));
        Assert.Contains(PE + "1/StarFlags2 [star]", screen);
        // Star flags render as [star], with alpha 0.40 on the dead pet in row 2, which also shows
        // a relive button.
        Assert.Contains(PE + "2/StarFlags2 [star alpha 0.40]", screen);
        Assert.Contains(PE + "2/ReliveButton \"复活\"", screen);

        Do("set " + P + "/ToolMenu true", T + "0/");
        screen = Do("set " + P + "/ToolMenu/activate/Category2 true", T + "0/NameLabel \"魔宠经验\"");
        Assert.DoesNotContain(T + "1/", screen);
        Do("set " + P + "/WeaponMenu true", W + "0/");
        Assert.Contains(W + "0/NameLabel \"皮甲\"", Do("set " + P + "/WeaponMenu/activate/Position1 true"));

        // The diamond button shows a notice, and confirming it opens the code input; WELCOME then
        // raises the diamond label to 100.
        Do("click " + P + "/DiamondPanel/DiamondButton OnBtnDiamond", "可以获取钻石");
        Do(OK, "请输入兑换码");
        Do("set InputBoxUIBehavior/Input WELCOME");
        Do("click InputBoxUIBehavior OnBtnOk", P + "/DiamondLabel \"100\"");
    }

    [Fact]
    public void ItemsAreUsedOnceInBulkOnAPetOpenedAndSold()
    {
        Enter("13900001002", "包裹乙");
        // Using tool 1 asks for a target from the choose list; after the use its count reads 1.
        Menu(T + "1", "使用", "ChooseFromListUIBehavior/ItemContainer/ItemGrid/1/m_BtnLabel \"小火龙\"");
        Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/0 OnBtnClick", Notice("使用成功！物理攻击+5"));
        Assert.Contains(T + "1/CountLabel \"x1\"", Do("wait 1"));

        // Bulk absorption takes multiples of 10 only: 25 is refused with a notice, and 10 taken
        // from 30 leaves 20.
        Menu(T + "0", "批量吸收", "请输入吸收数量");
        Do("set InputBoxUIBehavior/Input 25");
        Do("click InputBoxUIBehavior OnBtnOk", Notice("魔晶只能以10个为单位进行吸收，请输入10的倍数！"));
        Menu(T + "0", "批量吸收");
        Do("set InputBoxUIBehavior/Input 10");
        Do("click InputBoxUIBehavior OnBtnOk", "选择目标");
        Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/1 OnBtnClick", Notice("吸收成功！"));
        Assert.Contains(T + "0/CountLabel \"x20\"", Do("wait 1"));

        // Opening the chest removes it from the list and adds items, so rows 1 and 2 read 3 and
        // 13.
        Menu(T + "3", "使用", Notice("使用成功！"));
        string screen = StartedGame.Until(T + "1/CountLabel \"x3\"");
        Assert.Contains(T + "2/CountLabel \"x13\"", screen);
        Assert.DoesNotContain("宝箱", screen);

        Assert.Contains("MagicTowerItemInfoUIBehavior/DescLabel \"物理攻击+5\"", Menu(T + "1", "详细信息"));
        // Selling tool 1 offers 5 gold, which then shows under category 2 as 5.
        Menu(T + "1", "出售", "出售该物品将获得金币*5，是否确定出售？");
        Do(OK, Notice("出售成功！"));
        screen = Do("set " + P + "/ToolMenu/activate/Category2 true", "NameLabel \"金币\"");
        Assert.Contains("CountLabel \"x5\"", screen);
    }

    [Fact]
    public void WeaponsAreWornEnhancedFusedAndSold()
    {
        Enter("13900001003", "武器甲");
        Do("set " + P + "/WeaponMenu true", W + "1/");
        // Equipping the second weapon moves it to row 0 and clears the tag from the other;
        // unequipping leaves both untagged, with the other weapon back at row 0.
        string screen = Do("click " + W + "1/EquipButton OnBtnEquip", W + "0/NameLabel \"铜剑\"");
        Assert.Contains(W + "0/EquipedTag \"已装备\"", screen);
        Assert.DoesNotContain(W + "1/EquipedTag", screen);
        screen = Menu(W + "0", "卸下", W + "0/NameLabel \"铁剑\"");
        Assert.DoesNotContain(W + "0/EquipedTag", screen);
        Assert.DoesNotContain(W + "1/EquipedTag", screen);

        // The cost label reads needed over held, so the 10 potions are traced step by step. One
        // takes the weapon to level 2, two more to level 3, leaving the 7 shown at fusion. Fusion
        // spends 4, level 4 spends 3, and the next step needs 4 with 0 held.
        screen = Menu(W + "0", "升级", "MagicTowerWeaponEnhanceUIBehavior/CostLabel \"强化药剂(1/10)\"");
        Assert.Contains("NextDescLabel \"单手剑，物理攻击+20\"", screen);
        Assert.Contains("RateLabel \"100%\"", screen);
        Do("click MagicTowerWeaponEnhanceUIBehavior/EnhanceButton OnBtnEnhance", Notice("装备升级成功！"));
        StartedGame.Until(W + "0/LevelLabel \"2\"");
        Menu(W + "0", "升级", "RateLabel \"90%\"");
        Do("click MagicTowerWeaponEnhanceUIBehavior/EnhanceButton OnBtnEnhance", W + "0/LevelLabel \"3\"");

        // Fusion is refused with no waste chosen and with the target chosen as its own waste. Row
        // 0 as waste previews level 3 at 81%, and the waste weapon then leaves the list.
        Menu(W + "1", "融合", "MagicTowerWeaponCombineUIBehavior/DescLabel \"单手剑，物理攻击+15\"");
        Do("click MagicTowerWeaponCombineUIBehavior/CombineButton OnBtnCombine", Notice("请选择消耗装备！"));
        Do("click MagicTowerWeaponCombineUIBehavior/ChooseButton OnBtnChooseWasteWeapon", "选择装备");
        Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/1 OnBtnClick", Notice("不能选择融合装备作为消耗装备！"));
        Do("click MagicTowerWeaponCombineUIBehavior/ChooseButton OnBtnChooseWasteWeapon", "选择装备");
        screen = Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/0 OnBtnClick", "MagicTowerWeaponCombineUIBehavior/NextLevelLabel \"3\"");
        Assert.Contains("CostLabel \"强化药剂(4/7)\"", screen);
        Assert.Contains("MagicTowerWeaponCombineUIBehavior/RateLabel \"81%\"", screen);
        Do("click MagicTowerWeaponCombineUIBehavior/CombineButton OnBtnCombine", Notice("装备融合成功！"));
        screen = StartedGame.Until(W + "0/LevelLabel \"3\"");
        Assert.DoesNotContain("铁剑", screen);
        // At its result level, the fusion window for the weapon shows an empty rate; the window is
        // hidden before enhancing again.
        Assert.Contains("MagicTowerWeaponCombineUIBehavior/RateLabel \"\"", Menu(W + "0", "融合", "MagicTowerWeaponCombineUIBehavior/LevelLabel \"3\""));
        Do("click MagicTowerWeaponCombineUIBehavior Hide");

        Menu(W + "0", "升级", "CostLabel \"强化药剂(3/3)\"");
        Do("click MagicTowerWeaponEnhanceUIBehavior/EnhanceButton OnBtnEnhance", W + "0/LevelLabel \"4\"");
        Menu(W + "0", "升级", "CostLabel \"强化药剂(4/0)\"");
        Do("click MagicTowerWeaponEnhanceUIBehavior/EnhanceButton OnBtnEnhance", Notice("当前装备升级所需物品不足！"));

        // The level-4 weapon sells for 80 gold, which shows under tool category 2.
        Menu(W + "0", "出售", "出售该装备将获得金币*80，是否确定出售？");
        Do(OK, Notice("出售成功！"));
        Without(W + "0/");
        Do("set " + P + "/ToolMenu true", T + "0/");
        Assert.Contains(T + "0/CountLabel \"x80\"", Do("set " + P + "/ToolMenu/activate/Category2 true", T + "0/NameLabel \"金币\""));
    }

    [Fact]
    public void SkillsAreUsedWithinTheLimitEnhancedFusedAndSold()
    {
        Enter("13900001004", "技能甲");
        Do("set " + P + "/SkillMenu true", S + "1/");
        // With one skill in use the limit is reached, so using a second is refused until the first
        // is put away.
        Menu(S + "1", "使用", Notice("当前使用技能数量达到上限！"));
        Menu(S + "0", "收起");
        Without(S + "0/EquipedTag");
        Menu(S + "0", "使用", S + "0/EquipedTag");

        // Same flow as for weapons: 1 of 10 potions to level 2, then 2 of the remaining 9 to fuse
        // to level 3 at 81%. After the fusion the waste skill's row 2 is gone.
        string screen = Menu(S + "0", "升级", "MagicTowerSkillEnhanceUIBehavior/CostLabel \"强化药剂(1/10)\"");
        Assert.Contains("NextDescLabel \"消耗10点生命，造成20点伤害冷却时间2秒。\"", screen);
        Assert.Contains("MagicTowerSkillEnhanceUIBehavior/RateLabel \"100%\"", screen);
        Do("click MagicTowerSkillEnhanceUIBehavior/EnhanceButton OnBtnEnhance", Notice("技能升级成功！"));
        StartedGame.Until(S + "0/LevelLabel \"2\"");

        screen = Menu(S + "0", "融合", "MagicTowerSkillCombineUIBehavior/DescLabel \"主动技能：造成20点伤害\"");
        Do("click MagicTowerSkillCombineUIBehavior/CombineButton OnBtnCombine", Notice("请选择消耗技能！"));
        Do("click MagicTowerSkillCombineUIBehavior/ChooseButton OnBtnChooseWasteSkill", "ChooseFromListUIBehavior/ItemContainer/ItemGrid/2");
        screen = Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/2 OnBtnClick", "NextLevelLabel \"3\"");
        Assert.Contains("CostLabel \"强化药剂(2/9)\"", screen);
        Assert.Contains("RateLabel \"81%\"", screen);
        Do("click MagicTowerSkillCombineUIBehavior/CombineButton OnBtnCombine", Notice("技能融合成功！"));
        screen = StartedGame.Until(S + "0/LevelLabel \"3\"");
        Assert.DoesNotContain(S + "2/", screen);

        // At level 3 the description reads 25 damage, against 20 at level 2.
        Assert.Contains("MagicTowerSkillInfoUIBehavior/DescLabel \"消耗10点生命，造成25点伤害冷却时间2秒。\"", Menu(S + "0", "详细信息"));
        // A skill orb sells for 10 gold.
        Menu(S + "1", "出售", "出售该技能珠将获得金币*10，是否确定出售？");
        Do(OK, Notice("出售成功！"));
        Without(S + "1/");
    }

    [Fact]
    public void PetsAreCarriedRevivedFusedAndSold()
    {
        Enter("13900001005", "魔宠甲");
        Do("set " + P + "/PetMenu true", PE + "2/DieTag");
        // Carrying one pet reaches the limit, so a second is refused, and a carried pet cannot be
        // fused until it is taken back.
        Do("click " + PE + "0/EquipButton OnBtnCarry", PE + "0/EquipedTag \"出战中\"");
        Do("click " + PE + "1/EquipButton OnBtnCarry", Notice("当前出战宠物数量达到上限！"));
        Menu(PE + "0", "融合", Notice("目标宠物正在出战中，不能进行融合，请先取消出战！"));
        Do("click " + PE + "0/UnEquipButton OnBtnUncarry", PE + "0/EquipButton \"出战\"");

        // Revival costs 20 diamonds. With 0 it is refused and the extra OK closes that box; after
        // WELCOME gives 100, the revival leaves 80 and the death tag goes.
        Do("click " + PE + "2/ReliveButton OnBtnRelive", "您确定消耗20钻石复活该宠物吗？");
        Do(OK, "钻石不足！");
        Do(OK);
        RoleInfo.Instance.useExchangeCode("WELCOME");
        StartedGame.Until(P + "/DiamondLabel \"100\"");
        Do("click " + PE + "2/ReliveButton OnBtnRelive", "您确定消耗20钻石复活该宠物吗？");
        Do(OK, P + "/DiamondLabel \"80\"");
        Without("死亡");

        // the turtle's fire ball is at its top level: the fusion preview passes over it to the next skill
        string screen = Menu(PE + "1", "融合", "MagicTowerPetCombineUIBehavior/SkillContainer/ItemGrid/1/LevelLabel \"Lv 1\"");
        Do("click MagicTowerPetCombineUIBehavior/CombineButton OnBtnCombine", Notice("请选择消耗宠物！"));
        Do("click MagicTowerPetCombineUIBehavior/ChooseButton OnBtnChooseWastePet", "选择魔宠");
        // Choosing row 0 as waste previews level 2, with each of the target's skills showing its
        // own target level, Lv 5 and Lv 2; the info button shows the second skill's level-2 text.
        screen = Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/0 OnBtnClick", "MagicTowerPetCombineUIBehavior/NextLevelLabel \"2\"");
        Assert.Contains("CostLabel \"魔宠经验(15/40)\"", screen);
        Assert.Contains("SkillContainer/ItemGrid/0/DstLevelLabel \"Lv 5\"", screen);
        Assert.Contains("SkillContainer/ItemGrid/1/DstLevelLabel \"Lv 2\"", screen);
        screen = Do("click MagicTowerPetCombineUIBehavior/SkillContainer/ItemGrid/1/InfoButton OnClickCombineInfo", "MagicTowerSkillEnhanceInfoUIBehavior/NextLevelLabel \"2\"");
        Assert.Contains("MagicTowerSkillEnhanceInfoUIBehavior/NextDescLabel \"消耗，防御提高2%冷却时间0秒。\"", screen);
        Do("click MagicTowerPetCombineUIBehavior/CombineButton OnBtnCombine", Notice("宠物融合成功！"));
        // After fusion, row 0 holds the fused pet at level 2 and there is no row 2 any more.
        screen = StartedGame.Until(PE + "0/LevelLabel \"2\"");
        Assert.Contains(PE + "0/NameLabel \"小水龟\"", screen);
        Assert.DoesNotContain(PE + "2/", screen);

        // A pet sells for 50 gold.
        Menu(PE + "1", "出售", "出售该宠物将获得金币*50，是否确定出售？");
        Do(OK, Notice("出售成功！"));
        Without(PE + "1/");
    }

    [Fact]
    public void PetStatsAndLevelUpUpToTheTopLevel()
    {
        Enter("13900001006", "魔宠乙");
        Do("set " + P + "/PetMenu true", PE + "1/");
        // The stats window lists the pet's skills. The first skill is at its top level, so its
        // level-up is refused; the second opens the skill enhancement window at 100%.
        string screen = Menu(PE + "1", "查看属性", "MagicTowerPetInfoUIBehavior/HpLabel \"37/37\"");
        Assert.Contains("MagicTowerPetInfoUIBehavior/StarFlags2 [star]", screen);
        Assert.Contains("MagicTowerPetInfoUIBehavior/SkillContainer/ItemGrid/1/LevelLabel \"Lv 1\"", screen);
        Do("click MagicTowerPetInfoUIBehavior/SkillContainer/ItemGrid/0 OnClickLevelUp", Notice("当前已经达到最高等级，无法升级！"));
        Do("click MagicTowerPetInfoUIBehavior/SkillContainer/ItemGrid/1 OnClickLevelUp", "MagicTowerSkillEnhanceUIBehavior/RateLabel \"100%\"");

        // The level-up window asks for two pet-experience items and shows 50 against the 99
        // needed, so the click is refused with a notice pointing to bulk absorption.
        screen = Do("click MagicTowerPetInfoUIBehavior/LevelUpButton OnBtnLevelUp", "MagicTowerLevelUpUIBehavior/NeedItemLabel \"魔宠经验*2\"");
        Assert.Contains("MagicTowerLevelUpUIBehavior/MaxMpLabel \"50\"", screen);
        Assert.Contains("MagicTowerLevelUpUIBehavior/NeedMaxMpLabel \"99\"", screen);
        Do("click MagicTowerLevelUpUIBehavior/LevelUpButton OnBtnLevelUp", Notice("请前往道具包裹吸收魔晶达到当前等级上限后再进行升级！"));

        Do("set " + P + "/ToolMenu true", T + "0/");
        Menu(T + "0", "批量吸收");
        Do("set InputBoxUIBehavior/Input 10");
        Do("click InputBoxUIBehavior OnBtnOk", "选择目标");
        // Absorbing 10 crystals into the pet chosen at row 2 updates the still-open stats window
        // to 10/99.
        Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/2 OnBtnClick", "MagicTowerPetInfoUIBehavior/MpLabel \"10/99\"");

        // with the pet window closed, the level-up notice still comes
        Do("click MagicTowerPetInfoUIBehavior Hide");
        Do("set " + P + "/PetMenu true", PE + "1/");
        Menu(PE + "1", "升级", "MagicTowerLevelUpUIBehavior/MaxMpLabel \"99\"");
        // The level-up spends the two pet-experience items, so the category-2 count reads 38
        // afterwards, and at level 2 the pet has reached its top level.
        Do("click MagicTowerLevelUpUIBehavior/LevelUpButton OnBtnLevelUp", Notice("魔宠升级了！"));
        Do("set " + P + "/ToolMenu true", T + "0/");
        Assert.Contains(T + "0/CountLabel \"x38\"", Do("set " + P + "/ToolMenu/activate/Category2 true"));
        Do("set " + P + "/PetMenu true", PE + "1/");
        Menu(PE + "1", "查看属性", "MagicTowerPetInfoUIBehavior/LevelLabel \"2\"");
        Do("click MagicTowerPetInfoUIBehavior/LevelUpButton OnBtnLevelUp", Notice("当前已经达到最高等级，无法升级！"));
    }

    /// <summary>Attributes as the server packs them (a count, then a field a key).</summary>
    static hcore.NetBuffer Attrs(params int[] keyValues)
    {
        hcore.NetOutStream outStream = new hcore.NetOutStream();
        // Arguments alternate key and value, so (Level, 3, CurHP, 40) writes a count of 2 and then
        // two int entries.
        outStream.WriteCount(keyValues.Length / 2);
        for (int i = 0; i < keyValues.Length; i += 2)
        {
            hcore.Serializer.Save(outStream, keyValues[i], typeof(int), keyValues[i + 1]);
        }
        return new hcore.NetBuffer(outStream.ToArray());
    }

    [Fact]
    public void AnotherPlayersPetShowsItsStatsButOffersNoLevelUps()
    {
        System.Collections.Generic.Dictionary<long, SkillData> skills = new System.Collections.Generic.Dictionary<long, SkillData> { { 7, new SkillData { uuid = 7, skillid = 1001, level = 1 } } };
        // Shows the pet window straight from packed data, under MagicTowerPetInfoWnd. HP 40/60
        // comes from CurHP in the first set and MaxHP in the combat set; both level-up clicks then
        // open neither the level-up window nor the skill enhancement window.
        MagicTowerPetInfoUIBehavior.Show(-1, 202, Attrs(AttributeTypeDef.Level, 3, AttributeTypeDef.CurHP, 40), Attrs(CombatAttrTypeDef.MaxHP, 60), skills);
        string screen = Do("wait 1", "MagicTowerPetInfoWnd/HpLabel \"40/60\"");
        Assert.Contains("MagicTowerPetInfoWnd/LevelLabel \"3\"", screen);
        Assert.Contains("MagicTowerPetInfoWnd/SkillContainer/ItemGrid/0/LevelLabel \"Lv 1\"", screen);
        Do("click MagicTowerPetInfoWnd/LevelUpButton OnBtnLevelUp");
        Do("click MagicTowerPetInfoWnd/SkillContainer/ItemGrid/0 OnClickLevelUp");
        screen = Do("click MagicTowerPetInfoWnd Hide");
        Assert.DoesNotContain("MagicTowerLevelUpUIBehavior", screen);
        Assert.DoesNotContain("MagicTowerSkillEnhanceUIBehavior", screen);
    }
}

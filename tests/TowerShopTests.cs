using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tower's shop, exchange wheel and copy info, opened from their cells on floor 1 of the map.</summary>
public class TowerShopTests : IDisposable
{
    const string A = "PrivateLoginUIBehavior/AutoLoginPanel", Cell = "MagicTowerMainWnd/CellContainer/ItemGrid/", Shop = "MagicTowerShopUIBehavior/ItemContainer/ItemGrid/",
        Buy = "MagicTowerBuyItemUIBehavior/", Wheel = "MagicTowerExchangeUIBehavior/", Box = "MessageBoxUIBehavior/Buttons";

    public void Dispose()
    {
        TowerCombatTests.Restart();
    }

    static void Until(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        while (!done() && DateTime.UtcNow < end)
        {
            Host.Execute("wait 1");
        }
        Assert.True(done());
    }

    /// <summary>A new role, in the tower on floor 1; returns its session on the server.</summary>
    internal static ServerSession EnterTower(string phone, string name)
    {
        StartedGame.Ensure();
        LoginTests.PhoneLogin(phone);
        LoginTests.CreateRole(name);
        StartedGame.Until(A);
        LoginTests.Do("click " + A + "/EnterGameButton OnBtnEnterGame");
        Until(() => RoleMagicTower.Instance != null && TextScreen.Render().Contains("PlayerInfoBar/NameLabel \"" + name + "\"")
            && TextScreen.Render().Contains("MagicTowerMainWnd/LevelLabel \"第 1 层\""));
        return ServerOnline.sessions[Role.Instance.Uuid];
    }

    /// <summary>Clicks the map's cell at (x, y); to a road cell the hero walks.</summary>
    static string ClickCell(int x, int y)
    {
        return LoginTests.Do("click " + Cell + (y * MagicTowerUtils.TowerWidth + x) + " OnClickItem");
    }

    /// <summary>Walks to the cell; the server hears of the walk once the hero stands there.</summary>
    internal static void WalkTo(int x, int y)
    {
        ClickCell(x, y);
        MagicTowerPlayerItem hero = SingletonUIBehaviour<MagicTowerMainWnd>.instance.PlayerItem;
        Until(() => hero.x == x && hero.y == y && !hero.MoveTween.enabled);
    }

    /// <summary>Buys count of the shop's row; returns the screen once the reply or the refusal shows.</summary>
    static string BuyRow(int row, int count, string shows)
    {
        LoginTests.Do("click " + Shop + row + " OnClickItem");
        LoginTests.Do("set " + Buy + "BuyCountInput " + count);
        LoginTests.Do("click " + Buy + "BuyButton OnBtnBuy");
        return StartedGame.Until(shows);
    }

    static int Held(int itemId)
    {
        return RolePackage.Instance.getItemCount(itemId);
    }

    static int Weapons(int itemId)
    {
        return new List<Item>(RoleWeaponPackage.Instance.getAllItems()).FindAll(w => w.ItemId == itemId).Count;
    }

    [Fact]
    public void ShopBuysOneOrSeveralInDiamondsAndTopsUpTicketsWithDiamonds()
    {
        ServerSession server = EnterTower("13911000001", "商人");
        WalkTo(7, 2);
        ClickCell(7, 3);
        string screen = LoginTests.Do("click " + Shop + "0 OnClickItem");
        Assert.Contains(Shop + "1/PriceLabel \"300*金币\"", screen);
        Assert.Contains(Shop + "2/PriceLabel \"50*钻石\"", screen);
        Assert.Contains(Buy + "DescLabel \"用于强化装备\"", screen);
        Assert.Contains(Buy + "TotalPriceLabel \"10*钻石\"", screen);
        Assert.Contains(Buy + "TotalPriceLabel \"30*钻石\"", LoginTests.Do("set " + Buy + "BuyCountInput 3"));
        // a mistyped count totals nothing and buys nothing
        Assert.Contains(Buy + "TotalPriceLabel \"0*钻石\"", LoginTests.Do("set " + Buy + "BuyCountInput x"));
        LoginTests.Do("click " + Buy + "BuyButton OnBtnBuy");

        Assert.Contains("钻石不足！", BuyRow(0, 1, "钻石不足"));
        LoginTests.Do("click " + Box + "0 OnBtn1");
        server.role.diamond = 200;
        server.role.ticket = 250;
        Role.Instance.postLogin();
        Until(() => Role.Instance.RoleData.diamond == 200);

        int had = Held(102000040);
        Assert.Contains("购买成功！", BuyRow(0, 3, "购买成功"));
        Until(() => Held(102000040) == had + 3);
        // a weapon is bought one piece a line, each a weapon besides the one the role starts with
        BuyRow(2, 2, "购买成功");
        Until(() => Weapons(207000012) == 3);
        Assert.Equal(0, Held(207000012));
        Assert.Equal(70, Role.Instance.RoleData.diamond);

        // 300 tickets with 250: one diamond tops them up once confirmed
        Assert.Contains("金币不足，是否用钻石补足？", BuyRow(1, 1, "补足"));
        LoginTests.Do("click " + Box + "0 OnBtn1");
        Until(() => Held(102000160) == 1);
        Assert.Equal(69, Role.Instance.RoleData.diamond);
        Assert.Equal(50, Role.Instance.RoleData.ticket);
    }

    [Fact]
    public void ShopRefusesFarAwayShortOfMoneyAndWhatTheServerRefuses()
    {
        ServerSession server = EnterTower("13911000002", "穷人");
        server.role.diamond = 20;
        server.role.ticket = 100;
        Role.Instance.postLogin();
        Until(() => Role.Instance.RoleData.diamond == 20);
        ClickCell(7, 3);
        Assert.Contains("需要走到商店附近才能购买！", BuyRow(0, 1, "商店附近"));

        WalkTo(6, 3);
        ClickCell(7, 3);
        // 100 tickets and 20 diamonds make 2100 tickets at most
        Assert.Contains("金币不足！", BuyRow(1, 8, "金币不足"));
        LoginTests.Do("click " + Box + "0 OnBtn1");
        // the server holds less than the client was told: nothing is paid or given
        server.role.diamond = 5;
        int had = Held(102000040);
        Assert.Contains("购买失败！", BuyRow(0, 2, "购买失败"));
        Assert.Equal(5, server.role.diamond);
        Assert.Equal(had, Held(102000040));
    }

    [Fact]
    public void WheelExchangesItsCostForItsRewardsNextToIt()
    {
        EnterTower("13911000003", "转轮");
        ClickCell(7, 1);
        Assert.Contains("需要走到轮盘附近才能使用！", LoginTests.Do("click " + Wheel + "ExchangeButton OnBtnExchange"));

        WalkTo(6, 1);
        string screen = ClickCell(7, 1);
        Assert.Contains(Wheel + "NameLabel \"幸运转盘\"", screen);
        Assert.Contains(Wheel + "NeedItemLabel \"强化药剂\"", screen);
        Assert.Contains(Wheel + "ItemContainer/ItemGrid/1/NameLabel \"铁剑\"", screen);
        Assert.Contains(Wheel + "ItemContainer/ItemGrid/1/CountLabel \"*1\"", screen);
        int had = Held(102000040);
        LoginTests.Do("click " + Wheel + "ExchangeButton OnBtnExchange");
        Assert.Contains("转动轮盘成功，获得物品复活药水、铁剑", StartedGame.Until("转动轮盘成功"));
        Until(() => Weapons(207000012) == 2);
        Assert.Equal(had - 1, Held(102000040));
        Assert.Equal(1, Held(102000160));
        Assert.Contains("MagicTowerItemInfoUIBehavior", LoginTests.Do("click " + Wheel + "ItemContainer/ItemGrid/1 OnClickItem"));
        // the sword won is in the package's weapon tab, not among the tools
        LoginTests.Do("click MagicTowerMainWnd/MenuRoot/PackageButton OnBtnPackage");
        Assert.DoesNotMatch("ToolMenu/activate/ItemContainer/ItemGrid/\\d+/NameLabel \"铁剑\"", LoginTests.Do("set MagicTowerPackageUIBehavior/ToolMenu true"));
        LoginTests.Do("set MagicTowerPackageUIBehavior/WeaponMenu true");
        screen = LoginTests.Do("set MagicTowerPackageUIBehavior/WeaponMenu/activate/Position0 true");
        Assert.Contains("WeaponMenu/activate/ItemContainer/ItemGrid/2/NameLabel \"铁剑\"", screen);
    }

    [Fact]
    public void PriceStringsGiveTheirCountAndPrice()
    {
        Assert.Equal(new[] { 10, 300, 0 }, new[] { ShopUtils.GetCount("10/300"), ShopUtils.GetPrice("10/300"), ShopUtils.GetPrice("300") });
    }

    [Fact]
    public void CopyInfoTellsTheCopysRulesAndFirstReward()
    {
        EnterTower("13911000004", "秘境");
        string screen = ClickCell(7, 5);
        Assert.Contains("MagicTowerCopyInfoUIBehavior/RequireLevelLabel \"1 ~ 5\"", screen);
        Assert.Contains("1级秘境；每日0点重置；消灭所有魔怪即可通过秘境；首次通过该秘境可以获得奖励：复活药水！", screen);
    }
}

/*
 * Runs a logged-in role through the already started program. Each test logs an account's role in
 * through LoginLogic. It then sends pushes or calls through proxies for that role and checks the
 * client singletons they update. Until and StartedGame.Until advance frames with "wait 1" until a
 * condition or a screen text appears, for up to five seconds of real time, so the asserts after
 * them see effects that arrive later. Role, RoleTeam, the cart and the other singletons are shared
 * process-wide state. Each test logs in under its own account name, and the cart test switches
 * between two.
 */
using System;
using System.Collections.Generic;
using hcore;
using Xunit;

/// <summary>The cart, the area pushes and the remaining calls, on a role logged in through the started program.</summary>
public class RoleAreaTests
{
    /// <summary>
    /// Runs one frame at a time until done holds or five seconds of wall-clock time pass. It then
    /// asserts done, so a timeout fails the test here instead of letting the later asserts run on
    /// stale state.
    /// </summary>
    static void Until(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        while (!done() && DateTime.UtcNow < end)
        {
            Host.Execute("wait 1");
        }
        Assert.True(done());
    }

    /// <summary>Logs the account's role in (creating it on the first call), as the login window does.</summary>
    static long LogIn(string account, string name)
    {
        // Touching StartedGame runs its static constructor once per process. That constructor
        // starts the game server on a free port and then the host, before any login is tried.
        StartedGame.Ensure();
        hcore.System.Instance.Connect();
        // Clearing Role.Instance makes the wait below block until this login has set a role.
        // Without it, the wait would return at once with the previous test's role.
        Role.Instance = null;
        LoginLogic login = Singleton<LoginLogic>.instance;
        login.openId = account;
        // The role list for openId picks the path. An empty list creates a role with the given
        // name, which happens on an account's first login. Otherwise the first listed role logs
        // in. The wait below expects either path to set Role.Instance.
        login.LoadRoleList(roles =>
        {
            if (roles.Count == 0)
                login.createRole(name, 1, 0, "", new List<int>(), new List<byte>(), null);
            else
                login.Login(roles[0].uuid, roles[0].zoneId, r => { }, null);
        }, null);
        Until(() => Role.Instance != null);
        return Role.Instance.Uuid;
    }

    static NetSession Server(long uuid)
    {
        // Throws if the uuid has no online session, so call this only after LogIn. Proxies given
        // this session send from the server end to this client.
        return ServerOnline.sessions[uuid].session;
    }

    [Fact]
    public void CartMergesLinesPerRoleAndIsReadBack()
    {
        // Shop items are looked up by two keys: (1, 1) lists only row 10010 and (1, 2) lists none.
        // The cart lines below use row 10010.
        List<Table_Shop> items = ShoppingManager.instance.GetShopItems(1, 1);
        Assert.Equal(new[] { 10010 }, items.ConvertAll(t => t.Id));
        Assert.Empty(ShoppingManager.instance.GetShopItems(1, 2));

        int reddots = 0;
        Action<E_RefreshReddot> count = e => reddots++;
        // Across the five cart changes below, exactly three red-dot events are expected. The
        // handler is removed before the second login so the count covers only these changes.
        EventManager.RegisterEventHandler(count);
        LogIn("cart-a", "购物甲");
        PlayerShoppingData cart = ShoppingManager.instance.PlayerShoppingData;
        // Lines merge by item and price index. Line (10010, 0) gets 1 and then 2, for a count of
        // 3. Line (10010, 1) starts at 1, and the update replaces its count with 5, giving counts
        // [3, 5].
        cart.AddShoppingCartData(10010, 0, 1);
        cart.AddShoppingCartData(10010, 0, 2);
        cart.AddShoppingCartData(10010, 1, 1);
        cart.UpdateShoppingCartData(10010, 1, 5);
        Assert.Equal(new[] { 3, 5 }, cart.ShoppingCartDataList.ConvertAll(d => d.count));
        // Removing the price-index-1 line leaves only the merged index-0 line, whose shopData
        // resolves to table row 10010.
        cart.RemoveShoppingCartData(10010, 1);
        Assert.Equal(3, reddots);
        EventManager.RemoveEventHandler(count);
        Assert.Equal(10010, cart.ShoppingCartDataList[0].shopData.Id);

        // After another role logs in, the same PlayerShoppingData object shows an empty list, so
        // the cart follows the role and not the object. The line added for cart-b must not show up
        // when cart-a returns.
        LogIn("cart-b", "购物乙");
        Assert.Empty(cart.ShoppingCartDataList);
        cart.AddShoppingCartData(10010, 1, 7);
        LogIn("cart-a", "购物甲");
        // A new PlayerShoppingData reads back cart-a's stored cart as it was left: one line, item
        // 10010 at price index 0 with count 3.
        ShoppingCartData line = Assert.Single(new PlayerShoppingData().ShoppingCartDataList);
        Assert.Equal(new[] { 10010, 0, 3 }, new[] { line.shopDataId, line.priceIndex, line.count });
    }

    [Fact]
    public void TeamPushesRaiseEventsAndKeepTheTeam()
    {
        long uuid = LogIn("team", "组队");
        // Bound to the server session, so each on* call below arrives at this client as a team
        // push.
        ClientRoleTeamProxy team = new ClientRoleTeamProxy("ClientRoleTeam", uuid) { Session = Server(uuid) };
        List<object> events = new List<object>();
        Action<E_PlayerJoinTeam> join = e => events.Add(e.memberData);
        Action<E_PlayerLeaveTeam> leave = e => events.Add(e.memberUuid);
        EventManager.RegisterEventHandler(join);
        EventManager.RegisterEventHandler(leave);
        // The quick join sets the team and the sign marks this role. The join and leave pushes
        // then raise events, and the invite push ends in screen text. The asserts expect every
        // earlier push to be handled by the time that text appears.
        team.onQuickJoinTeam(new RoleTeamData(), new TeamData());
        team.onPlayerSign(uuid, true, false);
        team.onPlayerJoinTeam(new TeamMemberData());
        team.onPlayerLeaveTeam(77);
        team.onInviteJoinTeam(new TeamInviteData());
        StartedGame.Until("收到组队邀请");
        EventManager.RemoveEventHandler(join);
        EventManager.RemoveEventHandler(leave);
        // The join event carries the member data object, and the leave event carries only the
        // member uuid, 77 as a long.
        Assert.IsType<TeamMemberData>(events[0]);
        Assert.Equal(77L, events[1]);
        Assert.NotNull(RoleTeam.Instance.teamData);
        Assert.True(RoleTeam.Instance.allSigned);
        // The kick-out clears the team later, so it is awaited. The signed players are expected to
        // be emptied along with it.
        team.onKickoutTeam(1, "队");
        Until(() => RoleTeam.Instance.teamData == null);
        Assert.Empty(RoleTeam.Instance.signedPlayers);
    }

    [Fact]
    public void TradeMissionTitleRoomAndFlowerPushesReachTheRole()
    {
        long uuid = LogIn("areas", "各处");
        NetSession server = Server(uuid);
        ClientRoleTradeProxy trade = new ClientRoleTradeProxy("ClientRoleTrade", uuid) { Session = server };
        // Stock pushes add deltas per stock id: 10 then -4 leaves 6 for id 5. The price is
        // overwritten by the latest push, 2.5.
        trade.onAddStocks(5, 10, 1.5f, 0);
        trade.onAddStocks(5, -4, 2.5f, 0);
        trade.onTradeSuccess(new TradeDealInfo());
        new ClientRoleMissionProxy("ClientRoleMission", uuid) { Session = server }.onMissionComplete(12);
        ClientRoleTitleProxy title = new ClientRoleTitleProxy("ClientRoleTitle", uuid) { Session = server };
        // Rate updates merge into the stored map. Key 1 is overwritten to 5 and key 3 keeps 4 from
        // the first push, giving {1: 5, 3: 4}.
        title.onTitleRateUpdate(new Dictionary<long, int> { { 1, 2 }, { 3, 4 } });
        title.onTitleRateUpdate(new Dictionary<long, int> { { 1, 5 } });
        // The invite is expected under invites[6] with value 88, keyed by the third argument.
        new ClientRoleRoomProxy("ClientRoleRoom", uuid) { Session = server }.onInviteJoinRoom(88, "甲", 6, "小屋");
        new ClientRoleOtherProxy("ClientRoleOther", uuid) { Session = server }.onRecvFlower(3, 9);
        // The flower push is sent last, and the asserts rely on all earlier pushes being handled
        // once its text shows.
        StartedGame.Until("收到鲜花9朵");
        Assert.Equal(6, RoleTrade.Instance.stocks[5]);
        Assert.Equal(2.5f, RoleTrade.Instance.prices[5]);
        Assert.Single(RoleTrade.Instance.deals);
        Assert.Contains(12, RoleMission.Instance.completed);
        Assert.Equal(new Dictionary<long, int> { { 1, 5 }, { 3, 4 } }, RoleTitle.Instance.rates);
        Assert.Equal(88, RoleRoom.Instance.invites[6]);
        Assert.Equal(9, RoleOther.Instance.flowers);
    }

    /// <summary>
    /// Its private Ping stores its string argument, so the command test can see that a method found
    /// by name was run.
    /// </summary>
    class Target : UnityEngine.MonoBehaviour
    {
        public object got;

        void Ping(string arg)
        {
            got = arg;
        }
    }

    [Fact]
    public void ServerCommandRunsOnTheClient()
    {
        long uuid = LogIn("callback", "回调");
        UnityEngine.GameObject go = new UnityEngine.GameObject("CmdTarget");
        // The command lookup is expected to find this object by its name, CmdTarget, under
        // UIManager.Root.
        go.transform.SetParent(UIManager.Root);
        Target target = go.AddComponent<Target>();
        RoleCallBackProxy callBack = new RoleCallBackProxy("RoleCallBack", uuid) { Session = Server(uuid) };
        List<string> replies = new List<string>();
        // An unknown object name is expected to reply "not found: nowhere". The list object,
        // method, argument is expected to call Ping("hi") and reply "ok".
        callBack.handleCmd(new List<string> { "nowhere" }, replies.Add);
        callBack.handleCmd(new List<string> { "CmdTarget", "Ping", "hi" }, replies.Add);
        Until(() => replies.Count == 2);
        // Destroying the object before the asserts keeps it from outliving the test even when an
        // assert fails.
        UnityEngine.Object.Destroy(go);
        Assert.Equal(new[] { "not found: nowhere", "ok" }, replies);
        Assert.Equal("hi", target.got);
    }

    [Fact]
    public void IosChargeIsRefusedUnlessATestPaidIt()
    {
        long uuid = LogIn("ios", "充值");
        RoleShopProxy shop = (RoleShopProxy)hcore.System.Instance.CreateProxy("RoleShop", uuid);
        // receipt-1 is not in ServerRoleShop.paidReceipts, so its order is expected to be refused.
        // receipt-2 is added before its charge, so its order is expected to be paid.
        shop.iosCharge(1, "receipt-1");
        ServerRoleShop.paidReceipts.Add("receipt-2");
        shop.iosCharge(1, "receipt-2");
        Until(() => RoleShop.Instance.iosOrders.Count == 2);
        Assert.Equal(ServerRoleShop.OrderRefused, RoleShop.Instance.iosOrders["receipt-1"]);
        Assert.Equal(ServerRoleShop.OrderPaid, RoleShop.Instance.iosOrders["receipt-2"]);
    }

    [Fact]
    public void SceneAndSkillCallsAreAnswered()
    {
        long uuid = LogIn("calls", "调用");
        RoleSceneProxy scene = (RoleSceneProxy)hcore.System.Instance.CreateProxy("RoleScene", uuid);
        List<string> got = new List<string>();
        // The role has not entered a scene yet, so the query is expected to fail, and the error
        // callback gets a message naming the uuid.
        scene.queryPlayerScenePos(uuid, p => got.Add("pos"), e => got.Add(e.Message));
        Until(() => got.Count == 1);
        Assert.Equal("player " + uuid + " is in no scene", got[0]);

        RoleScene.Instance.sendSimulationMessage(new MsgOpenMagicTowerScene());
        Until(() => GameSceneManager.instance.CurSceneId == (int)SceneId.Game);
        // the hero walks to (2, 1) on floor 1: the role is there, and enters there again
        RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerPlayerMove(new List<Vector3f> { new Vector3f(2, 1, 1) }));
        // Leaving for the login scene before reEnter means only reEnter can bring the scene id
        // back to Game. The wait below checks that together with the two new callbacks.
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        scene.reEnter(() => got.Add("reEntered"));
        scene.queryPlayerScenePos(uuid, p => got.Add(p.x + "," + p.y + "," + p.z));
        Until(() => got.Count == 3 && GameSceneManager.instance.CurSceneId == (int)SceneId.Game);
        // got[0] still holds the earlier error message, so the two new entries are read from index
        // 1.
        Assert.Equal(new[] { "reEntered", "2,1,1" }, got.GetRange(1, 2));

        RoleSkillPackageProxy skills = (RoleSkillPackageProxy)hcore.System.Instance.CreateProxy("RoleSkillPackage", uuid);
        // setSkillBarPosition takes no callback. The bar assert relies on it being handled by the
        // time the level-up callback fires.
        skills.setSkillBarPosition(501, 2);
        bool levelled = false;
        skills.levelUpSkill(501, () => levelled = true);
        Until(() => levelled);
        Assert.Equal(501, ServerRoleSkillPackage.skillBars[uuid][2]);
        // A single level-up is expected to leave skill 501 at level 2.
        Assert.Equal(2, ServerRoleSkillPackage.skillLevels[501]);
        // Returns to the login scene so the next test does not start inside the tower.
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
    }
}

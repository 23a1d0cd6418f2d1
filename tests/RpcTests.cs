/*
 * Exercises the RPC layer over loopback sockets. Proxies created through hcore.System connect
 * either to a GameServer or to a bare NetSession listener. Pump calls System.Update repeatedly,
 * and that is where the tests expect replies and pushes to be dispatched. Servlet subclasses built
 * for object 42 receive pushes from proxies created for 42 that send on the accepted server
 * session. The share hooks are process-wide and are reset in finally.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using hcore;
using Xunit;

public class RpcTests
{
    /// <summary>
    /// Records what reaches the servlet. Constructing it with (true, 42) makes it the receiver the
    /// pushes for object 42 are expected to reach.
    /// </summary>
    class Package : ClientRolePackageServlet
    {
        public List<object> got = new List<object>();

        public Package() : base(true, 42) { }
        public override void onSyncItem(ItemData data) { }
        public override void onRemoveItem(long itemUuid) { }
        public override void onSyncItems(List<ItemData> data) { got.Add(data); }
        public override void onRecvReward(int rewardId, int noticeId) { }
        public override void onRecvItem(List<int> itemId, List<int> count, int noticeId, string noticeParams)
        {
            // The + operators work left to right, so the ints are added before the string is
            // appended. For example, 20 + 300 + 0 + "" gives "320".
            got.Add(itemId[1] + count[1] + noticeId + noticeParams);
        }
    }

    class Title : ClientRoleTitleServlet
    {
        public Dictionary<long, int> got;

        public Title() : base(true, 42) { }
        public override void onTitleRateUpdate(Dictionary<long, int> conditions) { got = conditions; }
    }

    /// <summary>
    /// Written out as if it were an ItemData. Tags 1 and 2 are expected to land in uuid and itemId,
    /// and tag 9 has no ItemData counterpart and must be skipped. The declaration order differs
    /// from the tag order.
    /// </summary>
    class Extra
    {
        [ProtoMember(1)] public long uuid = 7;
        [ProtoMember(9)] public string unknown = "x";
        [ProtoMember(2)] public int itemId = 3;
    }

    /// <summary>
    /// Unlike Until it asserts nothing: on timeout it simply returns and the following asserts
    /// fail. It sleeps 1 ms between updates.
    /// </summary>
    static void Pump(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(5);
        while (!done() && DateTime.UtcNow < end)
        {
            hcore.System.Instance.Update();
            Thread.Sleep(1);
        }
    }

    static int Port(TcpListener listener)
    {
        // Listeners are started on port 0, which lets the OS pick a free port, so the chosen port
        // is read back here.
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    [Fact]
    public void GameServerAnswersHandleCmdAndReConnect()
    {
        hcore.System.Instance.Connect("127.0.0.1", Port(GameServer.Start(0)));
        RoleProxy role = (RoleProxy)hcore.System.Instance.CreateProxy("Role", 1);
        string reply = null;
        bool reconnected = false;
        role.handleCmd("additem 1001", s => reply = s);
        role.reConnect(() => reconnected = true);
        Pump(() => reply != null && reconnected);
        // The game server answers handleCmd by echoing the command after a "handleCmd: " prefix.
        Assert.Equal("handleCmd: additem 1001", reply);
        Assert.True(reconnected);
    }

    [Fact]
    public void OneWayPushReachesServletWithEveryArgument()
    {
        RpcInit.InitAll();
        NetSession server = null;
        // The accept callback hands over the server-side session. Pumping until it is set means
        // the pushes go out on a connected session.
        hcore.System.Instance.Connect("127.0.0.1", Port(NetSession.Listen(0, s => server = s)));
        Pump(() => server != null);
        Package package = new Package();
        Title title = new Title();
        ClientRolePackageProxy packageProxy = (ClientRolePackageProxy)hcore.System.Instance.CreateProxy("ClientRolePackage", 42);
        ClientRoleTitleProxy titleProxy = (ClientRoleTitleProxy)hcore.System.Instance.CreateProxy("ClientRoleTitle", 42);
        // Both proxies send through the accepted server session, so their calls arrive at this
        // client as pushes.
        packageProxy.Session = titleProxy.Session = server;
        packageProxy.onRecvItem(new List<int> { 1, 20 }, new List<int> { 1, 300 }, 0, "");
        ItemData item = new ItemData { uuid = 9, skillData = new SkillData { skillid = 11, level = 2 } };
        // The null element checks that null list entries come back as null. The item with
        // skillData but no weaponData checks that an unset nested object stays null.
        packageProxy.onSyncItems(new List<ItemData> { item, null });
        // Key 1L << 40 is beyond int range and -5 is negative, which checks 64-bit keys and signed
        // values.
        titleProxy.onTitleRateUpdate(new Dictionary<long, int> { { 1L << 40, -5 }, { 2, 0 } });
        // Only the title push, sent last, is awaited. The package pushes are expected to have
        // arrived before it.
        Pump(() => title.got != null);
        Assert.Equal("320", package.got[0]);
        List<ItemData> items = (List<ItemData>)package.got[1];
        Assert.Equal(new[] { 9L, 11, 2 }, new[] { items[0].uuid, items[0].skillData.skillid, items[0].skillData.level });
        Assert.Null(items[0].weaponData);
        Assert.Null(items[1]);
        Assert.Equal(new Dictionary<long, int> { { 1L << 40, -5 }, { 2, 0 } }, title.got);
    }

    [Fact]
    public void FailuresReachHooksAndCallbacksInOrder()
    {
        List<string> order = new List<string>();
        // These hooks are static, so the finally block clears them for later tests.
        share.on_start_rpc = p => order.Add("start");
        share.on_end_rpc = () => order.Add("end");
        share.exception_callback = e => order.Add("share " + e.Message);
        try
        {
            hcore.System.Instance.Connect("127.0.0.1", Port(GameServer.Start(0)));
            RoleShopProxy shop = (RoleShopProxy)hcore.System.Instance.CreateProxy("RoleShop", 1);
            shop.buy(new List<GoodsData>(), () => order.Add("ok"), e => order.Add("caller"));
            Pump(() => order.Count == 4);
            // Buying with an empty list fails on the server. The order is the start hook, the end
            // hook, the caller's error callback, then the global exception callback with the
            // server's message.
            Assert.Equal(new[] { "start", "end", "caller", "share not in the tower" }, order);

            // This listener never answers, so the call below can only end by timing out.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            hcore.System.Instance.Connect("127.0.0.1", Port(silent));
            RoleProxy role = (RoleProxy)hcore.System.Instance.CreateProxy("Role", 1);
            runtime_exception timeout = null;
            AsyncCall call = new AsyncCall();
            // The call is built by hand rather than through a proxy method so that WaitTimeout(30)
            // can be set before Pump. The timeout reaches the error callback given to Init.
            call.Init(RoleProxy.reConnect_method.MethodId(), false, e => timeout = e);
            call.SetCount(0);
            role.OutGoing(RoleProxy.reConnect_method, call);
            call.WaitTimeout(30);
            Pump(() => timeout != null);
            Assert.Equal("call 3 timed out", timeout.Message);
            silent.Stop();
        }
        finally
        {
            share.on_start_rpc = null;
            share.on_end_rpc = null;
            share.exception_callback = null;
        }
    }

    [Fact]
    public void SerializerSkipsUnknownFieldsAndRejectsWrongTypes()
    {
        NetOutStream outStream = new NetOutStream();
        // Two values are written with ids 1 and 2: an Extra, then the string "5".
        Serializer.Save(outStream, 1, typeof(Extra), new Extra());
        Serializer.Save(outStream, 2, typeof(string), "5");
        NetInStream inStream = new NetInStream(outStream.ToArray());
        object item = null;
        // The type read from the first value's header drives the load into an ItemData.
        Serializer.Load(inStream, Serializer.ParseDataType(inStream.ReadCount()), typeof(ItemData), ref item);
        Assert.Equal(new[] { 7L, 3 }, new[] { ((ItemData)item).uuid, ((ItemData)item).itemId });
        object value = null;
        // Loading the string as an int throws, yet the stream is expected to be at its end
        // afterwards, so the rejected value is still consumed.
        Assert.Throws<runtime_exception>(() => Serializer.Load(inStream, Serializer.ParseDataType(inStream.ReadCount()), typeof(int), ref value));
        Assert.True(inStream.AtEnd());
    }
}

/*
 * Carries shop purchases and recharge receipts between client proxy and servlet. RoleShopProxy
 * sends buy as a reply-waiting call with a list of GoodsData, and sends iosCharge as a one-way
 * call. RoleShopServlet.Process decodes method ids 1 and 2 with the same field numbers, calls the
 * abstract handlers and writes nothing back for either. Init registers the factory that builds
 * RoleShop proxies.
 */
using System;
using System.Collections.Generic;
using hcore;
using System.Net.Sockets;

public class role_shop
{
    public static void Init()
    {
        new RoleShopProxyFactory();
    }
}

/// <summary>
/// One purchase line; the ProtoMember numbers tag each field for serialization, and the empty
/// constructor lets an instance exist before its fields are set.
/// </summary>
public class GoodsData
{
    [ProtoMember(1)] public int shopDataId;
    [ProtoMember(2)] public int priceIndex;
    [ProtoMember(3)] public int count;
    
    public GoodsData() { }

    public GoodsData(int shopDataId, int priceIndex, int count)
    {
        this.shopDataId = shopDataId;
        this.priceIndex = priceIndex;
        this.count = count;
    }

    /// <summary>
    /// Resets every field to 0 so an instance can be reused for another purchase.
    /// </summary>
    public void clear()
    {
        shopDataId = 0;
        priceIndex = 0;
        count = 0;
    }
}

public class RoleShopProxy : ObjectProxy
{
    public static string interface_name() { return "RoleShop"; }

    public RoleShopProxy(string inf, long id) : base(inf, id) { }

    /// <summary>
    /// 购买商品
    /// </summary>
    public void buy(List<GoodsData> goodsList, Callback callback, Callback<runtime_exception> exception_callback = null)
    {
        if (share.on_start_rpc != null)
            share.on_start_rpc(this);
        // buy has no result: buyCall only runs the end hook and the caller's callback on success,
        // while the delegate below sends failures to both exception handlers.
        buyCall call = new buyCall();
        call.Init(buy_method.MethodId(), buy_method.OneWay(),
                        delegate(runtime_exception e)
                        {
                            if (share.on_end_rpc != null)
                                share.on_end_rpc();
                            if (exception_callback != null)
                                exception_callback(e);
                            if (share.exception_callback != null)
                                share.exception_callback(e);
                        });
        call.onSuccess = callback;
        call.SetCount(1);
        // The whole list goes as field 1; the servlet loads it as one List<GoodsData>.
        call.Set(1, goodsList);
        OutGoing(buy_method, call);
        call.WaitTimeout(buy_method.Timeout());
    }

    /// <summary>
    /// 人民币充值
    /// </summary>
    public void iosCharge(int type, string receipData)
    {
        // iosCharge is one-way: no hooks, no callbacks and no timeout wait.
        AsyncCall call = new AsyncCall();
        call.Init(iosCharge_method.MethodId(), iosCharge_method.OneWay(), null);
        call.SetCount(2);
        call.Set(1, type);
        call.Set(2, receipData);
        OutGoing(iosCharge_method, call);
    }

    /// <summary>
    /// Ids 1 and 2 match the servlet's cases; iosCharge is the entry with true as its third
    /// argument, matching its callback-free sending.
    /// </summary>
    public static Method buy_method = new Method("buy", 1, false, 10000);
    public static Method iosCharge_method = new Method("iosCharge", 2, true, 10000);

    public class buyCall : AsyncCall
    {
        public Callback onSuccess;
        override public void NotifyReady()
        {
            if (share.on_end_rpc != null)
                share.on_end_rpc();
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
    }
}

public class RoleShopProxyFactory : IProxyFactory
{
    public RoleShopProxyFactory() { hcore.System.Instance.RegisterProxyFactory("RoleShop", this); }

    public ObjectProxy CreateProxy(long id)
    {
        return new RoleShopProxy("RoleShop", id);
    }
}

/// <summary>
/// Servlet base class
/// </summary>
public abstract class RoleShopServlet : Servlet
{
    /// <summary>
    /// 购买商品
    /// </summary>
    public abstract void buy(List<GoodsData> goodsList);

    /// <summary>
    /// 人民币充值
    /// </summary>
    public abstract void iosCharge(int type, string receipData);

    public RoleShopServlet(bool reg, long id) : base(reg, id) { }

    public override string InterfaceName()
    {
        return "RoleShop";
    }

    public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch (method_id)
        {
            case 1:
                {
                    Object vargoodsList = null;
                    // count64 holds the number of tag-value pairs that follow, read as a ushort as
                    // in the other servlets.
                    ushort count64 = inStream.ReadCount();
                    for (int i = 0; i < count64; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType ducktype = Serializer.ParseDataType(Tag);
                        if (fieldIndex == 1)
                            Serializer.Load(inStream, ducktype, typeof(List<GoodsData>), ref vargoodsList);
                        else
                        {
                            Serializer.SkipBuffer(ducktype, inStream);
                            LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleShopServlet!");
                        }
                    }
                    // A missing goods list reaches buy as null.
                    buy((List<GoodsData>)vargoodsList);
                }
                break;
            case 2:
                {
                    Object vartype = null;
                    Object varreceipData = null;
                    ushort count64 = inStream.ReadCount();
                    for (int i = 0; i < count64; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType ducktype = Serializer.ParseDataType(Tag);
                        switch (fieldIndex)
                        {
                            case 1:
                                // type is unboxed to int below, so this field must be present;
                                // receipData may be missing and then arrives as null.
                                Serializer.Load(inStream, ducktype, typeof(int), ref vartype);
                                break;
                            case 2:
                                Serializer.Load(inStream, ducktype, typeof(string), ref varreceipData);
                                break;
                            default:
                                Serializer.SkipBuffer(ducktype, inStream);
                                LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleShopServlet!");
                                break;
                        }
                    }
                    iosCharge((int)vartype, (string)varreceipData);
                }
                break;
            default:
                // Unknown ids write nothing and only log an error.
                LogSystem<LogicLog>.Error("method " + method_id + " not found in RoleShopServlet!");
                break;
        }
    }
}

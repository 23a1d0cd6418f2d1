/*
 * Connects callers and implementers of the RoleScene interface. RoleSceneProxy packs arguments
 * into an AsyncCall under numbered fields and sends it with the id from a static Method entry.
 * RoleSceneServlet.Process decodes the same method ids and field numbers and calls the abstract
 * handlers. Replies are saved at index 0 by the servlet and read back from index 0 in each Call
 * subclass's NotifyReady. Calls that expect a reply bracket the request with the shared
 * on_start_rpc and on_end_rpc hooks, and Init registers the factory that builds these proxies.
 */
using System;
using hcore;
using System.Net.Sockets;

public class role_scene
{
    public static void Init()
    {
        // The factory is created only for its constructor's registration; the reference is not
        // kept here.
        new RoleSceneProxyFactory();
    }
}

public class RoleSceneProxy : ObjectProxy
{
    /// <summary>
    /// Same string the factory registers under and the servlet returns from InterfaceName.
    /// </summary>
    public static string interface_name() { return "RoleScene"; }

    public RoleSceneProxy(string inf, long id) : base(inf, id) { }

    /// <summary>
    /// 广播消息
    /// </summary>
    /// <param name="msgBuffer">消息</param>
    public void sendSimulationMessage(NetBuffer msgBuffer)
    {
        // One-way send: no start hook, a null exception handler and no WaitTimeout, so the caller
        // gets no confirmation or error back.
        AsyncCall call = new AsyncCall();
        call.Init(sendSimulationMessage_method.MethodId(), sendSimulationMessage_method.OneWay(), null);
        // SetCount declares how many fields follow; field numbers start at 1, matching the
        // servlet's fieldIndex cases.
        call.SetCount(1);
        call.Set(1, msgBuffer);
        OutGoing(sendSimulationMessage_method, call);
    }

    /// <summary>
    /// 重连接
    /// </summary>
    public void reEnter(Callback callback, Callback<runtime_exception> exception_callback = null)
    {
        // on_start_rpc fires before the call is built; the success path in NotifyReady and the
        // failure delegate each call on_end_rpc, so the two hooks stay paired.
        if (share.on_start_rpc != null)
            share.on_start_rpc(this);
        reEnterCall call = new reEnterCall();
        call.Init(reEnter_method.MethodId(), reEnter_method.OneWay(),
                        delegate(runtime_exception e)
                        {
                            // Failure order is end hook, then the per-call handler, then the
                            // shared handler; when both handlers are set, both run.
                            if (share.on_end_rpc != null)
                                share.on_end_rpc();
                            if (exception_callback != null)
                                exception_callback(e);
                            if (share.exception_callback != null)
                                share.exception_callback(e);
                        });
        call.onSuccess = callback;
        // reEnter carries no arguments, so zero fields are sent; the servlet's branch for method 2
        // skips anything it receives.
        call.SetCount( 0 );
        OutGoing(reEnter_method, call);
        // WaitTimeout is given the Method entry's timeout after OutGoing has already sent the
        // call.
        call.WaitTimeout(reEnter_method.Timeout());
    }

    /// <summary>
    /// 查询玩家数值计算
    /// </summary>
    /// <param name="gameObjectId">使用者gameObjcetId</param>
    /// <param name="attrData">玩家属性数据</param>
    public void queryCombatInfoByAttr(int gameObjectId, NetBuffer attrData, Callback<NetBuffer> callback, Callback<runtime_exception> exception_callback = null)
    {
        if (share.on_start_rpc != null)
            share.on_start_rpc(this);
        queryCombatInfoByAttrCall call = new queryCombatInfoByAttrCall();
        call.Init(queryCombatInfoByAttr_method.MethodId(), queryCombatInfoByAttr_method.OneWay(),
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
        call.SetCount(2);
        // Field 1 is the gameObjectId and field 2 the attribute buffer, the same indexes
        // RoleSceneServlet reads for method 3.
        call.Set(1, gameObjectId);
        call.Set(2, attrData);
        OutGoing(queryCombatInfoByAttr_method, call);
        call.WaitTimeout(queryCombatInfoByAttr_method.Timeout());
    }

    /// <summary>
    /// 查询玩家所在的场景坐标
    /// </summary>
    public void queryPlayerScenePos(long uuid, Callback<Vector3f> callback, Callback<runtime_exception> exception_callback = null)
    {
        if (share.on_start_rpc != null)
            share.on_start_rpc(this);
        queryPlayerScenePosCall call = new queryPlayerScenePosCall();
        call.Init(queryPlayerScenePos_method.MethodId(), queryPlayerScenePos_method.OneWay(),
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
        // uuid goes in field 1 as a long; the servlet loads typeof(long) and unboxes with (long),
        // so both sides must keep the type the same.
        call.Set(1, uuid);
        OutGoing(queryPlayerScenePos_method, call);
        call.WaitTimeout(queryPlayerScenePos_method.Timeout());
    }

    /// <summary>
    /// Each entry ties a name to the method id the servlet switches on; ids 1 to 4 here match cases
    /// 1 to 4 in RoleSceneServlet.Process. Only sendSimulationMessage has true as its third
    /// argument, and it is also the only one sent without a reply handler. Renumbering an entry
    /// without changing the servlet would route calls to the wrong handler.
    /// </summary>
    public static Method sendSimulationMessage_method = new Method("sendSimulationMessage", 1, true, 10000);
    public static Method reEnter_method = new Method("reEnter", 2, false, 10000);
    public static Method queryCombatInfoByAttr_method = new Method("queryCombatInfoByAttr", 3, false, 10000);
    public static Method queryPlayerScenePos_method = new Method("queryPlayerScenePos", 4, false, 10000);

    public class reEnterCall : AsyncCall
    {
        public Callback onSuccess;
        /// <summary>
        /// reEnter has no result to read, so success only runs the end hook and then the caller's
        /// callback.
        /// </summary>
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

    public class queryCombatInfoByAttrCall : AsyncCall
    {
        public Callback<NetBuffer> onSuccess;
        override public void NotifyReady()
        {
            if (share.on_end_rpc != null)
                share.on_end_rpc();
            if (onSuccess != null)
            {
                // The reply value sits at index 0, where the servlet's Save put it.
                NetBuffer __result = Get<NetBuffer>(0);
                onSuccess(__result);
            }
        }
    }

    public class queryPlayerScenePosCall : AsyncCall
    {
        public Callback<Vector3f> onSuccess;
        override public void NotifyReady()
        {
            if (share.on_end_rpc != null)
                share.on_end_rpc();
            if (onSuccess != null)
            {
                // Read from index 0 like the other replies, matching the servlet's Save for method
                // 4.
                Vector3f __result = Get<Vector3f>(0);
                onSuccess(__result);
            }
        }
    }
}

public class RoleSceneProxyFactory : IProxyFactory
{
    /// <summary>
    /// Each new factory registers itself under "RoleScene" from its constructor; role_scene.Init is
    /// what creates one.
    /// </summary>
    public RoleSceneProxyFactory() { hcore.System.Instance.RegisterProxyFactory("RoleScene", this); }

    public ObjectProxy CreateProxy(long id)
    {
        // The proxy gets the same interface name and the object id passed in.
        return new RoleSceneProxy("RoleScene", id);
    }
}

/// <summary>
/// Servlet base class
/// </summary>
public abstract class RoleSceneServlet : Servlet
{
    /// <summary>
    /// 广播消息
    /// </summary>
    /// <param name="msgBuffer">消息</param>
    public abstract void sendSimulationMessage(NetBuffer msgBuffer);

    /// <summary>
    /// 重连接
    /// </summary>
    public abstract void reEnter();

    /// <summary>
    /// 查询玩家数值计算
    /// </summary>
    /// <param name="gameObjectId">使用者gameObjcetId</param>
    /// <param name="attrData">玩家属性数据</param>
    public abstract NetBuffer queryCombatInfoByAttr(int gameObjectId, NetBuffer attrData);

    /// <summary>
    /// 查询玩家所在的场景坐标
    /// </summary>
    public abstract Vector3f queryPlayerScenePos(long uuid);

    public RoleSceneServlet(bool reg, long id) : base(reg, id) { }

    public override string InterfaceName()
    {
        return "RoleScene";
    }

    /// <summary>
    /// Method ids 1 to 4 match the static Method entries on RoleSceneProxy, and field indexes match
    /// the numbers used in its Set calls.
    /// </summary>
    public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch (method_id)
        {
            case 1:
                {
                    Object varmsgBuffer = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        if (fieldIndex == 1)
                            Serializer.Load(inStream, dataType, typeof(NetBuffer), ref varmsgBuffer);
                        else
                        {
                            Serializer.SkipBuffer(dataType, inStream);
                            LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleSceneServlet!");
                        }
                    }
                    // sendSimulationMessage is one-way on the proxy side, so nothing is written to
                    // outStream.
                    sendSimulationMessage((NetBuffer)varmsgBuffer);
                }
                break;
            case 2:
                {
                    // Method id 2 takes no parameters, so every field is unexpected: each is
                    // skipped and logged, and reEnter still runs.
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        Serializer.SkipBuffer(dataType, inStream);
                        LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleSceneServlet!");
                    }
                    reEnter();
                }
                break;
            case 3:
                {
                    Object vargameObjectId = null;
                    Object varattrData = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        switch (fieldIndex)
                        {
                            case 1:
                                Serializer.Load(inStream, dataType, typeof(int), ref vargameObjectId);
                                break;
                            case 2:
                                Serializer.Load(inStream, dataType, typeof(NetBuffer), ref varattrData);
                                break;
                            default:
                                Serializer.SkipBuffer(dataType, inStream);
                                LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleSceneServlet!");
                                break;
                        }
                    }
                    // gameObjectId must have arrived since it is unboxed to int; a missing
                    // attrData reaches the handler as null.
                    NetBuffer __result = queryCombatInfoByAttr((int)vargameObjectId, (NetBuffer)varattrData);
                    Serializer.Save(outStream, 0, typeof(NetBuffer), __result);
                }
                break;
            case 4:
                {
                    Object varuuid = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        if (fieldIndex == 1)
                            Serializer.Load(inStream, dataType, typeof(long), ref varuuid);
                        else
                        {
                            Serializer.SkipBuffer(dataType, inStream);
                            LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleSceneServlet!");
                        }
                    }
                    // A missing uuid leaves varuuid null, and the (long) unboxing then throws
                    // before the handler runs.
                    Vector3f __result = queryPlayerScenePos((long)varuuid);
                    Serializer.Save(outStream, 0, typeof(Vector3f), __result);
                }
                break;
            default:
                // Unknown ids are logged as errors and produce no reply.
                LogSystem<LogicLog>.Error("method " + method_id + " not found in RoleSceneServlet!");
                break;
        }
    }
}

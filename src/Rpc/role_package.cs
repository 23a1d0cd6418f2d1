using System;
using hcore;

/// <summary>
/// Init constructs RolePackageProxyFactory, whose constructor registers it under "RolePackage".
/// </summary>
public class role_package
{
    public static void Init()
    {
        new RolePackageProxyFactory();
    }
}

public class RolePackageProxy : ObjectProxy
{
    public static string interface_name() { return "RolePackage"; }

    public RolePackageProxy(string inf, long id) : base(inf, id) { }

    /// <summary>
    /// 设置视频装饰物的视频
    /// </summary>
    public void setFitmentVideo(long itemUuid, long ownerUuid, long mediaUuid, string path)
    {
        AsyncCall call = new AsyncCall();
        call.Init(setFitmentVideo_method.MethodId(), setFitmentVideo_method.OneWay(), null);
        call.SetCount(4);
        call.Set(1, itemUuid);
        call.Set(2, ownerUuid);
        call.Set(3, mediaUuid);
        call.Set(4, path);
        OutGoing(setFitmentVideo_method, call);
    }

    public static Method setFitmentVideo_method = new Method("setFitmentVideo", 1, true, 10000);
}

public class RolePackageProxyFactory : IProxyFactory
{
    public RolePackageProxyFactory() { hcore.System.Instance.RegisterProxyFactory("RolePackage", this); }

    public ObjectProxy CreateProxy(long id)
    {
        return new RolePackageProxy("RolePackage", id);
    }
}

/// <summary>
/// Servlet base class
/// </summary>
public abstract class RolePackageServlet : Servlet
{
    /// <summary>
    /// 设置视频装饰物的视频
    /// </summary>
    public abstract void setFitmentVideo(long itemUuid, long ownerUuid, long mediaUuid, string path);

    public RolePackageServlet(bool reg, long id) : base(reg, id) { }

    public override string InterfaceName()
    {
        return "RolePackage";
    }

    public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch (method_id)
        {
            case 1:
                {
                    Object[] vars = new Object[5];
                    Type[] types = { null, typeof(long), typeof(long), typeof(long), typeof(string) };
                    ushort count64 = inStream.ReadCount();
                    for (int i = 0; i < count64; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType ducktype = Serializer.ParseDataType(Tag);
                        if (fieldIndex >= 1 && fieldIndex <= 4)
                            Serializer.Load(inStream, ducktype, types[fieldIndex], ref vars[fieldIndex]);
                        else
                        {
                            Serializer.SkipBuffer(ducktype, inStream);
                            LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RolePackageServlet!");
                        }
                    }
                    setFitmentVideo((long)vars[1], (long)vars[2], (long)vars[3], (string)vars[4]);
                }
                break;
            default:
                LogSystem<LogicLog>.Error("method " + method_id + " not found in RolePackageServlet!");
                break;
        }
    }
}

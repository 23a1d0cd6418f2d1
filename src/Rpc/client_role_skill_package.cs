/*
 * Defines both ends of the ClientRoleSkillPackage interface, which carries item data and item
 * removals. On the sending side, Init constructs a factory that registers itself with
 * hcore.System.Instance. That factory builds proxies whose methods pack their arguments into an
 * AsyncCall and pass it to OutGoing. On the receiving side, the abstract servlet's Process matches
 * the method id against the same numbers the proxy's Method fields carry, rebuilds each argument
 * from its indexed field and calls the abstract handler of the same name.
 */
using hcore;

public class client_role_skill_package
{
	/// <summary>
	/// Constructing the factory is enough, because its constructor does the registration, so the
	/// new instance is not stored here.
	/// </summary>
	public static void Init()
	{
        new ClientRoleSkillPackageProxyFactory();
	}
}
// proxy
public class ClientRoleSkillPackageProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "ClientRoleSkillPackage";
	}
	public ClientRoleSkillPackageProxy(string inf, long id) : base(inf, id)
	{}
	/// <summary>
	/// The id 1 matches case 1 in ClientRoleSkillPackageServlet.Process, so changing only one side
	/// would route this call to a different handler.
	/// </summary>
	public static Method onSyncSkillItem_method = new Method("onSyncSkillItem", 1, true, 10000);
	public void onSyncSkillItem(ItemData data)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onSyncSkillItem_method.MethodId(), onSyncSkillItem_method.OneWay(), null);
		// SetCount(1) matches the single Set below. Each Set index is the field index that the
		// servlet's inner switch loads from, so data goes out as field 1.
		call.SetCount(1);
		call.Set(1, data);
		OutGoing(onSyncSkillItem_method, call);
	}

	public static Method onRemoveSkillItem_method = new Method("onRemoveSkillItem", 2, true, 10000);
	public void onRemoveSkillItem(long itemUuid)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onRemoveSkillItem_method.MethodId(), onRemoveSkillItem_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, itemUuid);
		OutGoing(onRemoveSkillItem_method, call);
	}

	public static Method onSyncSkillItems_method = new Method("onSyncSkillItems", 3, true, 10000);
	public void onSyncSkillItems(System.Collections.Generic.List<ItemData> data)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onSyncSkillItems_method.MethodId(), onSyncSkillItems_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, data);
		OutGoing(onSyncSkillItems_method, call);
	}

}

public class ClientRoleSkillPackageProxyFactory : IProxyFactory
{
    public ClientRoleSkillPackageProxyFactory()
    {
        // Registers under the same string that CreateProxy passes to each proxy and that the
        // servlet's InterfaceName returns.
        hcore.System.Instance.RegisterProxyFactory("ClientRoleSkillPackage", this);
    }
    public ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleSkillPackageProxy("ClientRoleSkillPackage", id);
    }
}

// servlet
public abstract class ClientRoleSkillPackageServlet : Servlet
{
    public ClientRoleSkillPackageServlet(bool reg, long id) : base(reg, id)
	{
    }
	public abstract void onSyncSkillItem(ItemData data);

	public abstract void onRemoveSkillItem(long itemUuid);

	public abstract void onSyncSkillItems(System.Collections.Generic.List<ItemData> data);


	public override string InterfaceName()
	{
		return "ClientRoleSkillPackage";
	}
	/// <summary>
	/// Each case reads a ushort field count, then for each field a ushort tag that Serializer
	/// splits into a field index and a data type. Fields with an unknown index are skipped with
	/// SkipBuffer so the stream is left at the next tag, and a warning is logged.
	/// </summary>
	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
        switch(method_id)
		{
            case 1:
            {
                object param_data = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(ItemData),ref param_data);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleSkillPackageServlet!");
                       } break;
					}                
				}
                // A call with no field 1 passes null to onSyncSkillItem.
                onSyncSkillItem( (ItemData) param_data);
            } break;
            case 2:
            {
                object param_itemUuid = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(long),ref param_itemUuid);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleSkillPackageServlet!");
                       } break;
					}                
				}
                // Unlike the ItemData cases, itemUuid is a value type. If field 1 is absent,
                // param_itemUuid stays null and the (long) unboxing cast throws
                // NullReferenceException before the handler runs.
                onRemoveSkillItem( (long) param_itemUuid);
            } break;
            case 3:
            {
                object param_data = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            // The target type is the full generic list type, which matches the
                            // proxy's onSyncSkillItems argument.
                            Serializer.Load(inStream, datatype,typeof(System.Collections.Generic.List<ItemData>),ref param_data);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleSkillPackageServlet!");
                       } break;
					}                
				}
                onSyncSkillItems( (System.Collections.Generic.List<ItemData>) param_data);
            } break;
            default:
			{
                // An unknown method id reads nothing further from the stream and only logs an
                // error.
                LogSystem<LogicLog>.Error("method " + method_id + " not found in ClientRoleSkillPackageServlet!");
            } break;
        }
    }
}

/*
 * Sends and receives title rate updates, a dictionary from long keys to int values, through the
 * ClientRoleTitle interface. Init constructs a factory that registers itself under that name. Its
 * proxies pack the dictionary as field 1 of an AsyncCall for OutGoing, and the abstract servlet's
 * Process decodes field 1 back into a dictionary and calls onTitleRateUpdate.
 */
using hcore;

public class client_role_title
{
	public static void Init()
	{
        new ClientRoleTitleProxyFactory();
	}
}
// proxy
public class ClientRoleTitleProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "ClientRoleTitle";
	}
	public ClientRoleTitleProxy(string inf, long id) : base(inf, id)
	{}
	/// <summary>
	/// Id 1 is the case that ClientRoleTitleServlet.Process dispatches on.
	/// </summary>
	public static Method onTitleRateUpdate_method = new Method("onTitleRateUpdate", 1, true, 10000);
	public void onTitleRateUpdate(System.Collections.Generic.Dictionary<long, int> conditions)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onTitleRateUpdate_method.MethodId(), onTitleRateUpdate_method.OneWay(), null);
		call.SetCount(1);
		// The whole dictionary travels as a single field, index 1.
		call.Set(1, conditions);
		OutGoing(onTitleRateUpdate_method, call);
	}

}

public class ClientRoleTitleProxyFactory : IProxyFactory
{
    public ClientRoleTitleProxyFactory()
    {
        // Uses the same name that CreateProxy and the servlet's InterfaceName use.
        hcore.System.Instance.RegisterProxyFactory("ClientRoleTitle", this);
    }
    public ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleTitleProxy("ClientRoleTitle", id);
    }
}

// servlet
public abstract class ClientRoleTitleServlet : Servlet
{
    public ClientRoleTitleServlet(bool reg, long id) : base(reg, id)
	{
    }
	public abstract void onTitleRateUpdate(System.Collections.Generic.Dictionary<long, int> conditions);


	public override string InterfaceName()
	{
		return "ClientRoleTitle";
	}
	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
        switch(method_id)
		{
            case 1:
            {
                object param_conditions = null;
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
                            // Load receives the full generic dictionary type as its target.
                            Serializer.Load(inStream, datatype,typeof(System.Collections.Generic.Dictionary<long, int>),ref param_conditions);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTitleServlet!");
                       } break;
					}                
				}
                // With no field 1, the handler receives null rather than an empty dictionary.
                onTitleRateUpdate( (System.Collections.Generic.Dictionary<long, int>) param_conditions);
            } break;
            default:
			{
                // Other ids consume nothing further from the stream and only log an error.
                LogSystem<LogicLog>.Error("method " + method_id + " not found in ClientRoleTitleServlet!");
            } break;
        }
    }
}

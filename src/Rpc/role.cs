/*
 * Defines two interfaces, Role and RoleCallBack, each as a proxy, its factory and an abstract
 * servlet. For handleCmd and reConnect, the proxy calls share.on_start_rpc, sends a subclassed
 * AsyncCall that holds the success callback, and calls WaitTimeout with the method's timeout.
 * NotifyReady runs the success callback, the delegate given to Init runs the error callbacks, and
 * both call share.on_end_rpc first. On the receiving side, Process runs the override; for
 * handleCmd it writes the returned string at field 0, where NotifyReady reads it.
 */
using System.Collections.Generic;
using hcore;


public class role
{
	public static void Init()
	{
		// Registers factories for both interfaces; each factory registers itself in its
		// constructor.
		new RoleProxyFactory();
		new RoleCallBackProxyFactory();
	}
}

public class RoleProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "Role";
	}

	public RoleProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// 后登录
	/// </summary>
	public void postLogin()
	{
		// Sends a call with zero arguments; the servlet side still reads a field count and skips
		// any fields it finds.
		AsyncCall call = new AsyncCall();
		call.Init(postLogin_method.MethodId(), postLogin_method.OneWay());
		call.SetCount(0);
		OutGoing(postLogin_method, call);
	}
	public static Method postLogin_method = new Method("postLogin", 1, true, 10000);

	public void handleCmd(string cmd, Callback<string> callback, Callback<runtime_exception> exception_callback = null)
	{
		// on_start_rpc receives this proxy before the call is built; both NotifyReady and the
		// error delegate call on_end_rpc to pair with it.
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		handleCmdCall call = new handleCmdCall();
		// The error delegate runs in a fixed order: share.on_end_rpc, then this call's
		// exception_callback if one was given, then share.exception_callback. The caller's own
		// handler therefore sees the error before the shared one.
		call.Init(handleCmd_method.MethodId(), handleCmd_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		// onSuccess is set before OutGoing, so it is in place once the call is sent.
		call.onSuccess = callback;
		call.SetCount(1);
		call.Set(1, cmd);
		OutGoing(handleCmd_method, call);
		call.WaitTimeout(handleCmd_method.Timeout());
	}
	/// <summary>
	/// Id 2 selects case 2 in RoleServlet.Process, whose return value is written back for
	/// handleCmdCall.
	/// </summary>
	public static Method handleCmd_method = new Method("handleCmd", 2, false, 10000);

	/// <summary>
	/// 重连
	/// </summary>
	public void reConnect(Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		reConnectCall call = new reConnectCall();
		call.Init(reConnect_method.MethodId(), reConnect_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(0);
		OutGoing(reConnect_method, call);
		call.WaitTimeout(reConnect_method.Timeout());
	}
	public static Method reConnect_method = new Method("reConnect", 3, false, 10000);
	public class handleCmdCall : AsyncCall
	{
		public Callback<string> onSuccess;

		/// <summary>
		/// on_end_rpc runs even when onSuccess is null; with a callback set, the result string is
		/// read from field 0, the index RoleServlet.Process saves it under.
		/// </summary>
		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
			{
				string __ret = Get<string>(0);
				onSuccess(__ret);
			}
		}
	}
	public class reConnectCall : AsyncCall
	{
		public Callback onSuccess;

		/// <summary>
		/// reConnect returns nothing, so no field is read; only on_end_rpc and the callback run.
		/// </summary>
		public override void NotifyReady()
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

public class RoleProxyFactory : IProxyFactory
{
	public RoleProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("Role", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleProxy(RoleProxy.interface_name(), id);
	}
}

/// <summary>
/// Extends SessionServlet, while RoleCallBackServlet extends Servlet.
/// </summary>
public abstract class RoleServlet : SessionServlet
{
	/// <summary>
	/// 后登录
	/// </summary>
	public abstract void postLogin();

	public abstract string handleCmd(string cmd);

	/// <summary>
	/// 重连
	/// </summary>
	public abstract void reConnect();

	public RoleServlet(bool reg, long id)
		: base(reg, id)
	{
		// do nothing!
	}

	public override string InterfaceName()
	{
		return "Role";
	}

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		switch (method_id)
		{
		case 1:
			{
				// postLogin takes no parameters, so there is no field switch. Every field received
				// is skipped with a warning, and postLogin runs regardless.
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					Serializer.SkipBuffer(param_dataType, inStream);
					LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "RoleServlet!");
				}
				postLogin();
				break;
			}
		case 2:
			{
				object param_cmd = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(string), ref param_cmd);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "RoleServlet!");
						break;
					}
				}
				// The returned string is saved under index 0 in outStream, the index handleCmdCall
				// reads with Get<string>(0). The void methods write nothing back.
				var __ret = handleCmd((string)param_cmd);
				Serializer.Save(outStream, 0, typeof(string), __ret);
				break;
			}
		case 3:
			{
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					Serializer.SkipBuffer(param_dataType, inStream);
					LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "RoleServlet!");
				}
				reConnect();
				break;
			}
		default:
			// Ids other than 1 to 3 are logged as errors, and nothing is read.
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "RoleServlet!");
			break;
		}
	}
}

public class RoleCallBackProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RoleCallBack";
	}

	public RoleCallBackProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// Follows the same request path as RoleProxy.handleCmd, but the command is a
	/// List&lt;string&gt; sent as one argument in field 1, under method id 1.
	/// </summary>
	public void handleCmd(List<string> cmd, Callback<string> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		handleCmdCall call = new handleCmdCall();
		call.Init(handleCmd_method.MethodId(), handleCmd_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(1);
		call.Set(1, cmd);
		OutGoing(handleCmd_method, call);
		call.WaitTimeout(handleCmd_method.Timeout());
	}
	public static Method handleCmd_method = new Method("handleCmd", 1, false, 10000);
	public class handleCmdCall : AsyncCall
	{
		public Callback<string> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
			{
				string __ret = Get<string>(0);
				onSuccess(__ret);
			}
		}
	}
}

public class RoleCallBackProxyFactory : IProxyFactory
{
	public RoleCallBackProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RoleCallBack", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleCallBackProxy(RoleCallBackProxy.interface_name(), id);
	}
}

public abstract class RoleCallBackServlet : Servlet
{
	public abstract string handleCmd(List<string> cmd);

	public RoleCallBackServlet(bool reg, long id)
		: base(reg, id)
	{
		// do nothing!
	}

	public override string InterfaceName()
	{
		return "RoleCallBack";
	}

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		switch (method_id)
		{
		case 1:
			{
				object param_cmd = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(List<string>), ref param_cmd);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "RoleCallBackServlet!");
						break;
					}
				}
				// The returned string goes to field 0, as in RoleServlet, for
				// RoleCallBackProxy.handleCmdCall to read.
				var __ret = handleCmd((List<string>)param_cmd);
				Serializer.Save(outStream, 0, typeof(string), __ret);
				break;
			}
		default:
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "RoleCallBackServlet!");
			break;
		}
	}


}

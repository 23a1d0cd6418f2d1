/*
 * Holds the generated RPC code for two interfaces, Login and RoleInfo. Each two-way proxy method
 * fires on_start_rpc, builds a typed AsyncCall, sets the arguments at field indices from 1, sends
 * the call and waits with the method's timeout. The call's NotifyReady reads the reply at index 0
 * and passes it to the success callback. The factories register each proxy type under its
 * interface name. The servlets decode incoming arguments by field index and dispatch to abstract
 * methods, writing any return value at index 0.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// The login interfaces: the account's role list, role login and creation (Login), and the role's own
/// settings (RoleInfo), in the generated form of their neighbours.
/// </summary>
public class login
{
	/// <summary>
	/// Constructing the factories registers them; the instances themselves are not kept.
	/// </summary>
	public static void Init()
	{
		new LoginProxyFactory();
		new RoleInfoProxyFactory();
	}
}

public class RoleListData
{
	/// <summary>
	/// The ProtoMember numbers label the fields for serialization, so renumbering one changes what
	/// the other side reads into it.
	/// </summary>
	[ProtoMember(1)] public long uuid;
	[ProtoMember(2)] public int zoneId;
	[ProtoMember(3)] public string name;
}

public class LoginProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "Login";
	}

	public LoginProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// On failure this runs the on_end_rpc hook, then the given exception callback, then the shared
	/// one; on success loadRoleListCall.NotifyReady runs instead.
	/// </summary>
	public void loadRoleList(string openId, string openKey, Callback<List<RoleListData>> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		loadRoleListCall call = new loadRoleListCall();
		call.Init(loadRoleList_method.MethodId(), loadRoleList_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(2);
		// openId and openKey go at fields 1 and 2, matching the types row for method 1 in
		// LoginServlet.Process.
		call.Set(1, openId);
		call.Set(2, openKey);
		OutGoing(loadRoleList_method, call);
		call.WaitTimeout(loadRoleList_method.Timeout());
	}
	/// <summary>
	/// Ids 1, 2 and 3 of the Login methods must match the cases in LoginServlet.Process.
	/// </summary>
	public static Method loadRoleList_method = new Method("loadRoleList", 1, false, 10000);

	public void login(long uuid, int zoneId, Callback<RoleData> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		loginCall call = new loginCall();
		call.Init(login_method.MethodId(), login_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(2);
		call.Set(1, uuid);
		call.Set(2, zoneId);
		OutGoing(login_method, call);
		call.WaitTimeout(login_method.Timeout());
	}
	public static Method login_method = new Method("login", 2, false, 10000);

	public void createRole(string name, byte sex, int headId, string inviteCode, List<int> avatarParts, List<byte> avatarColors, Callback<RoleListData> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		createRoleCall call = new createRoleCall();
		call.Init(createRole_method.MethodId(), createRole_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		// The six arguments go at fields 1 to 6, in the order of the types row for method 3 in
		// LoginServlet.Process.
		call.SetCount(6);
		call.Set(1, name);
		call.Set(2, sex);
		call.Set(3, headId);
		call.Set(4, inviteCode);
		call.Set(5, avatarParts);
		call.Set(6, avatarColors);
		OutGoing(createRole_method, call);
		call.WaitTimeout(createRole_method.Timeout());
	}
	public static Method createRole_method = new Method("createRole", 3, false, 10000);

	public class loadRoleListCall : AsyncCall
	{
		public Callback<List<RoleListData>> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
			{
				// The reply is read at index 0, where LoginServlet writes it with
				// Serializer.Save(outStream, 0, ...).
				List<RoleListData> __ret = Get<List<RoleListData>>(0);
				onSuccess(__ret);
			}
		}
	}
	public class loginCall : AsyncCall
	{
		public Callback<RoleData> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
			{
				RoleData __ret = Get<RoleData>(0);
				onSuccess(__ret);
			}
		}
	}
	public class createRoleCall : AsyncCall
	{
		public Callback<RoleListData> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
			{
				RoleListData __ret = Get<RoleListData>(0);
				onSuccess(__ret);
			}
		}
	}
}

public class LoginProxyFactory : IProxyFactory
{
	public LoginProxyFactory()
	{
		// The name registered here must equal LoginProxy.interface_name() and
		// LoginServlet.InterfaceName().
		hcore.System.Instance.RegisterProxyFactory("Login", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new LoginProxy(LoginProxy.interface_name(), id);
	}
}

public abstract class LoginServlet : SessionServlet
{
	public abstract List<RoleListData> loadRoleList(string openId, string openKey);

	public abstract RoleData login(long uuid, int zoneId);

	public abstract RoleListData createRole(string name, byte sex, int headId, string inviteCode, List<int> avatarParts, List<byte> avatarColors);

	public LoginServlet(bool reg, long id)
		: base(reg, id)
	{
	}

	public override string InterfaceName()
	{
		return "Login";
	}

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		// Seven slots hold createRole's six arguments plus the unused slot 0, so param[fieldId]
		// lines up with the field index.
		object[] param = new object[7];
		Type[] types;
		switch (method_id)
		{
		case 1:
			// Index 0 of each types row is null so that types[fieldId] is the field's type; for
			// method 2, field 1 is read as a long and field 2 as an int.
			types = new Type[] { null, typeof(string), typeof(string) };
			break;
		case 2:
			types = new Type[] { null, typeof(long), typeof(int) };
			break;
		case 3:
			types = new Type[] { null, typeof(string), typeof(byte), typeof(int), typeof(string), typeof(List<int>), typeof(List<byte>) };
			break;
		default:
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "LoginServlet!");
			// Returning before the read loop means the arguments of an unknown method are not
			// consumed.
			return;
		}
		uint param_count = inStream.ReadCount();
		for (uint param_i = 0; param_i < param_count; ++param_i)
		{
			ushort param_head = (ushort)inStream.ReadCount();
			ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
			Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
			// A field index of 0 or past the end of the row is skipped with a warning; field 3
			// sent to method 2 is one such case.
			if (param_fieldId > 0 && param_fieldId < types.Length)
			{
				Serializer.Load(inStream, param_dataType, types[param_fieldId], ref param[param_fieldId]);
			}
			else
			{
				Serializer.SkipBuffer(param_dataType, inStream);
				LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "LoginServlet!");
			}
		}
		switch (method_id)
		{
		case 1:
			// Each return value is written at index 0, which the proxy's call classes read back
			// with Get(0).
			Serializer.Save(outStream, 0, typeof(List<RoleListData>), loadRoleList((string)param[1], (string)param[2]));
			break;
		case 2:
			Serializer.Save(outStream, 0, typeof(RoleData), login((long)param[1], (int)param[2]));
			break;
		case 3:
			Serializer.Save(outStream, 0, typeof(RoleListData), createRole((string)param[1], (byte)param[2], (int)param[3], (string)param[4], (List<int>)param[5], (List<byte>)param[6]));
			break;
		}
	}
}

public class RoleInfoProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RoleInfo";
	}

	public RoleInfoProxy(string inf, long id) : base(inf, id)
	{
	}

	public void changeName(string name, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		// changeNameCall reports success without a value, because changeName returns nothing.
		changeNameCall call = new changeNameCall();
		call.Init(changeName_method.MethodId(), changeName_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(1);
		call.Set(1, name);
		OutGoing(changeName_method, call);
		call.WaitTimeout(changeName_method.Timeout());
	}
	public static Method changeName_method = new Method("changeName", 1, false, 10000);

	/// <summary>
	/// Sent with no callbacks, no start or end hooks and no timeout wait; its Method passes true
	/// where the two-way methods pass false.
	/// </summary>
	public void useExchangeCode(string code)
	{
		AsyncCall call = new AsyncCall();
		call.Init(useExchangeCode_method.MethodId(), useExchangeCode_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, code);
		OutGoing(useExchangeCode_method, call);
	}
	public static Method useExchangeCode_method = new Method("useExchangeCode", 2, true, 10000);

	public class changeNameCall : AsyncCall
	{
		public Callback onSuccess;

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

public class RoleInfoProxyFactory : IProxyFactory
{
	public RoleInfoProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RoleInfo", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleInfoProxy(RoleInfoProxy.interface_name(), id);
	}
}

public abstract class RoleInfoServlet : SessionServlet
{
	public abstract void changeName(string name);

	public abstract void useExchangeCode(string code);

	public RoleInfoServlet(bool reg, long id)
		: base(reg, id)
	{
	}

	public override string InterfaceName()
	{
		return "RoleInfo";
	}

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		// Both RoleInfo methods take a single string at field 1, so one slot serves either; the
		// arguments are decoded before the method id is checked, so an unknown id still consumes
		// its fields before the error is logged.
		object param_text = null;
		uint param_count = inStream.ReadCount();
		for (uint param_i = 0; param_i < param_count; ++param_i)
		{
			ushort param_head = (ushort)inStream.ReadCount();
			ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
			Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
			if (param_fieldId == 1)
			{
				Serializer.Load(inStream, param_dataType, typeof(string), ref param_text);
			}
			else
			{
				Serializer.SkipBuffer(param_dataType, inStream);
				LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "RoleInfoServlet!");
			}
		}
		switch (method_id)
		{
		case 1:
			changeName((string)param_text);
			break;
		case 2:
			useExchangeCode((string)param_text);
			break;
		default:
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "RoleInfoServlet!");
			break;
		}
	}
}

/*
 * Client and server halves of the RoleWeaponPackage interface: equip, unequip, enhance, combine
 * and recycle. Unlike the pet package, each proxy method builds its own nested AsyncCall subclass.
 * The method fires share.on_start_rpc, wires an error delegate, sets numbered arguments, calls
 * OutGoing and then WaitTimeout. When NotifyReady fires, the nested call classes run
 * share.on_end_rpc and then the caller's callback; bool results are read at index 0.
 * RoleWeaponPackageServlet decodes incoming ids 1 to 5 through paramTypes and calls the matching
 * abstract method.
 */
using hcore;

public class role_weapon_package
{
	public static void Init()
	{
		new RoleWeaponPackageProxyFactory();
	}
}

public class RoleWeaponPackageProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RoleWeaponPackage";
	}

	public RoleWeaponPackageProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// The five methods take ids 1 to 5 in the order declared. These ids must match both the
	/// servlet's switch cases and its paramTypes rows.
	/// </summary>
	public static Method equip_method = new Method("equip", 1, false, 10000);
	public void equip(long uuid, long weaponUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		equipCall call = new equipCall();
		// On error, the delegate ends the shared hook first, then calls the caller's
		// exception_callback, then the shared share.exception_callback; either of the last two may
		// be null.
		call.Init(equip_method.MethodId(), equip_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		// SetCount must equal the number of Set calls that follow. Fields are numbered from 1,
		// which is why the servlet reads them as p[1] and p[2].
		call.SetCount(2);
		call.Set(1, uuid);
		call.Set(2, weaponUuid);
		// OutGoing comes before WaitTimeout, so the timeout is started only after the call has
		// been handed on.
		OutGoing(equip_method, call);
		call.WaitTimeout(equip_method.Timeout());
	}

	public static Method unequip_method = new Method("unequip", 2, false, 10000);
	public void unequip(long uuid, long weaponUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		unequipCall call = new unequipCall();
		call.Init(unequip_method.MethodId(), unequip_method.OneWay(), delegate(runtime_exception e) {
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
		call.Set(2, weaponUuid);
		OutGoing(unequip_method, call);
		call.WaitTimeout(unequip_method.Timeout());
	}

	public static Method enhanceWeapon_method = new Method("enhanceWeapon", 3, false, 10000);
	/// <summary>
	/// Unlike equip, this callback takes a bool, which enhanceWeaponCall reads at index 0.
	/// </summary>
	public void enhanceWeapon(long weaponUuid, Callback<bool> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		enhanceWeaponCall call = new enhanceWeaponCall();
		call.Init(enhanceWeapon_method.MethodId(), enhanceWeapon_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(1);
		call.Set(1, weaponUuid);
		OutGoing(enhanceWeapon_method, call);
		call.WaitTimeout(enhanceWeapon_method.Timeout());
	}

	public static Method combineWeapon_method = new Method("combineWeapon", 4, false, 10000);
	/// <summary>
	/// dstWeaponUuid is field 1 and weaponUuid is field 2. Swapping them swaps the roles the
	/// servlet's combineWeapon receives.
	/// </summary>
	public void combineWeapon(long dstWeaponUuid, long weaponUuid, Callback<bool> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		combineWeaponCall call = new combineWeaponCall();
		call.Init(combineWeapon_method.MethodId(), combineWeapon_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(2);
		call.Set(1, dstWeaponUuid);
		call.Set(2, weaponUuid);
		OutGoing(combineWeapon_method, call);
		call.WaitTimeout(combineWeapon_method.Timeout());
	}

	public static Method recycle_method = new Method("recycle", 5, false, 10000);
	/// <summary>
	/// recycle takes an item uuid rather than a weapon uuid, and it returns no result.
	/// </summary>
	public void recycle(long itemUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		recycleCall call = new recycleCall();
		call.Init(recycle_method.MethodId(), recycle_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(1);
		call.Set(1, itemUuid);
		OutGoing(recycle_method, call);
		call.WaitTimeout(recycle_method.Timeout());
	}

	/// <summary>
	/// equipCall, unequipCall and recycleCall differ only in name. Each one ends the shared hook
	/// and then calls a parameterless success callback.
	/// </summary>
	public class equipCall : AsyncCall
	{
		public Callback onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
				onSuccess();
		}
	}
	public class unequipCall : AsyncCall
	{
		public Callback onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
				onSuccess();
		}
	}
	public class enhanceWeaponCall : AsyncCall
	{
		public Callback<bool> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			// Index 0 is the result slot the servlet fills with Serializer.Save(outStream, 0,
			// ...).
			if (onSuccess != null)
				onSuccess(Get<bool>(0));
		}
	}
	public class combineWeaponCall : AsyncCall
	{
		public Callback<bool> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
				onSuccess(Get<bool>(0));
		}
	}
	public class recycleCall : AsyncCall
	{
		public Callback onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
				onSuccess();
		}
	}
}

public class RoleWeaponPackageProxyFactory : IProxyFactory
{
	public RoleWeaponPackageProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RoleWeaponPackage", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleWeaponPackageProxy(RoleWeaponPackageProxy.interface_name(), id);
	}
}

/// <summary>
/// Incoming side. Process decodes the arguments by field index and calls the matching abstract method;
/// enhanceWeapon and combineWeapon write their result at index 0.
/// </summary>
public abstract class RoleWeaponPackageServlet : Servlet
{
	public abstract void equip(long uuid, long weaponUuid);

	public abstract void unequip(long uuid, long weaponUuid);

	public abstract bool enhanceWeapon(long weaponUuid);

	public abstract bool combineWeapon(long dstWeaponUuid, long weaponUuid);

	public abstract void recycle(long itemUuid);

	public RoleWeaponPackageServlet(bool reg, long id) : base(reg, id) {}

	public override string InterfaceName()
	{
		return "RoleWeaponPackage";
	}

	/// <summary>
	/// Row i is the argument list of method id i. Rows 3 and 5 hold one long each; rows 1, 2 and 4
	/// hold two.
	/// </summary>
	static readonly System.Type[][] paramTypes = {
		null,
		new System.Type[] { typeof(long), typeof(long) },
		new System.Type[] { typeof(long), typeof(long) },
		new System.Type[] { typeof(long) },
		new System.Type[] { typeof(long), typeof(long) },
		new System.Type[] { typeof(long) },
	};

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		// Rejects 0 and any id above 5 with a log entry; no reply is written.
		if (method_id < 1 || method_id >= paramTypes.Length)
		{
			LogSystem<LogicLog>.Error("method " + method_id + " not found in RoleWeaponPackageServlet!");
			return;
		}
		object[] p = RpcCalls.LoadParams(inStream, paramTypes[method_id], "RoleWeaponPackageServlet");
		switch (method_id)
		{
		case 1:
			equip((long)p[1], (long)p[2]);
			break;
		case 2:
			unequip((long)p[1], (long)p[2]);
			break;
		case 3:
			// Cases 3 and 4 reply; cases 1, 2 and 5 write nothing to outStream.
			Serializer.Save(outStream, 0, typeof(bool), enhanceWeapon((long)p[1]));
			break;
		case 4:
			Serializer.Save(outStream, 0, typeof(bool), combineWeapon((long)p[1], (long)p[2]));
			break;
		case 5:
			recycle((long)p[1]);
			break;
		}
	}
}

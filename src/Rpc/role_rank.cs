using System.Collections.Generic;
using hcore;

public class role_rank
{
	public static void Init()
	{
		new RoleRankProxyFactory();
	}
}

public class RoleRankProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RoleRank";
	}

	public RoleRankProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// zoneId is field 3; the out list comes back at its ProtoParam index 2.
	/// </summary>
	public static Method loadDynamicRank_method = new Method("loadDynamicRank", 2, false, 10000);
	public void loadDynamicRank(int rankType, int zoneId, Callback<List<DynamicRankFullPlayerData>> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		loadDynamicRankCall call = new loadDynamicRankCall();
		call.Init(loadDynamicRank_method.MethodId(), loadDynamicRank_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(2);
		call.Set(1, rankType);
		call.Set(3, zoneId);
		OutGoing(loadDynamicRank_method, call);
		call.WaitTimeout(loadDynamicRank_method.Timeout());
	}

	public class loadDynamicRankCall : AsyncCall
	{
		public Callback<List<DynamicRankFullPlayerData>> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
				onSuccess(Get<List<DynamicRankFullPlayerData>>(2));
		}
	}
}

public class RoleRankProxyFactory : IProxyFactory
{
	public RoleRankProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RoleRank", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleRankProxy(RoleRankProxy.interface_name(), id);
	}
}

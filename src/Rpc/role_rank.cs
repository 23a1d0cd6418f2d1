/*
 * Asks the RoleRank service for one dynamic ranking and receives a list of players. The proxy's
 * loadDynamicRank builds a loadDynamicRankCall by hand with fields 1 and 3, sends it and starts
 * its timeout. loadDynamicRankCall.NotifyReady reads the list back at index 2.
 * RoleRankServlet.Process is the matching receiver: it accepts only method id 2, decodes the two
 * int fields and writes the subclass's list at index 2.
 */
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
		// The shared start hook runs before the call exists. Whichever way the call ends, through
		// the error delegate or through NotifyReady, on_end_rpc runs, so the two hooks stay
		// paired.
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
		// The count is the number of fields set below (2), not the highest field number (3).
		call.SetCount(2);
		call.Set(1, rankType);
		call.Set(3, zoneId);
		// The call goes out first; only then is the method's Timeout() applied to it.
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

public abstract class RoleRankServlet : SessionServlet
{
	public abstract List<DynamicRankFullPlayerData> loadDynamicRank(int rankType, int zoneId);

	public RoleRankServlet(bool reg, long id)
		: base(reg, id)
	{
	}

	public override string InterfaceName()
	{
		return "RoleRank";
	}

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		// Sized 4 so that field 3 can be stored at its own index; slots 0 and 2 stay null.
		object[] param = new object[4];
		if (method_id != 2)
		{
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "RoleRankServlet!");
			return;
		}
		// Each field arrives as a head that packs its index and data type, followed by its value.
		uint param_count = inStream.ReadCount();
		for (uint param_i = 0; param_i < param_count; ++param_i)
		{
			ushort param_head = (ushort)inStream.ReadCount();
			ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
			Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
			if (param_fieldId == 1 || param_fieldId == 3)
			{
				Serializer.Load(inStream, param_dataType, typeof(int), ref param[param_fieldId]);
			}
			else
			{
				// An unknown field is skipped using its data type, so the next head is read from
				// the right position. The field is then reported as a warning.
				Serializer.SkipBuffer(param_dataType, inStream);
				LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "RoleRankServlet!");
			}
		}
		// Written at index 2, the slot that loadDynamicRankCall.NotifyReady reads.
		Serializer.Save(outStream, 2, typeof(List<DynamicRankFullPlayerData>), loadDynamicRank((int)param[1], (int)param[3]));
	}
}

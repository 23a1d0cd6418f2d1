using System;
using System.Collections.Generic;
using hcore;

public class role_package
{
	public static void Init()
	{
		new RolePackageProxyFactory();
	}
}

public class RolePackageProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RolePackage";
	}

	public RolePackageProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// The gained item ids and counts come back at ProtoParam 2 and 3.
	/// </summary>
	public static Method exchange_method = new Method("exchange", 1, false, 10000);
	public void exchange(int exchangeId, Action<List<int>, List<int>> callback, Callback<runtime_exception> exception_callback = null)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(this);
		exchangeCall call = new exchangeCall();
		call.Init(exchange_method.MethodId(), exchange_method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.onSuccess = callback;
		call.SetCount(1);
		call.Set(1, exchangeId);
		OutGoing(exchange_method, call);
		call.WaitTimeout(exchange_method.Timeout());
	}

	public class exchangeCall : AsyncCall
	{
		public Action<List<int>, List<int>> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (onSuccess != null)
				onSuccess(Get<List<int>>(2), Get<List<int>>(3));
		}
	}
}

public class RolePackageProxyFactory : IProxyFactory
{
	public RolePackageProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RolePackage", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RolePackageProxy(RolePackageProxy.interface_name(), id);
	}
}

public abstract class RolePackageServlet : SessionServlet
{
	public abstract void exchange(int exchangeId, out List<int> itemIds, out List<int> itemCounts);

	public RolePackageServlet(bool reg, long id)
		: base(reg, id)
	{
	}

	public override string InterfaceName()
	{
		return "RolePackage";
	}

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		object[] param = new object[2];
		if (method_id != 1)
		{
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "RolePackageServlet!");
			return;
		}
		uint param_count = inStream.ReadCount();
		for (uint param_i = 0; param_i < param_count; ++param_i)
		{
			ushort param_head = (ushort)inStream.ReadCount();
			ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
			Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
			if (param_fieldId == 1)
			{
				Serializer.Load(inStream, param_dataType, typeof(int), ref param[1]);
			}
			else
			{
				Serializer.SkipBuffer(param_dataType, inStream);
				LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "RolePackageServlet!");
			}
		}
		List<int> itemIds;
		List<int> itemCounts;
		exchange((int)param[1], out itemIds, out itemCounts);
		Serializer.Save(outStream, 2, typeof(List<int>), itemIds);
		Serializer.Save(outStream, 3, typeof(List<int>), itemCounts);
	}
}

/*
 * Wires the RolePackage interface on both ends. RolePackageProxy sends requests through
 * RpcCalls.Send, with a VoidCall or an exchangeCall to receive the reply. RolePackageServlet
 * decodes incoming arguments with RpcCalls.LoadParams using a per-method type table and calls its
 * abstract handlers. Method ids 1 to 4 are shared by the proxy's Method objects, the servlet's
 * paramTypes rows and its switch cases, so they must change together.
 */
using System;
using System.Collections.Generic;
using hcore;

// RolePackage: the role's item requests (use, open through the exchange table, sell, a video fitment's video); each request is sent through RpcCalls.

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

	public static Method useItem_method = new Method("useItem", 1, false, 10000);
	public void useItem(int itemId, int count, long targetUuid, int param1, int param2, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		// The five arguments become fields 1 to 5 in order, matching paramTypes[1] in the servlet.
		RpcCalls.Send(this, useItem_method, new RpcCalls.VoidCall { onSuccess = callback }, exception_callback, itemId, count, targetUuid, param1, param2);
	}

	/// <summary>The out lists come back at their ProtoParam indices 2 and 3.</summary>
	public static Method exchange_method = new Method("exchange", 2, false, 10000);
	public void exchange(int exchangeId, Action<List<int>, List<int>> callback, Callback<runtime_exception> exception_callback = null)
	{
		// exchangeId travels as field 1, and exchangeCall reads the two reply lists.
		RpcCalls.Send(this, exchange_method, new exchangeCall { onSuccess = callback }, exception_callback, exchangeId);
	}

	public static Method recycleItem_method = new Method("recycleItem", 3, false, 10000);
	public void recycleItem(int itemId, int count, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		RpcCalls.Send(this, recycleItem_method, new RpcCalls.VoidCall { onSuccess = callback }, exception_callback, itemId, count);
	}

	/// <summary>设置视频装饰物的视频</summary>
	public static Method setFitmentVideo_method = new Method("setFitmentVideo", 4, true, 10000);
	/// <summary>
	/// Sent directly, without RpcCalls.Send: there are no hooks, no callbacks and no timeout wait,
	/// and its Method is built with true.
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

/// <summary>
/// Incoming side. Process decodes the arguments by field index and calls the matching abstract method;
/// exchange writes its out lists at indices 2 and 3.
/// </summary>
public abstract class RolePackageServlet : Servlet
{
	public abstract void useItem(int itemId, int count, long targetUuid, int param1, int param2);

	public abstract void exchange(int exchangeId, out List<int> itemIds, out List<int> itemCounts);

	public abstract void recycleItem(int itemId, int count);

	public abstract void setFitmentVideo(long itemUuid, long ownerUuid, long mediaUuid, string path);

	public RolePackageServlet(bool reg, long id) : base(reg, id) {}

	public override string InterfaceName()
	{
		return "RolePackage";
	}

	/// <summary>
	/// The row index is the method id, and row 0 is null so that ids start at 1; each row lists the
	/// argument types in field order, so method 4 reads longs at fields 1 to 3 and a string at
	/// field 4.
	/// </summary>
	static readonly Type[][] paramTypes = {
		null,
		new Type[] { typeof(int), typeof(int), typeof(long), typeof(int), typeof(int) },
		new Type[] { typeof(int) },
		new Type[] { typeof(int), typeof(int) },
		new Type[] { typeof(long), typeof(long), typeof(long), typeof(string) },
	};

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		// Rejects id 0 and ids from 5 up before paramTypes is indexed, so the null row 0 never
		// reaches LoadParams.
		if (method_id < 1 || method_id >= paramTypes.Length)
		{
			LogSystem<LogicLog>.Error("method " + method_id + " not found in RolePackageServlet!");
			return;
		}
		// Slot n holds field n, and value types default to zero, so the unboxing casts below
		// succeed even when a numeric field was not sent.
		object[] p = RpcCalls.LoadParams(inStream, paramTypes[method_id], "RolePackageServlet");
		switch (method_id)
		{
		case 1:
			useItem((int)p[1], (int)p[2], (long)p[3], (int)p[4], (int)p[5]);
			break;
		case 2:
			List<int> itemIds;
			List<int> itemCounts;
			exchange((int)p[1], out itemIds, out itemCounts);
			// The out lists are saved at fields 2 and 3, the indices exchangeCall reads on the
			// proxy side.
			Serializer.Save(outStream, 2, typeof(List<int>), itemIds);
			Serializer.Save(outStream, 3, typeof(List<int>), itemCounts);
			break;
		case 3:
			recycleItem((int)p[1], (int)p[2]);
			break;
		case 4:
			setFitmentVideo((long)p[1], (long)p[2], (long)p[3], (string)p[4]);
			break;
		}
	}
}

/*
 * Collects the request plumbing that the generated proxies and servlets share. Send wraps a
 * two-way call with the global start and end hooks and the error callbacks. VoidCall and
 * ResultCall deliver the reply, and LoadParams decodes incoming arguments for servlets such as
 * RolePackageServlet.
 */
using System;
using System.Collections.Generic;
using hcore;

/// <summary>What the generated request pieces share: sending a two-way call, its reply kinds, and reading the arguments.</summary>
public static class RpcCalls
{
	/// <summary>
	/// on_start_rpc fires before sending, and on_end_rpc fires when the call fails (the delegate)
	/// or succeeds (NotifyReady), so each started call is paired with one end; the caller's
	/// exception callback runs before the shared one.
	/// </summary>
	public static void Send(ObjectProxy proxy, Method method, Call call, Callback<runtime_exception> exception_callback, params object[] args)
	{
		if (share.on_start_rpc != null)
			share.on_start_rpc(proxy);
		call.Init(method.MethodId(), method.OneWay(), delegate(runtime_exception e) {
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			if (exception_callback != null)
				exception_callback(e);
			if (share.exception_callback != null)
				share.exception_callback(e);
		});
		call.SetCount(args.Length);
		for (int i = 0; i < args.Length; i++)
		{
			// args[0] goes to field 1, so the arguments are numbered from 1 in the order given;
			// useItem's five arguments become fields 1 to 5.
			call.Set(i + 1, args[i]);
		}
		proxy.OutGoing(method, call);
		call.WaitTimeout(method.Timeout());
	}

	public class VoidCall : AsyncCall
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

	public class ResultCall<T> : AsyncCall
	{
		public Callback<T> onSuccess;

		public override void NotifyReady()
		{
			if (share.on_end_rpc != null)
				share.on_end_rpc();
			// The result is read at index 0, where the servlets write a return value.
			if (onSuccess != null)
				onSuccess(Get<T>(0));
		}
	}

	/// <summary>The arguments by field index (1 up); a missing one keeps its type's default, an unknown one is skipped.</summary>
	public static object[] LoadParams(NetInStream inStream, Type[] types, string servlet)
	{
		// Slot 0 is left unused so that p[fieldId] matches the field index; for types {int,
		// string}, p starts as [null, 0, null].
		object[] p = new object[types.Length + 1];
		for (int i = 0; i < types.Length; i++)
		{
			p[i + 1] = types[i].IsValueType ? Activator.CreateInstance(types[i]) : null;
		}
		uint count = inStream.ReadCount();
		for (uint i = 0; i < count; ++i)
		{
			ushort head = (ushort)inStream.ReadCount();
			ushort fieldId = Serializer.ParseFieldIndex(head);
			Serializer.DataType dataType = Serializer.ParseDataType(head);
			if (fieldId >= 1 && fieldId <= types.Length)
			{
				Serializer.Load(inStream, dataType, types[fieldId - 1], ref p[fieldId]);
			}
			else
			{
				Serializer.SkipBuffer(dataType, inStream);
				LogSystem<LogicLog>.Warn("param " + fieldId + " not found in " + servlet + "!");
			}
		}
		return p;
	}
}

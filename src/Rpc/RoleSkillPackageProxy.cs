/*
 * Client and server halves of a remote "RoleSkillPackage" interface with seven operations,
 * numbered 1 to 7. Each proxy method builds a call, puts its arguments in numbered slots starting
 * at 1, and sends it with OutGoing. Each operation except setSkillBarPosition then waits using the
 * method's timeout, and a nested call class reports success back to the caller. The shared hooks
 * in `share` bracket these calls: on_start_rpc runs before sending, and on_end_rpc runs on either
 * the success or the error path. The factory registers itself under the interface name so proxies
 * can be made from an object id. The servlet's Process decodes the same numbered slots, calls an
 * abstract handler and writes any bool result to slot 0, where the proxy's Get<bool>(0) reads it.
 */
using hcore;

public class RoleSkillPackageProxy : ObjectProxy
{
	/// <summary>
	/// Must stay equal to the servlet's InterfaceName string, because the factory registers and
	/// creates proxies under this name.
	/// </summary>
	public static string interface_name()
	{
		return "RoleSkillPackage";
	}

	public RoleSkillPackageProxy(string inf, long id) : base(inf, id) {}

	/// <summary>
	/// The second argument is the wire method id and must equal the matching case number in
	/// RoleSkillPackageServlet.Process. The third is what OneWay() later returns, and the last is
	/// what Timeout() returns. This is the only Method here built with true.
	/// </summary>
	public static Method setSkillBarPosition_method = new Method("setSkillBarPosition", 1, true, 10000);
	/// <summary>
	/// Fire-and-forget: it uses a plain AsyncCall with a null error handler, skips on_start_rpc,
	/// never calls WaitTimeout, and takes no callback, so nothing reports completion.
	/// </summary>
	public void setSkillBarPosition(long skillUuid, int pos)
	{
		Call call = new AsyncCall();
		call.Init(setSkillBarPosition_method.MethodId(),
			  setSkillBarPosition_method.OneWay(),
			  null);
		// Slot numbers are the field indices the servlet switches on: 1 is skillUuid and 2 is pos.
		// Reordering them here without changing the servlet would swap the arguments.
		call.SetCount(2);
		call.Set(1, skillUuid);
		call.Set(2, pos);
		OutGoing(setSkillBarPosition_method, call);
	}

	public static Method equip_method = new Method("equip", 2, false, 10000);
	public void equip(long uuid, long skillUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		// Paired with the on_end_rpc call made on both completion paths below, so anything
		// counting calls in flight stays balanced.
		if(share.on_start_rpc != null) 
			share.on_start_rpc(this);

		Call call = new equipCall();
		call.Init(equip_method.MethodId(),
			  equip_method.OneWay(),
			  (runtime_exception e) => { 
				if(share.on_end_rpc != null) 
					share.on_end_rpc();
				if(exception_callback != null)
					exception_callback(e);
				if(share.exception_callback != null)
					share.exception_callback(e);
			  });
		(call as RoleSkillPackageProxy.equipCall).onSuccess = callback;
		call.SetCount(2);
		call.Set(1, uuid);
		call.Set(2, skillUuid);
		OutGoing(equip_method, call);
		// Started after OutGoing, using the 10000 passed to equip_method.
		call.WaitTimeout(equip_method.Timeout());
	}

	public static Method unequip_method = new Method("unequip", 3, false, 10000);
	/// <summary>
	/// Same flow as equip with method id 3. uuid goes in slot 1 and skillUuid in slot 2.
	/// </summary>
	public void unequip(long uuid, long skillUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if(share.on_start_rpc != null) 
			share.on_start_rpc(this);

		Call call = new unequipCall();
		call.Init(unequip_method.MethodId(),
			  unequip_method.OneWay(),
			  (runtime_exception e) => { 
				if(share.on_end_rpc != null) 
					share.on_end_rpc();
				if(exception_callback != null)
					exception_callback(e);
				if(share.exception_callback != null)
					share.exception_callback(e);
			  });
		(call as RoleSkillPackageProxy.unequipCall).onSuccess = callback;
		call.SetCount(2);
		call.Set(1, uuid);
		call.Set(2, skillUuid);
		OutGoing(unequip_method, call);
		call.WaitTimeout(unequip_method.Timeout());
	}

	public static Method levelUpSkill_method = new Method("levelUpSkill", 4, false, 10000);
	/// <summary>
	/// Same flow with method id 4 and a single slot, so SetCount(1).
	/// </summary>
	public void levelUpSkill(long skillUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if(share.on_start_rpc != null) 
			share.on_start_rpc(this);

		Call call = new levelUpSkillCall();
		call.Init(levelUpSkill_method.MethodId(),
			  levelUpSkill_method.OneWay(),
			  (runtime_exception e) => { 
				if(share.on_end_rpc != null) 
					share.on_end_rpc();
				if(exception_callback != null)
					exception_callback(e);
				if(share.exception_callback != null)
					share.exception_callback(e);
			  });
		(call as RoleSkillPackageProxy.levelUpSkillCall).onSuccess = callback;
		call.SetCount(1);
		call.Set(1, skillUuid);
		OutGoing(levelUpSkill_method, call);
		call.WaitTimeout(levelUpSkill_method.Timeout());
	}

	public static Method enhanceSkill_method = new Method("enhanceSkill", 5, false, 10000);
	/// <summary>
	/// Like levelUpSkill, but the callback receives the bool the servlet writes for method 5.
	/// </summary>
	public void enhanceSkill(long skillUuid, Callback<bool> callback, Callback<runtime_exception> exception_callback = null)
	{
		if(share.on_start_rpc != null) 
			share.on_start_rpc(this);

		Call call = new enhanceSkillCall();
		call.Init(enhanceSkill_method.MethodId(),
			  enhanceSkill_method.OneWay(),
			  (runtime_exception e) => { 
				if(share.on_end_rpc != null) 
					share.on_end_rpc();
				if(exception_callback != null)
					exception_callback(e);
				if(share.exception_callback != null)
					share.exception_callback(e);
			  });
		(call as RoleSkillPackageProxy.enhanceSkillCall).onSuccess = callback;
		call.SetCount(1);
		call.Set(1, skillUuid);
		OutGoing(enhanceSkill_method, call);
		call.WaitTimeout(enhanceSkill_method.Timeout());
	}
	/// <summary>
	/// Success path for equip. It runs on_end_rpc before the user callback and reads no result,
	/// since the servlet writes none for method 2.
	/// </summary>
	public class equipCall : AsyncCall
	{
		public Callback onSuccess;
		public override void NotifyReady()
		{
			if(share.on_end_rpc != null)
				share.on_end_rpc();
			if(onSuccess!=null) {
				onSuccess();
			}

		}
	}
	public class unequipCall : AsyncCall
	{
		public Callback onSuccess;
		public override void NotifyReady()
		{
			if(share.on_end_rpc != null)
				share.on_end_rpc();
			if(onSuccess!=null) {
				onSuccess();
			}

		}
	}
	public class levelUpSkillCall : AsyncCall
	{
		public Callback onSuccess;
		public override void NotifyReady()
		{
			if(share.on_end_rpc != null)
				share.on_end_rpc();
			if(onSuccess!=null) {
				onSuccess();
			}

		}
	}
	public class enhanceSkillCall : AsyncCall
	{
		public Callback<bool> onSuccess;
		public override void NotifyReady()
		{
			if(share.on_end_rpc != null)
				share.on_end_rpc();
			if(onSuccess!=null) {
				// Slot 0 is where the servlet's Serializer.Save puts the return value. Argument
				// slots start at 1, so they never clash with it.
				bool ret = Get<bool>(0);
				onSuccess(ret);
			}

		}
	}

	public static Method recycle_method = new Method("recycle", 6, false, 10000);
	/// <summary>
	/// Method id 6. itemUuid is the only argument, in slot 1.
	/// </summary>
	public void recycle(long itemUuid, Callback callback, Callback<runtime_exception> exception_callback = null)
	{
		if(share.on_start_rpc != null) 
			share.on_start_rpc(this);

		Call call = new recycleCall();
		call.Init(recycle_method.MethodId(),
			  recycle_method.OneWay(),
			  (runtime_exception e) => { 
				if(share.on_end_rpc != null) 
					share.on_end_rpc();
				if(exception_callback != null)
					exception_callback(e);
				if(share.exception_callback != null)
					share.exception_callback(e);
			  });
		(call as RoleSkillPackageProxy.recycleCall).onSuccess = callback;
		call.SetCount(1);
		call.Set(1, itemUuid);
		OutGoing(recycle_method, call);
		call.WaitTimeout(recycle_method.Timeout());
	}
	/// <summary>
	/// Success handler for recycle. It only ends the RPC and calls the plain callback.
	/// </summary>
	public class recycleCall : AsyncCall
	{
		public Callback onSuccess;
		public override void NotifyReady()
		{
			if(share.on_end_rpc != null)
				share.on_end_rpc();
			if(onSuccess!=null) {
				onSuccess();
			}

		}
	}

	public static Method combineSkill_method = new Method("combineSkill", 7, false, 10000);
	/// <summary>
	/// Method id 7. dstSkillUuid goes in slot 1 and skillUuid in slot 2, matching the servlet's
	/// case 7.
	/// </summary>
	public void combineSkill(long dstSkillUuid, long skillUuid, Callback<bool> callback, Callback<runtime_exception> exception_callback = null)
	{
		if(share.on_start_rpc != null) 
			share.on_start_rpc(this);

		Call call = new combineSkillCall();
		call.Init(combineSkill_method.MethodId(),
			  combineSkill_method.OneWay(),
			  (runtime_exception e) => { 
				if(share.on_end_rpc != null) 
					share.on_end_rpc();
				if(exception_callback != null)
					exception_callback(e);
				if(share.exception_callback != null)
					share.exception_callback(e);
			  });
		(call as RoleSkillPackageProxy.combineSkillCall).onSuccess = callback;
		call.SetCount(2);
		call.Set(1, dstSkillUuid);
		call.Set(2, skillUuid);
		OutGoing(combineSkill_method, call);
		call.WaitTimeout(combineSkill_method.Timeout());
	}
	public class combineSkillCall : AsyncCall
	{
		public Callback<bool> onSuccess;
		public override void NotifyReady()
		{
			if(share.on_end_rpc != null)
				share.on_end_rpc();
			if(onSuccess!=null) {
				// Reads the servlet's combineSkill result from slot 0, the same way
				// enhanceSkillCall does.
				bool ret = Get<bool>(0);
				onSuccess(ret);
			}

		}
	}
}
/// <summary>
/// Creating an instance is enough to register it. The constructor hands itself to hcore.System
/// under the proxy's interface name.
/// </summary>
public class RoleSkillPackageProxyFactory : IProxyFactory
{
	public RoleSkillPackageProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory(RoleSkillPackageProxy.interface_name(),this);
	}

	/// <summary>
	/// Builds a proxy for a remote object id, always under the same interface name.
	/// </summary>
	public ObjectProxy CreateProxy(long id)
	{
		return new RoleSkillPackageProxy(RoleSkillPackageProxy.interface_name(),id);
	}
	
}
/// <summary>
/// Server side: a subclass implements the seven operations, and Process maps incoming method ids
/// onto them.
/// </summary>
public abstract class RoleSkillPackageServlet : Servlet
{
	public abstract void setSkillBarPosition(long skillUuid, int pos);

	public abstract void equip(long uuid, long skillUuid);

	public abstract void unequip(long uuid, long skillUuid);

	public abstract void levelUpSkill(long skillUuid);

	public abstract bool enhanceSkill(long skillUuid);

	public abstract void recycle(long itemUuid);

	public abstract bool combineSkill(long dstSkillUuid, long skillUuid);


	public RoleSkillPackageServlet(bool reg, long id) : base(reg, id) {}

	public override string InterfaceName()
	{
		return "RoleSkillPackage";
	}

	/// <summary>
	/// Each case reads a field count, then one tag per field. The tag is split into a field index
	/// and a data type. Known indices are loaded into boxed locals, and unknown ones are skipped
	/// using their data type so the following fields stay aligned.
	/// </summary>
	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		switch(method_id)
		{
			case 1:
			{
				// Locals start as null. If the sender omits a field, the unboxing cast in the
				// handler call throws NullReferenceException, so every listed field is effectively
				// required.
				object _skillUuid = null;
				object _pos = null;
				uint _count = inStream.ReadCount();
				for (uint _i = 0; _i < _count; ++_i)
				{
					// The combined index/type tag is read as a count.
					ushort typeField = inStream.ReadCount();
					ushort index = Serializer.ParseFieldIndex(typeField);
					Serializer.DataType dt = Serializer.ParseDataType(typeField);
					switch (index)
					{
						case 1:
							Serializer.Load(inStream, dt, typeof(long), ref _skillUuid);
							break;
						case 2:
							// Loaded as int to match the int pos parameter, unlike the long fields
							// elsewhere.
							Serializer.Load(inStream, dt, typeof(int), ref _pos);
							break;
						default:
							// Skipping the unknown field's bytes before logging keeps the stream
							// positioned at the next tag.
							Serializer.SkipBuffer(dt, inStream);
							LogSystem<LogicLog>.Warn("method " + method_id + " param " + index + " not found in RoleSkillPackageServlet!");
							break;
					}
				}
				// This runs only after all fields are read, so the fields may arrive in any order.
				setSkillBarPosition((long)_skillUuid, (int)_pos);

				break;
			}
			case 2:
			{
				object _uuid = null;
				object _skillUuid = null;
				uint _count = inStream.ReadCount();
				for (uint _i = 0; _i < _count; ++_i)
				{
					ushort typeField = inStream.ReadCount();
					ushort index = Serializer.ParseFieldIndex(typeField);
					Serializer.DataType dt = Serializer.ParseDataType(typeField);
					switch (index)
					{
						case 1:
							Serializer.Load(inStream, dt, typeof(long), ref _uuid);
							break;
						case 2:
							Serializer.Load(inStream, dt, typeof(long), ref _skillUuid);
							break;
						default:
							Serializer.SkipBuffer(dt, inStream);
							LogSystem<LogicLog>.Warn("method " + method_id + " param " + index + " not found in RoleSkillPackageServlet!");
							break;
					}
				}
				// Nothing is written to outStream for void operations such as this one.
				equip((long)_uuid, (long)_skillUuid);

				break;
			}
			case 3:
			{
				object _uuid = null;
				object _skillUuid = null;
				uint _count = inStream.ReadCount();
				for (uint _i = 0; _i < _count; ++_i)
				{
					ushort typeField = inStream.ReadCount();
					ushort index = Serializer.ParseFieldIndex(typeField);
					Serializer.DataType dt = Serializer.ParseDataType(typeField);
					switch (index)
					{
						case 1:
							Serializer.Load(inStream, dt, typeof(long), ref _uuid);
							break;
						case 2:
							Serializer.Load(inStream, dt, typeof(long), ref _skillUuid);
							break;
						default:
							Serializer.SkipBuffer(dt, inStream);
							LogSystem<LogicLog>.Warn("method " + method_id + " param " + index + " not found in RoleSkillPackageServlet!");
							break;
					}
				}
				unequip((long)_uuid, (long)_skillUuid);

				break;
			}
			case 4:
			{
				object _skillUuid = null;
				uint _count = inStream.ReadCount();
				for (uint _i = 0; _i < _count; ++_i)
				{
					ushort typeField = inStream.ReadCount();
					ushort index = Serializer.ParseFieldIndex(typeField);
					Serializer.DataType dt = Serializer.ParseDataType(typeField);
					switch (index)
					{
						case 1:
							Serializer.Load(inStream, dt, typeof(long), ref _skillUuid);
							break;
						default:
							Serializer.SkipBuffer(dt, inStream);
							LogSystem<LogicLog>.Warn("method " + method_id + " param " + index + " not found in RoleSkillPackageServlet!");
							break;
					}
				}
				levelUpSkill((long)_skillUuid);

				break;
			}
			case 5:
			{
				object _skillUuid = null;
				uint _count = inStream.ReadCount();
				for (uint _i = 0; _i < _count; ++_i)
				{
					ushort typeField = inStream.ReadCount();
					ushort index = Serializer.ParseFieldIndex(typeField);
					Serializer.DataType dt = Serializer.ParseDataType(typeField);
					switch (index)
					{
						case 1:
							Serializer.Load(inStream, dt, typeof(long), ref _skillUuid);
							break;
						default:
							Serializer.SkipBuffer(dt, inStream);
							LogSystem<LogicLog>.Warn("method " + method_id + " param " + index + " not found in RoleSkillPackageServlet!");
							break;
					}
				}

				bool _result;
				_result = enhanceSkill((long)_skillUuid);
				// Written at index 0 with no count prefix. enhanceSkillCall on the proxy side
				// reads it back with Get<bool>(0).
				Serializer.Save(outStream, 0, typeof(bool),_result);

				break;
			}
			case 6:
			{
				object _itemUuid = null;
				uint _count = inStream.ReadCount();
				for (uint _i = 0; _i < _count; ++_i)
				{
					ushort typeField = inStream.ReadCount();
					ushort index = Serializer.ParseFieldIndex(typeField);
					Serializer.DataType dt = Serializer.ParseDataType(typeField);
					switch (index)
					{
						case 1:
							Serializer.Load(inStream, dt, typeof(long), ref _itemUuid);
							break;
						default:
							Serializer.SkipBuffer(dt, inStream);
							LogSystem<LogicLog>.Warn("method " + method_id + " param " + index + " not found in RoleSkillPackageServlet!");
							break;
					}
				}
				// Method 6 carries only itemUuid, so any other index falls to the default branch.
				recycle((long)_itemUuid);

				break;
			}
			case 7:
			{
				object _dstSkillUuid = null;
				object _skillUuid = null;
				uint _count = inStream.ReadCount();
				for (uint _i = 0; _i < _count; ++_i)
				{
					ushort typeField = inStream.ReadCount();
					ushort index = Serializer.ParseFieldIndex(typeField);
					Serializer.DataType dt = Serializer.ParseDataType(typeField);
					switch (index)
					{
						case 1:
							Serializer.Load(inStream, dt, typeof(long), ref _dstSkillUuid);
							break;
						case 2:
							Serializer.Load(inStream, dt, typeof(long), ref _skillUuid);
							break;
						default:
							Serializer.SkipBuffer(dt, inStream);
							LogSystem<LogicLog>.Warn("method " + method_id + " param " + index + " not found in RoleSkillPackageServlet!");
							break;
					}
				}

				bool _result;
				_result = combineSkill((long)_dstSkillUuid, (long)_skillUuid);
				// Same reply layout as method 5, consumed by combineSkillCall.
				Serializer.Save(outStream, 0, typeof(bool),_result);

				break;
			}
			default:
				// An unknown id is logged and returns without reading the input or writing any
				// reply.
				LogSystem<LogicLog>.Error("method " + method_id + " not found in RoleSkillPackageServlet!");
				return;
		}
	}
}

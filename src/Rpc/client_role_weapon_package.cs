/*
 * Carries item notifications for one item, one removal or the whole list through a proxy and
 * servlet pair. ClientRoleWeaponPackageProxy sends AsyncCalls with method ids 1 to 3. A subclass
 * of ClientRoleWeaponPackageServlet receives them in Process, loads field 1 as the type that
 * method expects and calls its override. The ids, the field index and the interface name string
 * must match on both sides for a call to reach its handler.
 */
using System.Collections.Generic;
using hcore;


public class client_role_weapon_package
{
	public static void Init()
	{
		// The factory registers itself in its constructor, so constructing it is all Init has to
		// do.
		new ClientRoleWeaponPackageProxyFactory();
	}
}

/// <summary>
/// 客户端通知道具
/// </summary>
public class ClientRoleWeaponPackageProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "ClientRoleWeaponPackage";
	}

	public ClientRoleWeaponPackageProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// 同步某项道具
	/// </summary>
	public void onSyncWeaponItem(ItemData data)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onSyncWeaponItem_method.MethodId(), onSyncWeaponItem_method.OneWay());
		call.SetCount(1);
		call.Set(1, data);
		OutGoing(onSyncWeaponItem_method, call);
	}
	public static Method onSyncWeaponItem_method = new Method("onSyncWeaponItem", 1, true, 10000);

	/// <summary>
	/// 移除道具
	/// </summary>
	public void onRemoveWeaponItem(long itemUuid)
	{
		// itemUuid is a long in field 1; the receiver unboxes it with a long cast.
		AsyncCall call = new AsyncCall();
		call.Init(onRemoveWeaponItem_method.MethodId(), onRemoveWeaponItem_method.OneWay());
		call.SetCount(1);
		call.Set(1, itemUuid);
		OutGoing(onRemoveWeaponItem_method, call);
	}
	public static Method onRemoveWeaponItem_method = new Method("onRemoveWeaponItem", 2, true, 10000);

	/// <summary>
	/// 同步所有道具
	/// </summary>
	public void onSyncWeaponItems(List<ItemData> data)
	{
		// The whole List<ItemData> is stored as a single argument in field 1, not one field per
		// item. Process case 3 loads it back as List<ItemData>.
		AsyncCall call = new AsyncCall();
		call.Init(onSyncWeaponItems_method.MethodId(), onSyncWeaponItems_method.OneWay());
		call.SetCount(1);
		call.Set(1, data);
		OutGoing(onSyncWeaponItems_method, call);
	}
	public static Method onSyncWeaponItems_method = new Method("onSyncWeaponItems", 3, true, 10000);
}

/// <summary>
/// 客户端通知道具ProxyFactory
/// </summary>
public class ClientRoleWeaponPackageProxyFactory : IProxyFactory
{
	public ClientRoleWeaponPackageProxyFactory()
	{
		// The name registered here must equal what interface_name and
		// ClientRoleWeaponPackageServlet.InterfaceName return.
		hcore.System.Instance.RegisterProxyFactory("ClientRoleWeaponPackage", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new ClientRoleWeaponPackageProxy(ClientRoleWeaponPackageProxy.interface_name(), id);
	}
}

/// <summary>
/// 客户端通知道具Servlet
/// </summary>
public abstract class ClientRoleWeaponPackageServlet : Servlet
{
	/// <summary>
	/// 同步某项道具
	/// </summary>
	public abstract void onSyncWeaponItem(ItemData data);

	/// <summary>
	/// 移除道具
	/// </summary>
	public abstract void onRemoveWeaponItem(long itemUuid);

	/// <summary>
	/// 同步所有道具
	/// </summary>
	public abstract void onSyncWeaponItems(List<ItemData> data);

	public ClientRoleWeaponPackageServlet(bool reg, long id)
		: base(reg, id)
	{
		// do nothing!
	}

	public override string InterfaceName()
	{
		return "ClientRoleWeaponPackage";
	}

	/// <summary>
	/// Every case reads a field count, then for each field a header that gives its index and data
	/// type. All three methods take only field 1; any other index is skipped and logged as a
	/// warning.
	/// </summary>
	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		switch (method_id)
		{
		case 1:
			{
				object param_data = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(ItemData), ref param_data);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "ClientRoleWeaponPackageServlet!");
						break;
					}
				}
				// A missing field 1 leaves param_data null, so the handler gets null rather than
				// an item.
				onSyncWeaponItem((ItemData)param_data);
				break;
			}
		case 2:
			{
				object param_itemUuid = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(long), ref param_itemUuid);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "ClientRoleWeaponPackageServlet!");
						break;
					}
				}
				// Unlike the reference-typed cases, this cast unboxes to long. If field 1 is
				// absent, param_itemUuid stays null and the cast throws NullReferenceException.
				onRemoveWeaponItem((long)param_itemUuid);
				break;
			}
		case 3:
			{
				object param_data = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(List<ItemData>), ref param_data);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "ClientRoleWeaponPackageServlet!");
						break;
					}
				}
				onSyncWeaponItems((List<ItemData>)param_data);
				break;
			}
		default:
			// Ids outside 1 to 3 are logged as errors, and nothing is read.
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "ClientRoleWeaponPackageServlet!");
			break;
		}
	}
}

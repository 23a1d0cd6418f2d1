/*
 * Carries the ClientRoleTrade notifications both ways over the hcore RPC layer.
 * ClientRoleTradeProxy packs each call's arguments into an AsyncCall under numbered fields and
 * sends it. A concrete subclass of ClientRoleTradeServlet receives that call in Process, rebuilds
 * the arguments from the stream and runs its own override. The two sides meet only through shared
 * numbers: the method id (1 to 4) given to each Method field and matched by the case labels in
 * Process, and field indexes from 1 that Set writes and the inner switch reads.
 */
using hcore;

public class client_role_trade
{
	/// <summary>
	/// Creating the factory is enough, because its constructor registers the instance with
	/// hcore.System.
	/// </summary>
	public static void Init()
	{
        new ClientRoleTradeProxyFactory();
	}
}


/// <summary>
/// 角色交易
/// </summary>
public class ClientRoleTradeProxy : ObjectProxy
{
	/// <summary>
	/// Must stay equal to the string the factory registers and to
	/// ClientRoleTradeServlet.InterfaceName, since all three name the same interface.
	/// </summary>
	public static string interface_name()
	{
		return "ClientRoleTrade";
	}

	public ClientRoleTradeProxy(string inf, long id) : base(inf, id)
	{
	}

	/// <summary>
	/// 交易成功
	/// </summary>
	public void onTradeSuccess(TradeDealInfo dealData)
	{
		// Init takes the method id and flag from onTradeSuccess_method, SetCount declares one
		// argument, and Set stores dealData under field 1, which Process case 1 reads back as
		// TradeDealInfo.
		AsyncCall call = new AsyncCall();
		call.Init(onTradeSuccess_method.MethodId(), onTradeSuccess_method.OneWay());
		call.SetCount(1);
		call.Set(1, dealData);
		OutGoing(onTradeSuccess_method, call);
	}
	/// <summary>
	/// Id 1 is the method_id that ClientRoleTradeServlet.Process switches on; changing it on one
	/// side only sends the call to another case or to the not-found error.
	/// </summary>
	public static Method onTradeSuccess_method = new Method("onTradeSuccess", 1, true, 10000);

	/// <summary>
	/// 股票变化
	/// </summary>
	public void onAddStocks(long tradeId, int stocks, float price, int reason)
	{
		// The four arguments go under fields 1 to 4 in declaration order; Process case 2 loads
		// them as long, int, float and int in that order.
		AsyncCall call = new AsyncCall();
		call.Init(onAddStocks_method.MethodId(), onAddStocks_method.OneWay());
		call.SetCount(4);
		call.Set(1, tradeId);
		call.Set(2, stocks);
		call.Set(3, price);
		call.Set(4, reason);
		OutGoing(onAddStocks_method, call);
	}
	public static Method onAddStocks_method = new Method("onAddStocks", 2, true, 10000);

	/// <summary>
	/// 初始化交易
	/// </summary>
	public void syncRoleTradeData(RoleTradeData data)
	{
		AsyncCall call = new AsyncCall();
		call.Init(syncRoleTradeData_method.MethodId(), syncRoleTradeData_method.OneWay());
		call.SetCount(1);
		call.Set(1, data);
		OutGoing(syncRoleTradeData_method, call);
	}
	public static Method syncRoleTradeData_method = new Method("syncRoleTradeData", 3, true, 10000);

	/// <summary>
	/// 获得分红
	/// </summary>
	public void onShareBonus(string tradeName, int bouns)
	{
		// tradeName goes in field 1 and bouns in field 2; Process case 4 loads them as string and
		// int.
		AsyncCall call = new AsyncCall();
		call.Init(onShareBonus_method.MethodId(), onShareBonus_method.OneWay());
		call.SetCount(2);
		call.Set(1, tradeName);
		call.Set(2, bouns);
		OutGoing(onShareBonus_method, call);
	}
	public static Method onShareBonus_method = new Method("onShareBonus", 4, true, 10000);
}

/// <summary>
/// 角色交易ProxyFactory
/// </summary>
public class ClientRoleTradeProxyFactory : IProxyFactory
{
	public ClientRoleTradeProxyFactory()
	{
		// Registers this instance under the interface name; the literal must match
		// ClientRoleTradeProxy.interface_name.
		hcore.System.Instance.RegisterProxyFactory("ClientRoleTrade", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new ClientRoleTradeProxy(ClientRoleTradeProxy.interface_name(), id);
	}
}

/// <summary>
/// 角色交易Servlet
/// </summary>
public abstract class ClientRoleTradeServlet : Servlet
{
	/// <summary>
	/// 交易成功
	/// </summary>
	public abstract void onTradeSuccess(TradeDealInfo dealData);

	/// <summary>
	/// 股票变化
	/// </summary>
	public abstract void onAddStocks(long tradeId, int stocks, float price, int reason);

	/// <summary>
	/// 初始化交易
	/// </summary>
	public abstract void syncRoleTradeData(RoleTradeData data);

	/// <summary>
	/// 获得分红
	/// </summary>
	public abstract void onShareBonus(string tradeName, int bouns);

	public ClientRoleTradeServlet(bool reg, long id)
		: base(reg, id)
	{
		// do nothing!
	}

	public override string InterfaceName()
	{
		return "ClientRoleTrade";
	}

	/// <summary>
	/// The method id picks a case. Each case reads a field count, then that many headers, each
	/// split into a field index and a data type. The matching abstract handler runs only after the
	/// whole loop.
	/// </summary>
	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		switch (method_id)
		{
		case 1:
			{
				object param_dealData = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(TradeDealInfo), ref param_dealData);
						break;
					default:
						// Any other field index is skipped by its data type so the stream stays
						// positioned at the next header, and a warning names the method and field.
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "ClientRoleTradeServlet!");
						break;
					}
				}
				// If field 1 never arrived, param_dealData is still null and the handler receives
				// null.
				onTradeSuccess((TradeDealInfo)param_dealData);
				break;
			}
		case 2:
			{
				object param_tradeId = null;
				object param_stocks = null;
				object param_price = null;
				object param_reason = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(long), ref param_tradeId);
						break;
					case 2:
						Serializer.Load(inStream, param_dataType, typeof(int), ref param_stocks);
						break;
					case 3:
						Serializer.Load(inStream, param_dataType, typeof(float), ref param_price);
						break;
					case 4:
						Serializer.Load(inStream, param_dataType, typeof(int), ref param_reason);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "ClientRoleTradeServlet!");
						break;
					}
				}
				// These unboxing casts need every field present: a missing one leaves its object
				// null, and the cast to long, int or float throws NullReferenceException before
				// onAddStocks runs.
				onAddStocks((long)param_tradeId, (int)param_stocks, (float)param_price, (int)param_reason);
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
						Serializer.Load(inStream, param_dataType, typeof(RoleTradeData), ref param_data);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "ClientRoleTradeServlet!");
						break;
					}
				}
				syncRoleTradeData((RoleTradeData)param_data);
				break;
			}
		case 4:
			{
				object param_tradeName = null;
				object param_bouns = null;
				uint param_count = inStream.ReadCount();
				for (uint param_i = 0; param_i < param_count; ++param_i)
				{
					ushort param_head = inStream.ReadCount();
					ushort param_fieldId = Serializer.ParseFieldIndex(param_head);
					Serializer.DataType param_dataType = Serializer.ParseDataType(param_head);
					switch (param_fieldId)
					{
					case 1:
						Serializer.Load(inStream, param_dataType, typeof(string), ref param_tradeName);
						break;
					case 2:
						Serializer.Load(inStream, param_dataType, typeof(int), ref param_bouns);
						break;
					default:
						Serializer.SkipBuffer(param_dataType, inStream);
						LogSystem<LogicLog>.Warn("method " + method_id + " param " + param_fieldId + " not found in " + "ClientRoleTradeServlet!");
						break;
					}
				}
				onShareBonus((string)param_tradeName, (int)param_bouns);
				break;
			}
		default:
			// An unknown method id is only logged as an error, and none of its data is read from
			// the stream.
			LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "ClientRoleTradeServlet!");
			break;
		}
	}
}

/*
 * Declares the calls that push a role's state: variable data, resource-version and money changes,
 * VIP and level, flags, common values and offline data, plus notices and a shutdown warning. Each
 * method carries a ProtoFunction attribute whose first number runs 1 to 12 without repeats, and
 * each parameter a ProtoParam position starting at 1.
 */
using System.Collections.Generic;
using hcore;

public interface ClientRoleInterface
{
	[ProtoFunction(1, false, 10000)]
	void syncVariableData([ProtoParam(1)] List<VariableData> variableData);

	[ProtoFunction(2, false, 10000)]
	void onResVerChanged();

	[ProtoFunction(3, false, 10000)]
	void onMoneyChanged([ProtoParam(1)] int diamondCount, [ProtoParam(2)] int ticketCount);

	[ProtoFunction(4, false, 10000)]
	void onVipChanged([ProtoParam(1)] byte vip);

	[ProtoFunction(5, false, 10000)]
	void onLevelChanged([ProtoParam(1)] byte level);

	[ProtoFunction(6, false, 10000)]
	void syncCommonFlag([ProtoParam(1)] int type, [ProtoParam(2)] bool value);

	/// <summary>
	/// The three syncCommonData calls share an int type key and differ only in the value carried:
	/// int here, long in the 64 variant, NetBuffer in the blob variant.
	/// </summary>
	[ProtoFunction(7, false, 10000)]
	void syncCommonData([ProtoParam(1)] int type, [ProtoParam(2)] int value);

	[ProtoFunction(8, false, 10000)]
	void syncCommonData64([ProtoParam(1)] int type, [ProtoParam(2)] long value);

	[ProtoFunction(9, false, 10000)]
	void syncCommonDataBlob([ProtoParam(1)] int type, [ProtoParam(2)] NetBuffer value);

	[ProtoFunction(10, false, 10000)]
	void notice([ProtoParam(1)] int noticeType, [ProtoParam(2)] string content);

	[ProtoFunction(11, false, 10000)]
	void syncOfflineData([ProtoParam(1)] RoleOfflineData roleOfflineData);

	[ProtoFunction(12, false, 10000)]
	void notifyShutdown([ProtoParam(1)] int restartTime);
}

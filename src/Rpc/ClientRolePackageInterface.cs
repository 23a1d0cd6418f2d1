/*
 * Declares the item package calls: syncing one ItemData or a whole list, removing an item by its
 * long uuid, and reporting a received reward or received items with a notice id.
 */
using System.Collections.Generic;
using hcore;

public interface ClientRolePackageInterface
{
	[ProtoFunction(1, false, 10000)]
	void onSyncItem([ProtoParam(1)] ItemData data);

	[ProtoFunction(2, false, 10000)]
	void onRemoveItem([ProtoParam(1)] long itemUuid);

	[ProtoFunction(3, false, 10000)]
	void onSyncItems([ProtoParam(1)] List<ItemData> data);

	[ProtoFunction(4, false, 10000)]
	void onRecvReward([ProtoParam(1)] int rewardId, [ProtoParam(2)] int noticeId);

	/// <summary>
	/// Item ids and counts arrive as two separate int lists rather than as ItemData.
	/// </summary>
	[ProtoFunction(5, false, 10000)]
	void onRecvItem([ProtoParam(1)] List<int> itemId, [ProtoParam(2)] List<int> count, [ProtoParam(3)] int noticeId, [ProtoParam(4)] string noticeParams);
}

/*
 * Declares pet item calls in the same shape as the package calls: single sync, removal by long
 * uuid, bulk list sync.
 */
using System.Collections.Generic;
using hcore;

public interface ClientRolePetPackageInterface
{
	[ProtoFunction(1, false, 10000)]
	void onSyncPetItem([ProtoParam(1)] ItemData data);

	[ProtoFunction(2, false, 10000)]
	void onRemovePetItem([ProtoParam(1)] long itemUuid);

	[ProtoFunction(3, false, 10000)]
	void onSyncPetItems([ProtoParam(1)] List<ItemData> data);
}

/*
 * Declares weapon item calls in the same shape as the package calls: single sync, removal by long
 * uuid, bulk list sync.
 */
using System.Collections.Generic;
using hcore;

public interface ClientRoleWeaponPackageInterface
{
	[ProtoFunction(1, false, 10000)]
	void onSyncWeaponItem([ProtoParam(1)] ItemData data);

	[ProtoFunction(2, false, 10000)]
	void onRemoveWeaponItem([ProtoParam(1)] long itemUuid);

	[ProtoFunction(3, false, 10000)]
	void onSyncWeaponItems([ProtoParam(1)] List<ItemData> data);
}

/*
 * Declares skill item calls in the same shape as the package calls: single sync, removal by long
 * uuid, bulk list sync.
 */
using System.Collections.Generic;
using hcore;

public interface ClientRoleSkillPackageInterface
{
	[ProtoFunction(1, false, 10000)]
	void onSyncSkillItem([ProtoParam(1)] ItemData data);

	[ProtoFunction(2, false, 10000)]
	void onRemoveSkillItem([ProtoParam(1)] long itemUuid);

	[ProtoFunction(3, false, 10000)]
	void onSyncSkillItems([ProtoParam(1)] List<ItemData> data);
}

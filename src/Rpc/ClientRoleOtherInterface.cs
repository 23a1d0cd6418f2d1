/*
 * Declares one call that delivers an hour and a count as ProtoParam 1 and 2.
 */
using hcore;

public interface ClientRoleOtherInterface
{
	[ProtoFunction(1, false, 10000)]
	void onRecvFlower([ProtoParam(1)] int hour, [ProtoParam(2)] int count);
}

/*
 * Declares an RPC contract taking a list of strings and returning a string.
 */
using System.Collections.Generic;
using hcore;

public interface RoleCallBackInterface
{
	[ProtoFunctionAttribute(1, false, 10000)]
	string handleCmd([ProtoParamAttribute(1)] List<string> cmd);
}

/*
 * Init registers a ClientRoleOtherProxyFactory through that factory's constructor.
 */
using hcore;


public class client_role_other
{
	public static void Init()
	{
		new ClientRoleOtherProxyFactory();
	}
}

/*
 * Init registers a ClientRolePackageProxyFactory through that factory's constructor.
 */
using hcore;


public class client_role_package
{
	public static void Init()
	{
		new ClientRolePackageProxyFactory();
	}
}

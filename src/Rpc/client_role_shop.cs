/*
 * Init registers a ClientRoleShopProxyFactory through that factory's constructor.
 */
using hcore;


public class client_role_shop
{
	public static void Init()
	{
		new ClientRoleShopProxyFactory();
	}
}

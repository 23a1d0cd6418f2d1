/*
 * Init registers a ClientRolePetPackageProxyFactory through that factory's constructor.
 */
using hcore;


public class client_role_pet_package
{
	public static void Init()
	{
		new ClientRolePetPackageProxyFactory();
	}
}

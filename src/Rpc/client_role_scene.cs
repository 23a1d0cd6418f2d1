/*
 * Init registers a ClientRoleSceneProxyFactory through that factory's constructor.
 */
using hcore;


public class client_role_scene
{
	public static void Init()
	{
		new ClientRoleSceneProxyFactory();
	}
}

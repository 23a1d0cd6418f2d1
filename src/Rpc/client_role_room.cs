/*
 * Init registers a ClientRoleRoomProxyFactory through that factory's constructor.
 */
using hcore;


public class client_role_room
{
	public static void Init()
	{
		new ClientRoleRoomProxyFactory();
	}
}

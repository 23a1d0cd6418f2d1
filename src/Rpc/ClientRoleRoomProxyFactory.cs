/*
 * On construction it registers itself under "ClientRoleRoom" and then creates ClientRoleRoomProxy
 * objects for given ids.
 */
using hcore;

public class ClientRoleRoomProxyFactory : hcore.IProxyFactory
{
    public ClientRoleRoomProxyFactory()
    {
        hcore.System.Instance.RegisterProxyFactory("ClientRoleRoom", this);
    }

    public hcore.ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleRoomProxy("ClientRoleRoom", id);
    }
}

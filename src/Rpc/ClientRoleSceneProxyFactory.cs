/*
 * On construction it registers itself under "ClientRoleScene" and then creates
 * ClientRoleSceneProxy objects for given ids.
 */
using hcore;

public class ClientRoleSceneProxyFactory : hcore.IProxyFactory
{
    public ClientRoleSceneProxyFactory()
    {
        hcore.System.Instance.RegisterProxyFactory("ClientRoleScene", this);
    }

    public hcore.ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleSceneProxy("ClientRoleScene", id);
    }
}

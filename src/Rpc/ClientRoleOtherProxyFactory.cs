/*
 * On construction it registers itself under "ClientRoleOther" and then builds ClientRoleOtherProxy
 * objects for given ids.
 */
using hcore;

public class ClientRoleOtherProxyFactory : hcore.IProxyFactory
{
    public ClientRoleOtherProxyFactory()
    {
        hcore.System.Instance.RegisterProxyFactory("ClientRoleOther", this);
    }

    public hcore.ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleOtherProxy("ClientRoleOther", id);
    }
}

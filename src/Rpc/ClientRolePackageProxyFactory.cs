/*
 * On construction it registers itself under "ClientRolePackage" and then creates
 * ClientRolePackageProxy objects for given ids.
 */
using hcore;

public class ClientRolePackageProxyFactory : hcore.IProxyFactory
{
    public ClientRolePackageProxyFactory()
    {
        hcore.System.Instance.RegisterProxyFactory("ClientRolePackage", this);
    }

    public hcore.ObjectProxy CreateProxy(long id)
    {
        return new ClientRolePackageProxy("ClientRolePackage", id);
    }
}

/*
 * On construction it registers itself under "ClientRolePetPackage" and then creates
 * ClientRolePetPackageProxy objects for given ids.
 */
using hcore;

public class ClientRolePetPackageProxyFactory : hcore.IProxyFactory
{
    public ClientRolePetPackageProxyFactory()
    {
        hcore.System.Instance.RegisterProxyFactory("ClientRolePetPackage", this);
    }

    public hcore.ObjectProxy CreateProxy(long id)
    {
        return new ClientRolePetPackageProxy("ClientRolePetPackage", id);
    }
}

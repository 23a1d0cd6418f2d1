/*
 * On construction it registers itself under "ClientRoleShop" and then creates ClientRoleShopProxy
 * objects for given ids.
 */
using hcore;

public class ClientRoleShopProxyFactory : hcore.IProxyFactory
{
    public ClientRoleShopProxyFactory()
    {
        hcore.System.Instance.RegisterProxyFactory("ClientRoleShop", this);
    }

    public hcore.ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleShopProxy("ClientRoleShop", id);
    }
}

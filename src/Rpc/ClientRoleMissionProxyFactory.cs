/*
 * On construction it registers itself with hcore.System under "ClientRoleMission", then creates
 * ClientRoleMissionProxy objects for the ids it is given.
 */
using hcore;

public class ClientRoleMissionProxyFactory : IProxyFactory
{
    public ClientRoleMissionProxyFactory()
    {
        hcore.System.Instance.RegisterProxyFactory("ClientRoleMission", this);
    }

    public ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleMissionProxy("ClientRoleMission", id);
    }
}

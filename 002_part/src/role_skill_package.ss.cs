using hcore;
using System.Net.Sockets;

/// <summary>
/// Declares no methods. Init registers its factory under "RoleSkillPackage", the name CreateProxy
/// gives each proxy.
/// </summary>
public class RoleSkillPackageProxy : ObjectProxy
{
    public static string interface_name() { return "RoleSkillPackage"; }

    public RoleSkillPackageProxy(string inf, long id) : base(inf, id) { }
}

public class RoleSkillPackageProxyFactory : IProxyFactory
{
    public RoleSkillPackageProxyFactory() { hcore.System.Instance.RegisterProxyFactory("RoleSkillPackage", this); }

    public ObjectProxy CreateProxy(long id)
    {
        return new RoleSkillPackageProxy("RoleSkillPackage", id);
    }
}

public class role_skill_package
{
    public static void Init()
    {
        new RoleSkillPackageProxyFactory();
    }
}

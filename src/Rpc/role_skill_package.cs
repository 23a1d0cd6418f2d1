/*
 * Init registers the RoleSkillPackageProxyFactory by constructing it.
 */
using hcore;
using System.Net.Sockets;

public class role_skill_package
{
    public static void Init()
    {
        new RoleSkillPackageProxyFactory();
    }
}

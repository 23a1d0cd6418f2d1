/*
 * Declares the RoleAchievement interface with no methods. The proxy has nothing to send, and the
 * servlet's Process logs an error for every method id it receives.
 */
using hcore;


public class role_achievement
{
	public static void Init()
	{
		new RoleAchievementProxyFactory();
	}
}

public class RoleAchievementProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RoleAchievement";
	}

	public RoleAchievementProxy(string inf, long id) : base(inf, id)
	{
	}
}

public class RoleAchievementProxyFactory : IProxyFactory
{
	public RoleAchievementProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RoleAchievement", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleAchievementProxy(RoleAchievementProxy.interface_name(), id);
	}
}

public abstract class RoleAchievementServlet : Servlet
{
	public RoleAchievementServlet(bool reg, long id)
		: base(reg, id)
	{
		// do nothing!
	}

	public override string InterfaceName()
	{
		return "RoleAchievement";
	}

	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
		// Nothing is read from the stream, whatever the method id.
		LogSystem<LogicLog>.Error("method " + method_id + " not found in " + "RoleAchievementServlet!");
	}


}

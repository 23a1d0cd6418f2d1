using hcore;

public class role_team
{
	/// <summary>
	/// Called at startup to make the team proxy factory available.
	/// </summary>
	public static void Init()
	{
		// Only the constructor's side effect matters here; the instance is not stored.
		new RoleTeamProxyFactory();
	}
}

/// <summary>
/// Declares no methods; gives RoleTeam a factory to register under its name (role_team.Init).
/// </summary>
public class RoleTeamProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RoleTeam";
	}

	public RoleTeamProxy(string inf, long id) : base(inf, id)
	{
	}
}

public class RoleTeamProxyFactory : IProxyFactory
{
	public RoleTeamProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RoleTeam", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleTeamProxy(RoleTeamProxy.interface_name(), id);
	}
}

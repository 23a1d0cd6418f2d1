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

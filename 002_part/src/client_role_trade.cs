using hcore;

public class client_role_trade
{
	/// <summary>
	/// The new factory instance is not stored anywhere here.
	/// </summary>
	public static void Init()
	{
        new ClientRoleTradeProxyFactory();
	}
}

using hcore;


public class role_avatar
{
	/// <summary>
	/// Only constructs RoleAvatarProxyFactory; the new instance is not stored here.
	/// </summary>
	public static void Init()
	{
		new RoleAvatarProxyFactory();
	}
}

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

/// <summary>
/// Declares no methods; gives RoleAvatar a factory to register under its name (role_avatar.Init).
/// </summary>
public class RoleAvatarProxy : ObjectProxy
{
	public static string interface_name()
	{
		return "RoleAvatar";
	}

	public RoleAvatarProxy(string inf, long id) : base(inf, id)
	{
	}
}

public class RoleAvatarProxyFactory : IProxyFactory
{
	public RoleAvatarProxyFactory()
	{
		hcore.System.Instance.RegisterProxyFactory("RoleAvatar", this);
	}

	public ObjectProxy CreateProxy(long id)
	{
		return new RoleAvatarProxy(RoleAvatarProxy.interface_name(), id);
	}
}

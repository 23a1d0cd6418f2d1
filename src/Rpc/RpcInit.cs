/// <summary>The RPC Init()s: each registers its interfaces' proxy factories with hcore.System.</summary>
public static class RpcInit
{
    /// <summary>
    /// login.Init and role_package.Init, as shown, only construct factories, and each factory's
    /// constructor registers it with hcore.System; nothing keeps the factory objects otherwise.
    /// </summary>
    public static void InitAll()
    {
        login.Init();
        role.Init();
        role_achievement.Init();
        role_package.Init();
        role_pet_package.Init();
        role_avatar.Init();
        role_rank.Init();
        role_scene.Init();
        role_shop.Init();
        role_skill_package.Init();
        role_team.Init();
        role_weapon_package.Init();
        client_role_other.Init();
        client_role_package.Init();
        client_role_pet_package.Init();
        client_role_room.Init();
        client_role_scene.Init();
        client_role_shop.Init();
        client_role_skill_package.Init();
        client_role_team.Init();
        client_role_title.Init();
        client_role_trade.Init();
        client_role_weapon_package.Init();
    }
}

using System;
using System.Collections.Generic;
using hcore;

public class E_PostLogin : ModuleEvent
{
    public E_PostLogin() : base(null)
    {
    }
}

public class E_MoneyChanged : ModuleEvent
{
    public E_MoneyChanged() : base(null)
    {
    }
}

/// <summary>An error was already shown to the player; nothing further needs to handle it.</summary>
public class E_StopContinueHandleError : ModuleEvent
{
    public E_StopContinueHandleError() : base(null)
    {
    }
}

/// <summary>The logged-in role: made from the login reply, then filled by the server's ClientRole pushes.</summary>
public class Role
{
    public static Role Instance;

    public RoleData RoleData;
    public LogicObject logicObject;
    bool postLogined;

    public long Uuid { get { return RoleData.uuid; } }
    public string Name { get { return RoleData.name; } }
    public int Gender { get { return RoleData.gender; } }
    public int logicObjectId { get { return logicObject.logicObjectId; } }

    public Role(RoleData roleData)
    {
        RoleData = roleData;
        new ClientRole(true, roleData.uuid);
        new RoleScene.ClientRoleScene(true, roleData.uuid);
        RoleAreas.Create(roleData.uuid);
        new RolePackage.ClientRolePackage(true, roleData.uuid);
        new RoleSkillPackage.ClientRoleSkillPackage(true, roleData.uuid);
        new RoleWeaponPackage.ClientRoleWeaponPackage(true, roleData.uuid);
        new RolePetPackage.ClientRolePetPackage(true, roleData.uuid);
    }

    /// <summary>Asks the server for the role's data; E_PostLogin follows its first variable sync.</summary>
    public void postLogin()
    {
        ((RoleProxy)hcore.System.Instance.CreateProxy("Role", Uuid)).postLogin();
    }

    class ClientRole : ClientRoleServlet
    {
        public ClientRole(bool reg, long id) : base(reg, id)
        {
        }

        public override void syncVariableData(List<VariableData> variableData)
        {
            foreach (VariableData data in variableData)
            {
                VariableSystem.values[data.key] = data.value;
            }
            if (Instance != null && !Instance.postLogined)
            {
                Instance.postLogined = true;
                EventManager.DispatchEvent(new E_PostLogin());
            }
        }

        public override void onMoneyChanged(int diamondCount, int ticketCount)
        {
            Instance.RoleData.diamond = diamondCount;
            Instance.RoleData.ticket = ticketCount;
            EventManager.DispatchEvent(new E_MoneyChanged());
        }

        public override void onLevelChanged(byte level)
        {
            Instance.RoleData.level = level;
        }

        public override void notice(int noticeType, string content)
        {
            Utils.CenterNotice(content);
        }

        public override void notifyShutdown(int restartTime)
        {
            Utils.PopUpNotice("服务器将在" + restartTime + "秒后关闭维护");
        }
    }
}

public class RoleInfo
{
    public static RoleInfo Instance = new RoleInfo();

    RoleInfoProxy Proxy()
    {
        return (RoleInfoProxy)hcore.System.Instance.CreateProxy("RoleInfo", Role.Instance.Uuid);
    }

    public void changeName(string name, Callback ok, Callback<runtime_exception> err)
    {
        Proxy().changeName(name, () =>
        {
            Role.Instance.RoleData.name = name;
            ok();
        }, err);
    }

    public void useExchangeCode(string code)
    {
        Proxy().useExchangeCode(code);
    }
}

public enum VariableKey
{
    VK_check_version = 1,
    VK_magictower_reset_use_diamond = 2,
}

/// <summary>The role's server variables, as the last ClientRole.syncVariableData left them.</summary>
public static class VariableSystem
{
    internal static Dictionary<int, long> values = new Dictionary<int, long>();

    public static T Get<T>(VariableKey key, T defaultValue)
    {
        long value;
        return values.TryGetValue((int)key, out value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
    }
}

public class LoginLogic : Singleton<LoginLogic>
{
    public string openId;
    public string openKey;

    LoginProxy Proxy()
    {
        return (LoginProxy)hcore.System.Instance.CreateProxy("Login", 0);
    }

    public void LoadRoleList(Callback<List<RoleListData>> ok, Callback<runtime_exception> err)
    {
        Proxy().loadRoleList(openId, openKey, ok, err);
    }

    /// <summary>Logs the role in: the reply makes Role.Instance, then the role asks for its data (postLogin).</summary>
    public void Login(long uuid, int zoneId, Callback<RoleData> ok, Callback<runtime_exception> err)
    {
        Proxy().login(uuid, zoneId, (roleData) =>
        {
            VariableSystem.values.Clear();
            IdentityGenerator.ZoneId = zoneId;
            Role.Instance = new Role(roleData);
            Role.Instance.postLogin();
            ok(roleData);
        }, err);
    }

    /// <summary>Creates the role and logs it in; success shows through E_PostLogin.</summary>
    public void createRole(string name, byte sex, int headId, string inviteCode, List<int> avatarParts, List<byte> avatarColors, Callback<runtime_exception> err)
    {
        Proxy().createRole(name, sex, headId, inviteCode, avatarParts, avatarColors, (role) =>
        {
            Login(role.uuid, role.zoneId, (roleData) => { }, err);
        }, err);
    }
}

public class SoundManager
{
    public static SoundManager Instance = new SoundManager();

    float systemVolumn = 1f;

    public float SystemVolumn
    {
        get { return systemVolumn; }
        set
        {
            systemVolumn = value;
            EventManager.DispatchEvent(new E_SystemVolumnChanged(value));
        }
    }
}

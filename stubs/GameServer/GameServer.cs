// Stand-in for the game server (which cannot be had): a console program on loopback that serves the
// first commit's server skeletons through hcore, one session per connected client.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using hcore;

public static class GameServer
{
    public static TcpListener Start(int port)
    {
        RpcInit.InitAll();
        TableLoader.RegisterAll(typeof(Table_MagicTower).Assembly);
        return NetSession.Listen(port, delegate(NetSession session)
        {
            ServerSession state = new ServerSession { session = session };
            session.Add(new ServerLogin(state));
            session.Add(new ServerRole(state));
            session.Add(new ServerRoleInfo(state));
            session.Add(new ServerRoleScene(state));
            session.Add(new ServerRoleShop(state));
            session.Add(new ServerRoleRank());
            session.Add(new ServerRoleSkillPackage(state));
            session.Add(new ServerRolePackage(state));
            session.Add(new ServerRoleWeaponPackage(state));
            session.Add(new ServerRolePetPackage(state));
        });
    }

    public static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : hcore.System.Setting("ServerPort", "17301"));
        Start(port);
        Console.WriteLine("GameServer listening on 127.0.0.1:" + port);
        while (true)
        {
            hcore.System.Instance.Update();
            Thread.Sleep(1);
        }
    }
}

/// <summary>What the server keeps: accounts with their roles, and the exchange codes it honours.</summary>
public static class ServerData
{
    public static Dictionary<string, List<RoleData>> accounts = new Dictionary<string, List<RoleData>>();
    public static Dictionary<long, Dictionary<int, long>> variables = new Dictionary<long, Dictionary<int, long>>();
    public static Dictionary<string, int> exchangeCodes = new Dictionary<string, int> { { "WELCOME", 100 } };
    public static HashSet<string> usedCodes = new HashSet<string>();
    public static long nextUuid = 10001;

    public static bool NameTaken(string name)
    {
        foreach (List<RoleData> roles in accounts.Values)
        {
            if (roles.Exists(r => r.name == name))
                return true;
        }
        return false;
    }
}

/// <summary>One client's connection: its account and its logged-in role.</summary>
public class ServerSession
{
    public string openId;
    public RoleData role;
    public NetSession session;
    public int sceneId;
    public int zoneId;
    public Vector3f position;

    public ClientRoleProxy ClientRole()
    {
        return new ClientRoleProxy("ClientRole", role.uuid) { Session = session };
    }
}

public class ServerLogin : LoginServlet
{
    ServerSession state;

    public ServerLogin(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    public override List<RoleListData> loadRoleList(string openId, string openKey)
    {
        if (string.IsNullOrEmpty(openId))
            throw new runtime_exception("no account");
        state.openId = openId;
        if (!ServerData.accounts.ContainsKey(openId))
            ServerData.accounts[openId] = new List<RoleData>();
        return ServerData.accounts[openId].ConvertAll(r => new RoleListData { uuid = r.uuid, zoneId = 1, name = r.name });
    }

    public override RoleData login(long uuid, int zoneId)
    {
        RoleData role = state.openId == null ? null : ServerData.accounts[state.openId].Find(r => r.uuid == uuid);
        if (role == null)
            throw new runtime_exception("role " + uuid + " not found");
        state.role = role;
        state.zoneId = zoneId;
        ServerOnline.sessions[uuid] = state;
        return role;
    }

    public override RoleListData createRole(string name, byte sex, int headId, string inviteCode, List<int> avatarParts, List<byte> avatarColors)
    {
        if (state.openId == null)
            throw new runtime_exception("no account");
        if (string.IsNullOrEmpty(name) || ServerData.NameTaken(name))
            throw new runtime_exception("name " + name + " refused");
        RoleData role = new RoleData { uuid = ServerData.nextUuid++, name = name, gender = sex, level = 1 };
        ServerData.accounts[state.openId].Add(role);
        // not a build under review: the package shows the diamond panel
        ServerData.variables[role.uuid] = new Dictionary<int, long> { { (int)VariableKey.VK_check_version, 0 } };
        return new RoleListData { uuid = role.uuid, zoneId = 1, name = name };
    }
}

/// <summary>The Role interface of one client's session.</summary>
public class ServerRole : RoleServlet
{
    ServerSession state;

    public ServerRole(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    /// <summary>Sends the logged-in role its money, level and variables.</summary>
    public override void postLogin()
    {
        if (state.role == null)
            return;
        ClientRoleProxy client = state.ClientRole();
        client.onMoneyChanged(state.role.diamond, state.role.ticket);
        client.onLevelChanged((byte)state.role.level);
        List<VariableData> variables = new List<VariableData>();
        foreach (KeyValuePair<int, long> pair in ServerData.variables[state.role.uuid])
            variables.Add(new VariableData { key = pair.Key, value = pair.Value });
        client.syncVariableData(variables);
    }

    /// <summary>Runs no command: answers with the one it got.</summary>
    public override string handleCmd(string cmd)
    {
        return "handleCmd: " + cmd;
    }

    public override void reConnect()
    {
    }
}

public class ServerRoleInfo : RoleInfoServlet
{
    ServerSession state;

    public ServerRoleInfo(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    public override void changeName(string name)
    {
        if (state.role == null || string.IsNullOrEmpty(name) || ServerData.NameTaken(name))
            throw new runtime_exception("name " + name + " refused");
        state.role.name = name;
    }

    /// <summary>A known code, once a role, adds its diamonds; the result comes as a notice.</summary>
    public override void useExchangeCode(string code)
    {
        int diamond;
        if (state.role == null)
            return;
        if (!ServerData.exchangeCodes.TryGetValue(code ?? "", out diamond))
        {
            state.ClientRole().notice(0, "兑换码无效");
            return;
        }
        if (!ServerData.usedCodes.Add(state.role.uuid + "/" + code))
        {
            state.ClientRole().notice(0, "兑换码已使用");
            return;
        }
        state.role.diamond += diamond;
        state.ClientRole().onMoneyChanged(state.role.diamond, state.role.ticket);
        state.ClientRole().notice(0, "兑换成功，获得钻石" + diamond);
    }
}

public class ServerRoleScene : RoleSceneServlet
{
    ServerSession state;

    public ServerRoleScene(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    /// <summary>Opening the tower puts the role in the game scene.</summary>
    public override void sendSimulationMessage(NetBuffer msgBuffer)
    {
        ushort code;
        object msg = RoleScene.FromBuffer(msgBuffer, out code);
        if (state.role == null)
            return;
        if (msg is MsgOpenMagicTowerScene)
        {
            state.sceneId = (int)SceneId.Game;
            MagicTowerServer.Enter(state, reEnter);
            return;
        }
        if (MagicTowerServer.Handle(state, msg))
            return;
        LogSystem<LogicLog>.Warn("message " + (MessageId)code + " is not served");
    }

    public override void reEnter()
    {
        if (state.sceneId == 0)
            return;
        MsgResponseEnterScene enter = new MsgResponseEnterScene { sceneClassId = state.sceneId, sceneId = state.sceneId, enterPos = state.position, sceneResPath = ((SceneId)state.sceneId).ToString() };
        new ClientRoleSceneProxy("ClientRoleScene", state.role.uuid) { Session = state.session }.sendSimulationMessage(RoleScene.ToBuffer(enter));
    }

    /// <summary>The creature's combat attributes at its level, with the MP it has grown to.</summary>
    public override NetBuffer queryCombatInfoByAttr(int gameObjectId, NetBuffer attrData)
    {
        Packet attrs = new Packet();
        attrs.Load(attrData);
        Dictionary<int, int> combat = MagicTowerCombatServer.CombatAttrs(gameObjectId, attrs.Get<int>(AttributeTypeDef.Level, 1));
        combat[CombatAttrTypeDef.MaxMp] = attrs.Get<int>(AttributeTypeDef.MaxMp);
        return MagicTowerServer.Attrs(combat);
    }

    public override Vector3f queryPlayerScenePos(long uuid)
    {
        ServerSession player;
        if (!ServerOnline.sessions.TryGetValue(uuid, out player) || player.sceneId == 0)
            throw new runtime_exception("player " + uuid + " is in no scene");
        return player.position;
    }
}

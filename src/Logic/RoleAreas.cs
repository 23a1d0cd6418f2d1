/*
 * Holds the client-side state of several server-pushed areas of one role. Create builds one holder
 * per area and stores it in that class's static Instance, and each holder's constructor makes a
 * nested servlet for the role's uuid. The server's pushes arrive as overrides on those servlets,
 * which update fields through the static Instance, raise events or show a centre notice. Because
 * the handlers reach their holder only through Instance, a push for an area changes whichever
 * holder Instance holds at that moment.
 */
using System.Collections.Generic;
using hcore;
using UnityEngine;

public class E_RefreshReddot : ModuleEvent
{
    public E_RefreshReddot() : base(null)
    {
    }
}

/// <summary>The role's state of each area the server pushes to; made with the role, whose uuid its servlets serve.</summary>
public static class RoleAreas
{
    /// <summary>
    /// Each call replaces every area's Instance and makes a new set of servlets for the given uuid.
    /// </summary>
    public static void Create(long uuid)
    {
        RoleTeam.Instance = new RoleTeam(uuid);
        RoleTrade.Instance = new RoleTrade(uuid);
        RoleMission.Instance = new RoleMission(uuid);
        RoleTitle.Instance = new RoleTitle(uuid);
        RoleRoom.Instance = new RoleRoom(uuid);
        RoleShop.Instance = new RoleShop(uuid);
        RoleOther.Instance = new RoleOther(uuid);
        // The RoleCallBack instance is not stored in any field here.
        new RoleCallBack(true, uuid);
    }
}

/// <summary>The role's team; members joining and leaving go on as E_PlayerJoinTeam and E_PlayerLeaveTeam.</summary>
public class RoleTeam
{
    /// <summary>
    /// Set by RoleAreas.Create; the nested servlet reads and writes the team state through this
    /// field, not through the holder that built it.
    /// </summary>
    public static RoleTeam Instance;

    public TeamData teamData;
    public RoleTeamData roleTeamData;
    public TeamInfoSetData teamInfo;
    public TeamMemberData memberData;
    public List<TeamApplyData> applies = new List<TeamApplyData>();
    public List<TeamInviteData> invites = new List<TeamInviteData>();
    /// <summary>
    /// Sign state of the current team; SetTeam clears both fields whenever the team is set or
    /// ended.
    /// </summary>
    public HashSet<long> signedPlayers = new HashSet<long>();
    public bool allSigned;

    public RoleTeam(long uuid)
    {
        new ClientRoleTeam(true, uuid);
    }

    /// <summary>
    /// Passing two nulls means the role has no team (disband, kick-out). teamInfo, memberData,
    /// applies and invites are left as they are.
    /// </summary>
    void SetTeam(RoleTeamData roleTeamData, TeamData teamData)
    {
        this.roleTeamData = roleTeamData;
        this.teamData = teamData;
        signedPlayers.Clear();
        allSigned = false;
    }

    class ClientRoleTeam : ClientRoleTeamServlet
    {
        public ClientRoleTeam(bool reg, long id) : base(reg, id)
        {
        }

        public override void onDisbandTeam(long teamId)
        {
            Instance.SetTeam(null, null);
        }

        /// <summary>
        /// Duplicate applications are kept; no method here removes entries.
        /// </summary>
        public override void onApplyJoinTeam(long teamId, TeamApplyData applyData)
        {
            Instance.applies.Add(applyData);
        }

        /// <summary>
        /// A refusal changes nothing; an acceptance sets the role's team from the pushed data and
        /// resets the sign state.
        /// </summary>
        public override void onHandleApplyJoinTeam(RoleTeamData roleTeamData, TeamData teamData, bool accept)
        {
            if (accept)
            {
                Instance.SetTeam(roleTeamData, teamData);
            }
        }

        /// <summary>
        /// Only raises the event; the member data itself is stored by syncMemberData.
        /// </summary>
        public override void onPlayerJoinTeam(TeamMemberData memberData)
        {
            EventManager.DispatchEvent(new E_PlayerJoinTeam(memberData));
        }

        public override void onInviteJoinTeam(TeamInviteData inviteData)
        {
            Instance.invites.Add(inviteData);
            Utils.CenterNotice("收到组队邀请");
        }

        public override void onResponseInviteJoinTeam(string invitorName, string teamName, bool accept)
        {
            Utils.CenterNotice(invitorName + (accept ? "同意" : "拒绝") + "加入队伍" + teamName);
        }

        public override void onKickoutTeam(long teamId, string teamName)
        {
            Instance.SetTeam(null, null);
        }

        /// <summary>
        /// Only raises the event; the role's team fields are not changed here.
        /// </summary>
        public override void onPlayerLeaveTeam(long playerUuid)
        {
            EventManager.DispatchEvent(new E_PlayerLeaveTeam(playerUuid));
        }

        /// <summary>
        /// The argument is stored in teamInfo, not in the teamData field, despite its name.
        /// </summary>
        public override void onTeamInfoChanged(TeamInfoSetData teamData)
        {
            Instance.teamInfo = teamData;
        }

        public override void syncMemberData(TeamMemberData memberData)
        {
            Instance.memberData = memberData;
        }

        /// <summary>
        /// The uuid set only grows until SetTeam clears it. allSigned is taken from the push as is,
        /// not worked out from the set, and freshReward is not used.
        /// </summary>
        public override void onPlayerSign(long playerUuid, bool allSigned, bool freshReward)
        {
            Instance.signedPlayers.Add(playerUuid);
            Instance.allSigned = allSigned;
        }

        public override void onQuickJoinTeam(RoleTeamData roleTeamData, TeamData teamData)
        {
            Instance.SetTeam(roleTeamData, teamData);
        }
    }
}

/// <summary>The role's trading: its data, the deals made, and the stocks and last price of each trade.</summary>
public class RoleTrade
{
    public static RoleTrade Instance;

    public RoleTradeData tradeData;
    public List<TradeDealInfo> deals = new List<TradeDealInfo>();
    /// <summary>
    /// Both are keyed by trade id: stocks adds up the pushed amounts, while prices keeps only the
    /// latest price.
    /// </summary>
    public Dictionary<long, int> stocks = new Dictionary<long, int>();
    public Dictionary<long, float> prices = new Dictionary<long, float>();

    public RoleTrade(long uuid)
    {
        new ClientRoleTrade(true, uuid);
    }

    class ClientRoleTrade : ClientRoleTradeServlet
    {
        public ClientRoleTrade(bool reg, long id) : base(reg, id)
        {
        }

        public override void onTradeSuccess(TradeDealInfo dealData)
        {
            Instance.deals.Add(dealData);
        }

        /// <summary>
        /// A missing trade id reads as 0 through TryGetValue. For example, a first push of 5 stores
        /// 5 and a second push of 3 stores 8. The price is overwritten on each push, and reason is
        /// not used.
        /// </summary>
        public override void onAddStocks(long tradeId, int stocks, float price, int reason)
        {
            int held;
            Instance.stocks.TryGetValue(tradeId, out held);
            Instance.stocks[tradeId] = held + stocks;
            Instance.prices[tradeId] = price;
        }

        public override void syncRoleTradeData(RoleTradeData data)
        {
            Instance.tradeData = data;
        }

        public override void onShareBonus(string tradeName, int bouns)
        {
            Utils.CenterNotice(tradeName + "分红" + bouns);
        }
    }
}

/// <summary>
/// Mission progress pushed by the server: each update replaces the whole condition list, while
/// completed ids only accumulate.
/// </summary>
public class RoleMission
{
    public static RoleMission Instance;

    public List<ClientMissionData> missions = new List<ClientMissionData>();
    public HashSet<int> completed = new HashSet<int>();

    public RoleMission(long uuid)
    {
        new ClientRoleMission(true, uuid);
    }

    class ClientRoleMission : ClientRoleMissionServlet
    {
        public ClientRoleMission(bool reg, long id) : base(reg, id)
        {
        }

        public override void onMissionRateUpdate(List<ClientMissionData> conditions)
        {
            Instance.missions = conditions;
        }

        public override void onMissionComplete(int missionId)
        {
            // The set ignores a missionId it already holds.
            Instance.completed.Add(missionId);
        }
    }
}

/// <summary>
/// Title progress by key. Updates merge into rates, so keys absent from a push keep their old
/// values.
/// </summary>
public class RoleTitle
{
    public static RoleTitle Instance;

    public Dictionary<long, int> rates = new Dictionary<long, int>();

    public RoleTitle(long uuid)
    {
        new ClientRoleTitle(true, uuid);
    }

    class ClientRoleTitle : ClientRoleTitleServlet
    {
        public ClientRoleTitle(bool reg, long id) : base(reg, id)
        {
        }

        public override void onTitleRateUpdate(Dictionary<long, int> conditions)
        {
            // For example, rates {1:2, 5:0} merged with a push of {5:3} becomes {1:2, 5:3}.
            foreach (KeyValuePair<long, int> pair in conditions)
            {
                Instance.rates[pair.Key] = pair.Value;
            }
        }
    }
}

/// <summary>The room invites received: the inviter's uuid by room id.</summary>
public class RoleRoom
{
    public static RoleRoom Instance;

    public Dictionary<int, long> invites = new Dictionary<int, long>();

    public RoleRoom(long uuid)
    {
        new ClientRoleRoom(true, uuid);
    }

    class ClientRoleRoom : ClientRoleRoomServlet
    {
        public ClientRoleRoom(bool reg, long id) : base(reg, id)
        {
        }

        public override void onInviteJoinRoom(long requestUuid, string requestName, int roomId, string roomName)
        {
            // One entry per room: a later invite to the same room overwrites the earlier inviter's
            // uuid.
            Instance.invites[roomId] = requestUuid;
            Utils.CenterNotice(requestName + "邀请你加入房间" + roomName);
        }
    }
}

/// <summary>The server's answer to each iOS receipt sent (RoleShopProxy.iosCharge), by receipt.</summary>
public class RoleShop
{
    public static RoleShop Instance;

    public Dictionary<string, int> iosOrders = new Dictionary<string, int>();

    public RoleShop(long uuid)
    {
        new ClientRoleShop(true, uuid);
    }

    /// <summary>Buys the goods; the server pushes the money and the items.</summary>
    public void buy(List<GoodsData> goods, Callback ok, Callback<runtime_exception> err)
    {
        ((RoleShopProxy)hcore.System.Instance.CreateProxy("RoleShop", Role.Instance.Uuid)).buy(goods, ok, err);
    }

    class ClientRoleShop : ClientRoleShopServlet
    {
        public ClientRoleShop(bool reg, long id) : base(reg, id)
        {
        }

        public override void onCheckIOSOrder(int result, string receipData)
        {
            // A later answer for the same receipt overwrites the earlier result.
            Instance.iosOrders[receipData] = result;
        }
    }
}

/// <summary>
/// Counts the flowers received since this holder was made; it starts at 0 with each Create.
/// </summary>
public class RoleOther
{
    public static RoleOther Instance;

    public int flowers;

    public RoleOther(long uuid)
    {
        new ClientRoleOther(true, uuid);
    }

    class ClientRoleOther : ClientRoleOtherServlet
    {
        public ClientRoleOther(bool reg, long id) : base(reg, id)
        {
        }

        public override void onRecvFlower(int hour, int count)
        {
            // The count is added; the hour is not used.
            Instance.flowers += count;
            Utils.CenterNotice("收到鲜花" + count + "朵");
        }
    }
}

/// <summary>The server's debug command: PATH [METHOD [ARG]] sends the message (default OnClick) to the object at PATH under the UI root.</summary>
public class RoleCallBack : RoleCallBackServlet
{
    public RoleCallBack(bool reg, long id) : base(reg, id)
    {
    }

    /// <summary>
    /// cmd[0] is a path found under UIManager.Root, and the optional cmd[1] and cmd[2] are the
    /// message name and its argument. For example, ["Panel/Btn"] sends OnClick with null, and
    /// ["Panel/Btn","Show","x"] sends Show with "x". An empty list returns "not found: " followed
    /// by nothing.
    /// </summary>
    public override string handleCmd(List<string> cmd)
    {
        Transform target = cmd.Count > 0 ? UIManager.Root.Find(cmd[0]) : null;
        if (target == null)
        {
            return "not found: " + string.Join(" ", cmd);
        }
        target.gameObject.SendMessage(cmd.Count > 1 ? cmd[1] : "OnClick", cmd.Count > 2 ? cmd[2] : null);
        return "ok";
    }
}

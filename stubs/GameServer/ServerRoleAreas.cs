// Part of the game server stand-in: the logged-in sessions by role, the shop's iOS receipt check (which
// answers unpaid), the skill bar and skill levels, and the skill gems' requests (served by the tower).
using System.Collections.Generic;
using hcore;

public static class ServerOnline
{
    /// <summary>The session each role last logged in on; pushes to a role go through it.</summary>
    public static Dictionary<long, ServerSession> sessions = new Dictionary<long, ServerSession>();
}

public class ServerRoleShop : RoleShopServlet
{
    public const int OrderRefused = 0, OrderPaid = 1;

    /// <summary>Receipts counted as paid, each once; only a test puts one here.</summary>
    public static HashSet<string> paidReceipts = new HashSet<string>();

    ServerSession state;

    public ServerRoleShop(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    public override void buy(List<GoodsData> goodsList)
    {
        MagicTowerServer.Of(state).Buy(goodsList);
    }

    /// <summary>No store can be asked to check the receipt: it is refused unless a test set it paid.</summary>
    public override void iosCharge(int type, string receipData)
    {
        if (state.role == null)
            return;
        int result = paidReceipts.Remove(receipData ?? "") ? OrderPaid : OrderRefused;
        new ClientRoleShopProxy("ClientRoleShop", state.role.uuid) { Session = state.session }.onCheckIOSOrder(result, receipData);
    }
}

public class ServerRoleSkillPackage : RoleSkillPackageServlet
{
    /// <summary>Each role's skill bar (skill uuid by slot) and each skill's level (from 1).</summary>
    public static Dictionary<long, Dictionary<int, long>> skillBars = new Dictionary<long, Dictionary<int, long>>();
    public static Dictionary<long, int> skillLevels = new Dictionary<long, int>();

    ServerSession state;

    public ServerRoleSkillPackage(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    public override void setSkillBarPosition(long skillUuid, int pos)
    {
        if (state.role == null)
            return;
        if (!skillBars.ContainsKey(state.role.uuid))
            skillBars[state.role.uuid] = new Dictionary<int, long>();
        skillBars[state.role.uuid][pos] = skillUuid;
    }

    public override void levelUpSkill(long skillUuid)
    {
        int level;
        if (!skillLevels.TryGetValue(skillUuid, out level))
            level = 1;
        skillLevels[skillUuid] = level + 1;
    }

    public override void equip(long uuid, long skillUuid)
    {
        MagicTowerServer.Of(state).DressSkill(uuid, skillUuid, true);
    }

    public override void unequip(long uuid, long skillUuid)
    {
        MagicTowerServer.Of(state).DressSkill(uuid, skillUuid, false);
    }

    public override bool enhanceSkill(long skillUuid)
    {
        return MagicTowerServer.Of(state).EnhanceSkill(skillUuid);
    }

    public override void recycle(long itemUuid)
    {
        MagicTowerServer.Of(state).RecycleSkill(itemUuid);
    }

    public override bool combineSkill(long dstSkillUuid, long skillUuid)
    {
        return MagicTowerServer.Of(state).CombineSkill(dstSkillUuid, skillUuid);
    }
}

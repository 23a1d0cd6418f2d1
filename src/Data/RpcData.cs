using System.Collections.Generic;
using hcore;

// The records the RPC interfaces carry (generated proto data); fields by [ProtoMember] index.

public struct Vector3f
{
    [ProtoMember(1)] public float x;
    [ProtoMember(2)] public float y;
    [ProtoMember(3)] public float z;

    public Vector3f(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public class SkillData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public int skillid;
    [ProtoMember(3)] public int level;
}

public class WeaponData
{
    [ProtoMember(1)] public int weaponid;
    [ProtoMember(2)] public int level;
}

public class ItemData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public int itemId;
    [ProtoMember(3)] public int count;
    [ProtoMember(4)] public SkillData skillData;
    [ProtoMember(5)] public WeaponData weaponData;
}

public class RoleData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public string name;
    [ProtoMember(3)] public int diamond;
    [ProtoMember(4)] public int ticket;
    [ProtoMember(5)] public int gender;
    [ProtoMember(6)] public int level;
}

public class VariableData
{
    [ProtoMember(1)] public int key;
    [ProtoMember(2)] public long value;
}

public class RoleOfflineData
{
    [ProtoMember(1)] public long offlineTime;
}

public class ClientMissionData
{
    [ProtoMember(1)] public int missionId;
    [ProtoMember(2)] public int rate;
}

public class TeamData
{
    [ProtoMember(1)] public long teamId;
    [ProtoMember(2)] public string name;
    [ProtoMember(3)] public List<TeamMemberData> members;
}

public class RoleTeamData
{
    [ProtoMember(1)] public long teamId;
}

public class TeamApplyData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public string name;
}

public class TeamInviteData
{
    [ProtoMember(1)] public long teamId;
    [ProtoMember(2)] public string teamName;
    [ProtoMember(3)] public string invitorName;
}

public class TeamInfoSetData
{
    [ProtoMember(1)] public long teamId;
    [ProtoMember(2)] public string name;
}

public class TradeDealInfo
{
    [ProtoMember(1)] public long tradeId;
    [ProtoMember(2)] public int stocks;
    [ProtoMember(3)] public float price;
}

public class RoleTradeData
{
    [ProtoMember(1)] public Dictionary<long, int> stocks;
}

public enum ChatChannel
{
    World = 1, Room = 2
}

public class RoomIdentity
{
    [ProtoMember(1)] public int roomId;
    [ProtoMember(2)] public string name;
}

public class RoomInfo
{
    [ProtoMember(1)] public RoomIdentity identity;
    [ProtoMember(2)] public int playerCount;
}

public class RankData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public string name;
    [ProtoMember(3)] public int value;
}

public class DynamicRankFullPlayerData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public string name;
    [ProtoMember(3)] public int subType;
    [ProtoMember(4)] public int time;
    [ProtoMember(5)] public NetBuffer extData;
}

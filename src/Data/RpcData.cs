/*
 * Declares the records that travel over RPC, each field tagged with its [ProtoMember] index so the
 * serializer reads and writes fields by number, not name. Vector3f converts to and from Unity's
 * Vector3. ItemData bundles an item's row and count with skill, weapon and pet data fields. The
 * empty classes carry no fields.
 */
using hcore;

// The records the RPC interfaces carry (generated proto data); fields by [ProtoMember] index.

public struct Vector3f
{
    [ProtoMember(1)] public float x;
    [ProtoMember(2)] public float y;
    [ProtoMember(3)] public float z;

    /// <summary>
    /// A 2D position gets z = 0: (3, 4) becomes (3, 4, 0).
    /// </summary>
    public Vector3f(float x, float y) : this(x, y, 0f)
    {
    }

    public Vector3f(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3f(UnityEngine.Vector3 v) : this(v.x, v.y, v.z)
    {
    }

    /// <summary>
    /// Builds a new Vector3 on each read, so changing the returned value does not write back into
    /// this struct.
    /// </summary>
    public UnityEngine.Vector3 value
    {
        get { return new UnityEngine.Vector3(x, y, z); }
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
    [ProtoMember(6)] public PetData petData;
    [ProtoMember(7)] public long ownerUuid;
    [ProtoMember(8)] public bool dressed;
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
}

public class ClientMissionData
{
}

public class TeamData
{
}

public class RoleTeamData
{
}

public class TeamApplyData
{
}

public class TeamInviteData
{
}

public class TeamInfoSetData
{
}

public class TradeDealInfo
{
}

public class RoleTradeData
{
}

/// <summary>
/// Members start at 1, so a zero-initialized ChatChannel matches neither.
/// </summary>
public enum ChatChannel
{
    World = 1, Room = 2
}

public class RoomIdentity
{
}

public class RoomInfo
{
}

public class RankData
{
}

public class DynamicRankFullPlayerData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public string name;
    [ProtoMember(3)] public int subType;
    [ProtoMember(4)] public long time;
    [ProtoMember(5)] public NetBuffer extData;
}

using System.Collections.Generic;
using hcore;

// The package's scene messages (RoleScene.sendSimulationMessage): a creature's level-up and a pet's stats.

public class MsgLevelUp
{
    [ProtoMember(1)] public long uuid;

    public MsgLevelUp()
    {
    }

    public MsgLevelUp(long uuid)
    {
        this.uuid = uuid;
    }
}

public class MsgQueryCombatInfo
{
    [ProtoMember(1)] public long uuid;

    public MsgQueryCombatInfo()
    {
    }

    public MsgQueryCombatInfo(long uuid)
    {
        this.uuid = uuid;
    }
}

/// <summary>A creature's stats: its attributes, combat attributes and skills by skill uuid.</summary>
public class MsgQueryCombatInfoRet
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public NetBuffer attrData;
    [ProtoMember(3)] public NetBuffer combatAttrData;
    [ProtoMember(4)] public Dictionary<long, SkillData> skillDatas = new Dictionary<long, SkillData>();
}

using System.Collections.Generic;
using hcore;

// The tower's rankings: the records a ranking entry's extData holds (by its subType), and the challenge messages.

/// <summary>The ranking types; each is the Index of a left tab of the ranking window.</summary>
public enum MagicTowerFightRankSubType
{
    PlayerOnly = 1,
    Multiple = 2,
    Complete = 3,
    PetOnly = 4,
    MultiplePet = 5,
    CompleteGame = 6,
}

/// <summary>A creature as a ranking keeps it: its GameObject row, its attributes (a Packet), its skills and weapons.</summary>
public class CombatObjectInfo
{
    [ProtoMember(1)] public int gameObjectId;
    [ProtoMember(2)] public NetBuffer attrData;
    [ProtoMember(3)] public CombatSkillData skillData = new CombatSkillData();
    [ProtoMember(4)] public List<WeaponData> weaponData = new List<WeaponData>();
}

public class CombatSkillData
{
    [ProtoMember(1)] public Dictionary<long, SkillData> skillDatas = new Dictionary<long, SkillData>();
    [ProtoMember(2)] public int defaultSkillId;
}

public class MagicTowerPlayerOnlyRankData
{
    [ProtoMember(1)] public CombatObjectInfo combatInfo;
}

public class MagicTowerPetOnlyRankData
{
    [ProtoMember(1)] public CombatObjectInfo combatInfo;
}

public class MagicTowerPlayerCompleteRankData
{
    [ProtoMember(1)] public CombatObjectInfo playerCombatInfo;
    [ProtoMember(2)] public Dictionary<long, CombatObjectInfo> petsCombatInfo = new Dictionary<long, CombatObjectInfo>();
}

public class MagicTowerCompleteGameRankData
{
    [ProtoMember(1)] public CombatObjectInfo playerCombatInfo;
    [ProtoMember(2)] public Dictionary<long, CombatObjectInfo> petsCombatInfo = new Dictionary<long, CombatObjectInfo>();
}

/// <summary>The fighter (the role or one of its pets) challenges the ranking entry targetUuid (0: no one chosen).</summary>
public class MsgMagicTowerChallenge
{
    [ProtoMember(1)] public int areaType;
    [ProtoMember(2)] public int rankType;
    [ProtoMember(3)] public long fighterUuid;
    [ProtoMember(4)] public long targetUuid;

    public MsgMagicTowerChallenge()
    {
    }

    public MsgMagicTowerChallenge(int areaType, int rankType, long fighterUuid, long targetUuid)
    {
        this.areaType = areaType;
        this.rankType = rankType;
        this.fighterUuid = fighterUuid;
        this.targetUuid = targetUuid;
    }
}

public class MsgMagicTowerFightRankResult
{
    [ProtoMember(1)] public bool success;
    [ProtoMember(2)] public int instanceId;
}

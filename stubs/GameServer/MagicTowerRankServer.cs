// Part of the game server stand-in (which cannot be had): the tower's rankings. A ranking (the id the client asks
// it by, and a zone, -1 for all zones) lists the role's heroes or pets that joined it, first place first; each entry
// is read from its role's tower when the ranking is loaded. A challenge with no target joins the ranking; one with a
// target fights it as a monster is fought (MagicTowerCombatServer), and a winner below the target takes its place.
// Reaching the top floor enters the role in the complete-game rankings, the quickest first.
using System;
using System.Collections.Generic;
using hcore;

public class ServerRoleRank : RoleRankServlet
{
    public ServerRoleRank() : base(false, 0)
    {
    }

    public override List<DynamicRankFullPlayerData> loadDynamicRank(int rankType, int zoneId)
    {
        return MagicTowerServer.LoadRank(rankType + "/" + zoneId);
    }
}

public partial class MagicTowerServer
{
    class RankEntry
    {
        public long uuid;
        public long roleUuid;
        public long time;
        public long used;
    }

    static readonly Dictionary<string, List<RankEntry>> ranks = new Dictionary<string, List<RankEntry>>();
    static readonly Dictionary<string, int> rankTypes = new Dictionary<string, int>();
    readonly long started = Now();

    static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static List<DynamicRankFullPlayerData> LoadRank(string key)
    {
        List<DynamicRankFullPlayerData> list = new List<DynamicRankFullPlayerData>();
        foreach (RankEntry entry in ranks.ContainsKey(key) ? ranks[key] : new List<RankEntry>())
        {
            MagicTowerServer tower = towers[entry.roleUuid];
            list.Add(new DynamicRankFullPlayerData
            {
                uuid = entry.uuid, name = tower.state.role.name, subType = rankTypes[key], time = entry.time,
                extData = Serializer.SaveFields(tower.RankData(rankTypes[key], entry.uuid)),
            });
        }
        return list;
    }

    static List<RankEntry> Rank(string key, int rankType)
    {
        if (!ranks.ContainsKey(key))
        {
            ranks[key] = new List<RankEntry>();
            rankTypes[key] = rankType;
        }
        return ranks[key];
    }

    /// <summary>The ranking the ranking window shows for the area tab and ranking type: the first two areas by
    /// level, the first and third in the role's zone only.</summary>
    string RankKey(int areaType, int rankType)
    {
        int id = areaType <= 1 ? 8880000 + rankType * 200 + attrs[AttributeTypeDef.Level] : 8888000 + rankType;
        return id + "/" + (areaType == 0 || areaType == 2 ? state.zoneId : -1);
    }

    object RankData(int rankType, long uuid)
    {
        switch ((MagicTowerFightRankSubType)rankType)
        {
        case MagicTowerFightRankSubType.Complete:
            return new MagicTowerPlayerCompleteRankData { playerCombatInfo = CombatInfo(Uuid), petsCombatInfo = PetsCombatInfo() };
        case MagicTowerFightRankSubType.CompleteGame:
            return new MagicTowerCompleteGameRankData { playerCombatInfo = CombatInfo(Uuid), petsCombatInfo = PetsCombatInfo() };
        case MagicTowerFightRankSubType.PetOnly:
        case MagicTowerFightRankSubType.MultiplePet:
            return new MagicTowerPetOnlyRankData { combatInfo = CombatInfo(uuid) };
        default:
            return new MagicTowerPlayerOnlyRankData { combatInfo = CombatInfo(Uuid) };
        }
    }

    Dictionary<long, CombatObjectInfo> PetsCombatInfo()
    {
        Dictionary<long, CombatObjectInfo> infos = new Dictionary<long, CombatObjectInfo>();
        foreach (ItemData pet in pets.FindAll(p => p.petData.carry))
        {
            infos[pet.uuid] = CombatInfo(pet.uuid);
        }
        return infos;
    }

    /// <summary>The hero (the role's uuid) or a pet: its GameObject row, attributes, the skills in use (with the
    /// row's own skills, the last of them the default attack) and, for the hero, the weapons worn.</summary>
    CombatObjectInfo CombatInfo(long uuid)
    {
        ItemData pet = pets.Find(p => p.uuid == uuid);
        CombatObjectInfo info = new CombatObjectInfo
        {
            gameObjectId = pet == null ? HeroGameObjectId : Table_Pet.getById(pet.petData.petId).GameObjectId,
            attrData = Attrs(pet == null ? attrs : petAttrs[uuid]),
        };
        foreach (int skillId in MagicTowerCombatServer.Skills(info.gameObjectId))
        {
            info.skillData.skillDatas[skillId] = new SkillData { skillid = skillId, level = 1 };
            info.skillData.defaultSkillId = skillId;
        }
        foreach (ItemData skill in skills.FindAll(s => s.ownerUuid == uuid && s.dressed))
        {
            info.skillData.skillDatas[skill.uuid] = skill.skillData;
        }
        foreach (ItemData weapon in weapons.FindAll(w => pet == null && w.dressed))
        {
            info.weaponData.Add(weapon.weaponData);
        }
        return info;
    }

    /// <summary>The hero or pet as a ranking fights: its row's creature at its level, at full strength.</summary>
    CombatFighter RankFighter(long uuid, int campId)
    {
        CombatObjectInfo info = CombatInfo(uuid);
        Packet attr = new Packet();
        attr.Load(info.attrData);
        CombatFighter fighter = MagicTowerCombatServer.FromTable(info.gameObjectId, attr.Get<int>(AttributeTypeDef.Level, 1), campId);
        fighter.isPlayer = uuid == Uuid;
        fighter.isPet = !fighter.isPlayer;
        fighter.name = fighter.isPlayer ? state.role.name : fighter.name;
        return fighter;
    }

    bool HandleRank(object msg)
    {
        MsgMagicTowerChallenge challenge = msg as MsgMagicTowerChallenge;
        if (challenge == null)
        {
            return false;
        }
        bool byPet = challenge.rankType == (int)MagicTowerFightRankSubType.PetOnly || challenge.rankType == (int)MagicTowerFightRankSubType.MultiplePet;
        if (challenge.rankType == (int)MagicTowerFightRankSubType.CompleteGame
            || (byPet ? !pets.Exists(p => p.uuid == challenge.fighterUuid && p.petData.carry) : challenge.fighterUuid != Uuid))
        {
            return true;
        }
        List<RankEntry> rank = Rank(RankKey(challenge.areaType, challenge.rankType), challenge.rankType);
        RankEntry mine = rank.Find(e => e.uuid == challenge.fighterUuid) ?? new RankEntry { uuid = challenge.fighterUuid, roleUuid = Uuid };
        int place = rank.Contains(mine) ? rank.IndexOf(mine) : rank.Count;
        int target = rank.FindIndex(e => e.uuid == challenge.targetUuid);
        if (challenge.targetUuid == 0 || target < 0 || target == place)
        {
            if (!rank.Contains(mine))
            {
                mine.time = Now();
                rank.Add(mine);
            }
            Send(new MsgMagicTowerFightRankResult { success = true });
            return true;
        }
        CombatFighter one = RankFighter(challenge.fighterUuid, 1);
        CombatFighter two = towers[rank[target].roleUuid].RankFighter(rank[target].uuid, 2);
        bool won = MagicTowerCombatServer.Fight(new List<CombatFighter> { one }, new List<CombatFighter> { two }, Send);
        if (won && target < place)
        {
            rank.Remove(mine);
            mine.time = Now();
            rank.Insert(target, mine);
        }
        Send(new MsgMagicTowerFightRankResult { success = won, instanceId = won ? two.logicObjectId : one.logicObjectId });
        return true;
    }

    /// <summary>On the top floor, the first time: into the complete-game rankings of its zone and of all zones.</summary>
    void CompleteGame()
    {
        if (Table_MagicTower.getById(floor + 1) != null)
        {
            return;
        }
        foreach (string key in new[] { RankKey(2, (int)MagicTowerFightRankSubType.CompleteGame), RankKey(3, (int)MagicTowerFightRankSubType.CompleteGame) })
        {
            List<RankEntry> rank = Rank(key, (int)MagicTowerFightRankSubType.CompleteGame);
            if (!rank.Exists(e => e.uuid == Uuid))
            {
                RankEntry entry = new RankEntry { uuid = Uuid, roleUuid = Uuid, time = Now(), used = Now() - started };
                rank.Insert(rank.FindAll(e => e.used <= entry.used).Count, entry);
            }
        }
    }
}

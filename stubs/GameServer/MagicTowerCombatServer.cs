// Stand-in for the game server's fights (which cannot be had): a fight resolved plainly from the two sides'
// attributes (the role's state and the Resources/Table rows), each side hitting in turn until one falls, told to
// the client as the messages it waits for; and the tower's monster, revive, reset and copy requests.
using System;
using System.Collections.Generic;
using hcore;

/// <summary>A creature in a fight; attrs (AttributeTypeDef) and combatAttrs (CombatAttrTypeDef) change as it fights.</summary>
public class CombatFighter
{
    public int logicObjectId;
    public long uuid;
    public int gameObjectId;
    public int campId;
    public bool isPlayer;
    public bool isPet;
    /// <summary>Its logic object stays after the fight (the role's own creatures).</summary>
    public bool stays;
    public string name;
    public Dictionary<int, int> attrs;
    public Dictionary<int, int> combatAttrs;
    public List<int> skills;

    public int Get(int attr)
    {
        int value;
        return attrs.TryGetValue(attr, out value) ? value : 0;
    }

    public int Combat(int attr)
    {
        int value;
        return combatAttrs.TryGetValue(attr, out value) ? value : 0;
    }
}

public static class MagicTowerCombatServer
{
    static int nextObjectId = 1000000;

    /// <summary>A GameObject row's combat attributes at a level: the level's mean power times each talent's mean rate (per 10000).</summary>
    public static Dictionary<int, int> CombatAttrs(int gameObjectId, int level)
    {
        Table_GameObject row = Table_GameObject.getById(gameObjectId);
        Table_CreatureLevel creatureLevel = Table_CreatureLevel.getByKey(Table_Creature.getById(row.CreatureId).Type, level);
        Table_CombatTalent t = Table_CombatTalent.getById(Table_CombatAttr2.getById(row.CombatAttr2Id).TalentId);
        int power = (creatureLevel.MinPower + creatureLevel.MaxPower) / 2;
        Func<int, int, int> at = (min, max) => power * ((min + max) / 2) / 10000;
        return new Dictionary<int, int>
        {
            { CombatAttrTypeDef.MaxHP, at(t.MinHp, t.MaxHp) }, { CombatAttrTypeDef.MaxMp, 0 }, { CombatAttrTypeDef.MaxSp, at(t.MinSp, t.MaxSp) },
            { CombatAttrTypeDef.HAttack, at(t.MinHAttack, t.MaxHAttack) }, { CombatAttrTypeDef.HDefense, at(t.MinHDefense, t.MaxHDefense) },
            { CombatAttrTypeDef.MAttack, at(t.MinMAttack, t.MaxMAttack) }, { CombatAttrTypeDef.MDefense, at(t.MinMDefense, t.MaxMDefense) },
            { CombatAttrTypeDef.SAttack, at(t.MinSAttack, t.MaxSAttack) }, { CombatAttrTypeDef.SDefense, at(t.MinSDefense, t.MaxSDefense) },
            { CombatAttrTypeDef.Agility, at(t.MinAgility, t.MaxAgility) },
        };
    }

    public static List<int> Skills(int gameObjectId)
    {
        List<int> skills = new List<int>();
        string cell = Table_CombatAttr2.getById(Table_GameObject.getById(gameObjectId).CombatAttr2Id).Skills;
        foreach (string id in (cell ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            skills.Add(int.Parse(id));
        }
        return skills;
    }

    /// <summary>A creature of the tables (a monster) at full strength, with a new logic object.</summary>
    public static CombatFighter FromTable(int gameObjectId, int level, int campId)
    {
        Dictionary<int, int> combat = CombatAttrs(gameObjectId, level);
        return new CombatFighter
        {
            logicObjectId = nextObjectId++, uuid = ServerData.nextUuid++, gameObjectId = gameObjectId, campId = campId,
            name = Table_GameObject.getById(gameObjectId).Name, combatAttrs = combat, skills = Skills(gameObjectId),
            attrs = new Dictionary<int, int>
            {
                { AttributeTypeDef.Level, level }, { AttributeTypeDef.CurHP, combat[CombatAttrTypeDef.MaxHP] },
                { AttributeTypeDef.CurMp, combat[CombatAttrTypeDef.MaxMp] }, { AttributeTypeDef.CurSp, combat[CombatAttrTypeDef.MaxSp] },
            },
        };
    }

    /// <summary>
    /// Side one against side two: the faster hit first, each at the first living enemy, until a side has fallen.
    /// The client sees the creatures enter, the fight open, each skill, damage and attribute change (a death is
    /// HP 0), and the creatures that do not stay leave. True when side one wins.
    /// </summary>
    public static bool Fight(List<CombatFighter> one, List<CombatFighter> two, Action<object> send)
    {
        List<CombatFighter> all = new List<CombatFighter>(one);
        all.AddRange(two);
        foreach (CombatFighter f in all)
        {
            send(new MsgCombatObjectEnterScene
            {
                logicObjectId = f.logicObjectId, uuid = f.uuid, gameObjectId = f.gameObjectId, campId = f.campId, isPlayer = f.isPlayer,
                isPet = f.isPet, name = f.name, level = f.Get(AttributeTypeDef.Level), hp = f.Get(AttributeTypeDef.CurHP),
                maxHp = f.Combat(CombatAttrTypeDef.MaxHP), mp = f.Get(AttributeTypeDef.CurMp), maxMp = f.Combat(CombatAttrTypeDef.MaxMp),
                sp = f.Get(AttributeTypeDef.CurSp), maxSp = f.Combat(CombatAttrTypeDef.MaxSp),
            });
        }
        send(new MsgMagicTowerCombat { playerInfo = Info(one), enemyInfo = Info(two) });
        List<CombatFighter> order = new List<CombatFighter>(all);
        order.Sort((a, b) => b.Combat(CombatAttrTypeDef.Agility).CompareTo(a.Combat(CombatAttrTypeDef.Agility)) != 0
            ? b.Combat(CombatAttrTypeDef.Agility).CompareTo(a.Combat(CombatAttrTypeDef.Agility)) : all.IndexOf(a).CompareTo(all.IndexOf(b)));
        while (Alive(one) != null && Alive(two) != null)
        {
            foreach (CombatFighter attacker in order)
            {
                CombatFighter target = Alive(one.Contains(attacker) ? two : one);
                if (attacker.Get(AttributeTypeDef.CurHP) > 0 && target != null)
                {
                    Hit(attacker, target, send);
                }
            }
        }
        foreach (CombatFighter f in all)
        {
            if (!f.stays)
            {
                send(new MsgObjectDisappear { logicObjectId = f.logicObjectId });
            }
        }
        return Alive(one) != null;
    }

    static CombatFighter Alive(List<CombatFighter> side)
    {
        return side.Find(f => f.Get(AttributeTypeDef.CurHP) > 0);
    }

    /// <summary>One creature alone shows as itself; more show as their camp (logicObjectId 0).</summary>
    static MagicTowerCombatObjectInfo Info(List<CombatFighter> side)
    {
        if (side.Count != 1)
        {
            return new MagicTowerCombatObjectInfo();
        }
        CombatFighter f = side[0];
        return new MagicTowerCombatObjectInfo
        {
            logicObjectId = f.logicObjectId, maxHp = f.Combat(CombatAttrTypeDef.MaxHP), curHp = f.Get(AttributeTypeDef.CurHP),
            maxMp = f.Combat(CombatAttrTypeDef.MaxMp), curMp = f.Get(AttributeTypeDef.CurMp), maxSp = f.Combat(CombatAttrTypeDef.MaxSp),
            curSp = f.Get(AttributeTypeDef.CurSp), attack = f.Combat(CombatAttrTypeDef.HAttack), defense = f.Combat(CombatAttrTypeDef.HDefense),
            agility = f.Combat(CombatAttrTypeDef.Agility),
        };
    }

    /// <summary>
    /// The attacker casts the first active skill it can pay for (its cost: HP, mana, spirit); the blow takes
    /// attack less defense (at least 1) from the target's HP, plus the skill's impacts (parameter 0: more HP,
    /// parameter 1: mana).
    /// </summary>
    static void Hit(CombatFighter attacker, CombatFighter target, Action<object> send)
    {
        int damage = Math.Max(1, attacker.Combat(CombatAttrTypeDef.HAttack) - target.Combat(CombatAttrTypeDef.HDefense));
        int manaDamage = 0;
        foreach (int skillId in attacker.skills)
        {
            Table_Skill skill = Table_Skill.getById(skillId);
            if (skill == null || skill.IsPassive || !Pay(attacker, skill, send))
            {
                continue;
            }
            send(new MsgNotifyUseSkill { objId = attacker.logicObjectId, skillId = skillId });
            foreach (Table_SkillImpact skillImpact in Table_SkillImpact.getListById(skill.SkillImpactId) ?? new List<Table_SkillImpact>())
            {
                Table_Impact impact = Table_Impact.getById(skillImpact.ImpactId);
                damage += impact.ParamValue_[0];
                manaDamage += impact.ParamValue_[1];
            }
            break;
        }
        Lose(target, AttributeTypeDef.CurHP, damage, DamageBoardType.DBT_Damage, send);
        Lose(target, AttributeTypeDef.CurMp, manaDamage, DamageBoardType.DBT_MP, send);
    }

    static bool Pay(CombatFighter f, Table_Skill skill, Action<object> send)
    {
        int[] attrOfCost = { 0, AttributeTypeDef.CurHP, AttributeTypeDef.CurMp, AttributeTypeDef.CurSp };
        Dictionary<int, int> cost = new Dictionary<int, int>();
        for (int i = 0; skill.SkillCost != null && i < skill.SkillCost.GetDelTypeCount(); i++)
        {
            int type = skill.SkillCost.getDelTypeByIndex(i);
            if (type >= 1 && type <= 3)
            {
                int attr = attrOfCost[type];
                cost[attr] = (cost.ContainsKey(attr) ? cost[attr] : 0)
                    + SimulationUtil.parseComplexValue(skill.SkillCost.getDelNumByIndex(i), 0, f.Get(AttributeTypeDef.Level));
            }
        }
        foreach (KeyValuePair<int, int> pair in cost)
        {
            if (f.Get(pair.Key) < pair.Value + (pair.Key == AttributeTypeDef.CurHP ? 1 : 0))
            {
                return false;
            }
        }
        foreach (KeyValuePair<int, int> pair in cost)
        {
            f.attrs[pair.Key] -= pair.Value;
            Sync(f, pair.Key, send);
        }
        return true;
    }

    static void Lose(CombatFighter f, int attr, int value, DamageBoardType board, Action<object> send)
    {
        value = Math.Min(value, f.Get(attr));
        if (value <= 0)
        {
            return;
        }
        f.attrs[attr] -= value;
        send(new MsgDamageBordInfo { objId = f.logicObjectId, type = (int)board, value = value });
        Sync(f, attr, send);
    }

    static void Sync(CombatFighter f, int attr, Action<object> send)
    {
        send(new MsgSyncAttrs
        {
            uuid = f.uuid, attrData = MagicTowerServer.Attrs(new Dictionary<int, int> { { attr, f.attrs[attr] } }),
            combatAttrData = MagicTowerServer.Attrs(new Dictionary<int, int>()), attrTypes = new List<int> { attr },
        });
    }
}

/// <summary>The tower's fights, monster info, revive, reset and copies.</summary>
public partial class MagicTowerServer
{
    const int HeroGameObjectId = 1;
    int returnFloor;
    int returnX;
    int returnY;
    /// <summary>Set by a declined revive: the next entry makes the tower anew; till then its rankings still read this one.</summary>
    bool reset;

    /// <summary>The hero's attack, defense and agility for its level (the maxima are the role's own state).</summary>
    void LevelAttrs()
    {
        if (Table_CreatureLevel.getByKey((int)CreatureType.PLAYER, attrs[AttributeTypeDef.Level]) != null)
        {
            foreach (KeyValuePair<int, int> pair in MagicTowerCombatServer.CombatAttrs(HeroGameObjectId, attrs[AttributeTypeDef.Level]))
            {
                if (pair.Key > CombatAttrTypeDef.MaxSp)
                {
                    combatAttrs[pair.Key] = pair.Value;
                }
            }
        }
    }

    /// <summary>First the hero's attributes for its level.</summary>
    bool HandleCombat(object msg)
    {
        LevelAttrs();
        if (msg is MsgMagicTowerHitMonster)
        {
            HitMonster(((MsgMagicTowerHitMonster)msg).pos);
        }
        else if (msg is MsgMagicTowerQueryMonsterInfo)
        {
            QueryMonsterInfo(((MsgMagicTowerQueryMonsterInfo)msg).nodeId);
        }
        else if (msg is MsgMagicTowerRelive)
        {
            Relive(((MsgMagicTowerRelive)msg).first);
        }
        else if (msg is MsgMagicTowerReset)
        {
            Reset();
        }
        else if (msg is MsgMagicTowerEnterCopy)
        {
            EnterCopy(((MsgMagicTowerEnterCopy)msg).copyId, ((MsgMagicTowerEnterCopy)msg).pos);
        }
        else if (msg is MsgMagicTowerTransfer && floor > 1000 && !((MsgMagicTowerTransfer)msg).up)
        {
            floor = returnFloor;
            x = returnX;
            y = returnY;
            SendEnter();
        }
        else
        {
            return false;
        }
        return true;
    }

    bool Adjacent(Vector3f pos)
    {
        return Math.Abs(x - (int)pos.x) + Math.Abs(y - (int)pos.y) == 1;
    }

    /// <summary>The hero fights the monster next to it and every unexplored monster joined to it; a won fight explores them.</summary>
    void HitMonster(Vector3f pos)
    {
        Table_MagicTowerNode node = NodeAt((int)pos.x, (int)pos.y);
        if (node == null || node.Type != (int)MagicTowerNodeTypeDef.Monster || explored.Contains(node.Id) || !Adjacent(pos)
            || attrs[AttributeTypeDef.CurHP] <= 0)
        {
            return;
        }
        List<Table_MagicTowerNode> group = new List<Table_MagicTowerNode> { node };
        List<int[]> cells = new List<int[]> { new[] { (int)pos.x, (int)pos.y } };
        for (int i = 0; i < cells.Count; i++)
        {
            foreach (int[] d in new[] { new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } })
            {
                Table_MagicTowerNode next = NodeAt(cells[i][0] + d[0], cells[i][1] + d[1]);
                if (next != null && next.Type == (int)MagicTowerNodeTypeDef.Monster && !explored.Contains(next.Id) && !group.Contains(next))
                {
                    group.Add(next);
                    cells.Add(new[] { cells[i][0] + d[0], cells[i][1] + d[1] });
                }
            }
        }
        CombatFighter hero = new CombatFighter
        {
            logicObjectId = (int)Uuid, uuid = Uuid, gameObjectId = HeroGameObjectId, campId = 1, isPlayer = true, stays = true,
            name = state.role.name, attrs = attrs, combatAttrs = combatAttrs, skills = MagicTowerCombatServer.Skills(HeroGameObjectId),
        };
        List<CombatFighter> monsters = group.ConvertAll(n => MagicTowerCombatServer.FromTable(n.getParamByIndex(0), n.getParamByIndex(1), 2));
        if (MagicTowerCombatServer.Fight(new List<CombatFighter> { hero }, monsters, Send))
        {
            explored.AddRange(group.ConvertAll(n => n.Id));
            Send(new MsgMagicTowerExploreNode { pos = new Vector3f(pos.x, pos.y, floor) });
        }
    }

    /// <summary>Tells the hero's attributes that changed (only those: a Level among them is a level-up to the client).</summary>
    void SyncChanged(List<int> types)
    {
        Dictionary<int, int> changed = new Dictionary<int, int>();
        types.ForEach(t => changed[t] = attrs[t]);
        Send(new MsgSyncAttrs { uuid = Uuid, attrData = Attrs(changed), combatAttrData = Attrs(combatAttrs), attrTypes = types });
    }

    /// <summary>The node's monster at the node's level: its combat attributes and its skills at that level.</summary>
    void QueryMonsterInfo(int nodeId)
    {
        Table_MagicTowerNode node = Table_MagicTowerNode.getById(nodeId);
        if (node == null || node.Type != (int)MagicTowerNodeTypeDef.Monster)
        {
            return;
        }
        MsgMagicTowerQueryMonsterInfoRet ret = new MsgMagicTowerQueryMonsterInfoRet { monsterId = nodeId };
        ret.combatAttrData = Attrs(MagicTowerCombatServer.CombatAttrs(node.getParamByIndex(0), node.getParamByIndex(1)));
        foreach (int skillId in MagicTowerCombatServer.Skills(node.getParamByIndex(0)))
        {
            ret.skills[skillId] = node.getParamByIndex(1);
        }
        Send(ret);
    }

    /// <summary>
    /// A dead hero revives (first) with a revive item of its level band, else for diamonds (refused when short);
    /// otherwise the role's tower goes back to its initial state on the next entry.
    /// </summary>
    void Relive(bool first)
    {
        if (attrs[AttributeTypeDef.CurHP] > 0)
        {
            return;
        }
        if (!first)
        {
            reset = true;
            return;
        }
        int level = attrs[AttributeTypeDef.Level];
        ItemData item = items.Find(i => i.itemId == 102000160 + level / 10 && i.count > 0);
        if (item != null)
        {
            item.count--;
            Package().onSyncItem(item);
        }
        else if (!Pay((int)(Math.Pow(2, (level - 1) / 10) * 100 * (1 + ((level - 1) % 10) / 10f))))
        {
            return;
        }
        attrs[AttributeTypeDef.CurHP] = combatAttrs[CombatAttrTypeDef.MaxHP];
        SyncChanged(new List<int> { AttributeTypeDef.CurHP });
    }

    bool Pay(int diamonds)
    {
        if (state.role.diamond < diamonds)
        {
            return false;
        }
        state.role.diamond -= diamonds;
        state.ClientRole().onMoneyChanged(state.role.diamond, state.role.ticket);
        return true;
    }

    /// <summary>Back to floor 1 at level 1 with full strength, the items kept, for the reset price the role's variable names.</summary>
    void Reset()
    {
        long price;
        ServerData.variables[Uuid].TryGetValue((int)VariableKey.VK_magictower_reset_use_diamond, out price);
        if (!Pay((int)Math.Max(0, price)))
        {
            return;
        }
        Table_MagicTower first = Table_MagicTower.getById(1);
        floor = first.Id;
        x = first.DownEntryPosX;
        y = first.DownEntryPosY;
        explored.Clear();
        List<int> changed = new List<int> { AttributeTypeDef.CurHP, AttributeTypeDef.CurMp };
        if (attrs[AttributeTypeDef.Level] != 1)
        {
            changed.Add(AttributeTypeDef.Level);
        }
        attrs[AttributeTypeDef.Level] = 1;
        attrs[AttributeTypeDef.CurHP] = combatAttrs[CombatAttrTypeDef.MaxHP];
        attrs[AttributeTypeDef.CurMp] = combatAttrs[CombatAttrTypeDef.MaxMp];
        SyncChanged(changed);
        SendEnter();
    }

    /// <summary>From the copy entry next to the hero into its copy floor (a Type 1 row), within the copy's level range.</summary>
    void EnterCopy(int copyId, Vector3f pos)
    {
        Table_MagicTowerNode node = NodeAt((int)pos.x, (int)pos.y);
        Table_MagicTowerCopy copy = Table_MagicTowerCopy.getById(copyId);
        Table_MagicTower copyFloor = Table_MagicTower.getById(copyId);
        int level = attrs[AttributeTypeDef.Level];
        if (node == null || node.Type != (int)MagicTowerNodeTypeDef.Copy || node.getParamByIndex(0) != copyId || !Adjacent(pos)
            || copy == null || copyFloor == null || copyFloor.Type != 1 || level < copy.MinLevel || level > copy.MaxLevel)
        {
            return;
        }
        returnFloor = floor;
        returnX = x;
        returnY = y;
        floor = copyId;
        x = copyFloor.DownEntryPosX;
        y = copyFloor.DownEntryPosY;
        SendEnter();
    }
}

// Part of the game server stand-in (which cannot be had): the role's packages in the tower (its starting
// consumables, skill gems, weapons and pets) and the requests on them: use, open, sell, equip, enhance, fuse, carry,
// revive, level up and the stats query. Each is answered plainly from its own state and the same Resources/Table
// files, with the package pushes, attribute syncs and replies the client waits for; a refused request is an error.
using System;
using System.Collections.Generic;
using hcore;

public partial class MagicTowerServer
{
    const int Gold = 102000003;
    const int PlayerCreatureType = 1;
    readonly List<ItemData> skills = new List<ItemData>();
    readonly List<ItemData> weapons = new List<ItemData>();
    readonly List<ItemData> pets = new List<ItemData>();
    readonly Dictionary<long, Dictionary<int, int>> petAttrs = new Dictionary<long, Dictionary<int, int>>();
    readonly Dictionary<long, Dictionary<int, int>> petCombatAttrs = new Dictionary<long, Dictionary<int, int>>();

    public static MagicTowerServer Of(ServerSession state)
    {
        MagicTowerServer tower;
        if (state.role == null || !towers.TryGetValue(state.role.uuid, out tower))
            throw new runtime_exception("not in the tower");
        return tower;
    }

    /// <summary>What a new role starts with: potions, crystals and a box; three skill gems (one in use), two swords
    /// (one worn) and an armour; two live pets with their skills, and a dead one. The hero's and pets' MP has grown
    /// to their level's MinPower.</summary>
    void GiveStartingItems()
    {
        attrs[AttributeTypeDef.MaxMp] = combatAttrs[CombatAttrTypeDef.MaxMp] = Table_CreatureLevel.getByKey(PlayerCreatureType, 1).MinPower;
        foreach (int[] stock in new[] { new[] { 102000001, 30 }, new[] { 102000002, 2 }, new[] { 102000040, 10 }, new[] { 102000050, 1 }, new[] { 102000020, 40 } })
            items.Add(NewItem(stock[0], stock[1], Uuid));
        NewSkill(Uuid, 203001001, 1001, 1).dressed = true;
        NewSkill(Uuid, 203001002, 1002, 1);
        NewSkill(Uuid, 203001001, 1001, 2);
        NewWeapon(207000012, 207000012).dressed = true;
        NewWeapon(207000013, 207000013);
        NewWeapon(207000021, 207000021);
        NewSkill(NewPet(213000001, 1, true).uuid, 203001001, 1001, 1).dressed = true;
        long turtle = NewPet(213000002, 2, true).uuid;
        NewSkill(turtle, 203001001, 1001, 5).dressed = true;
        NewSkill(turtle, 203001002, 1002, 1).dressed = true;
        NewPet(213000001, 1, false);
    }

    static ItemData NewItem(int itemId, int count, long owner)
    {
        return new ItemData { uuid = ServerData.nextUuid++, itemId = itemId, count = count, ownerUuid = owner };
    }

    ItemData NewSkill(long owner, int itemId, int skillId, int level)
    {
        ItemData skill = NewItem(itemId, 1, owner);
        skill.skillData = new SkillData { uuid = skill.uuid, skillid = skillId, level = level };
        skills.Add(skill);
        return skill;
    }

    ItemData NewWeapon(int itemId, int weaponId)
    {
        ItemData weapon = NewItem(itemId, 1, Uuid);
        weapon.weaponData = new WeaponData { weaponid = weaponId, level = 1 };
        weapons.Add(weapon);
        return weapon;
    }

    /// <summary>A level 1 pet with its row's combat attributes at that level.</summary>
    ItemData NewPet(int itemId, int petId, bool alive)
    {
        ItemData pet = NewItem(itemId, 1, Uuid);
        pet.petData = new PetData { petId = petId };
        pets.Add(pet);
        Dictionary<int, int> combat = petCombatAttrs[pet.uuid] = MagicTowerCombatServer.CombatAttrs(Table_Pet.getById(petId).GameObjectId, 1);
        combat[CombatAttrTypeDef.MaxMp] = Table_CreatureLevel.getByKey(CreatureTypeOf(pet.uuid), 1).MinPower;
        petAttrs[pet.uuid] = new Dictionary<int, int>
        {
            { AttributeTypeDef.Level, 1 }, { AttributeTypeDef.CurHP, alive ? combat[CombatAttrTypeDef.MaxHP] : 0 }, { AttributeTypeDef.CurMp, 10 }, { AttributeTypeDef.CurSp, 0 },
            { AttributeTypeDef.MaxMp, combat[CombatAttrTypeDef.MaxMp] },
        };
        return PetAttrs(pet);
    }

    ItemData PetAttrs(ItemData pet)
    {
        pet.petData.attrData = Attrs(petAttrs[pet.uuid]);
        return pet;
    }

    void SyncPackages()
    {
        Package().onSyncItems(items);
        Skills().onSyncSkillItems(skills);
        Weapons().onSyncWeaponItems(weapons);
        Pets().onSyncPetItems(pets);
    }

    bool HandlePackage(object msg)
    {
        if (msg is MsgLevelUp)
            LevelUp(((MsgLevelUp)msg).uuid);
        else if (msg is MsgQueryCombatInfo)
            QueryCombatInfo(((MsgQueryCombatInfo)msg).uuid);
        else
            return false;
        return true;
    }

    // -------- items --------

    int Count(int itemId)
    {
        int count = 0;
        foreach (ItemData item in items)
            if (item.itemId == itemId)
                count += item.count;
        return count;
    }

    const int WeaponItemType = 2;

    /// <summary>Each weapon goes into the weapon package, any other item into the items.</summary>
    void AddItem(int itemId, int count)
    {
        if (Table_Item.getById(itemId).Type == WeaponItemType)
        {
            for (int i = 0; i < count; i++)
                Weapons().onSyncWeaponItem(NewWeapon(itemId, itemId));
            return;
        }
        ItemData item = items.Find(i => i.itemId == itemId);
        if (item == null)
            items.Add(item = NewItem(itemId, 0, Uuid));
        item.count += count;
        Package().onSyncItem(item);
    }

    void TakeItem(int itemId, int count)
    {
        foreach (ItemData item in items.ToArray())
        {
            int take = Math.Min(count, item.itemId == itemId ? item.count : 0);
            if (take == 0)
                continue;
            item.count -= take;
            count -= take;
            if (item.count > 0)
            {
                Package().onSyncItem(item);
                continue;
            }
            items.Remove(item);
            Package().onRemoveItem(item.uuid);
        }
    }

    /// <summary>Pays the costs (item id, count) when all are held; false (nothing taken) otherwise.</summary>
    bool Pay(List<int[]> costs)
    {
        foreach (int[] cost in costs)
            if (Count(cost[0]) < cost[1])
                return false;
        foreach (int[] cost in costs)
            TakeItem(cost[0], cost[1]);
        return true;
    }

    static void AddCost(List<int[]> costs, int itemId, int count)
    {
        if (itemId > 0)
            costs.Add(new[] { itemId, count });
    }

    /// <summary>A fusion's cost: each required item's count formula at the target level - 1, less that at the
    /// current level - 1, at least one.</summary>
    static List<int[]> CombineCosts(int count, Func<int, int> itemIdAt, Func<int, string> countAt, int level, int dstLevel)
    {
        List<int[]> costs = new List<int[]>();
        for (int i = 0; i < count && itemIdAt(i) > 0; i++)
            AddCost(costs, itemIdAt(i), Math.Max(1, SimulationUtil.parseComplexValue(countAt(i), 0, dstLevel - 1) - SimulationUtil.parseComplexValue(countAt(i), 0, level - 1)));
        return costs;
    }

    static List<int[]> EnhanceCosts(int count, Func<int, string> itemIdAt, Func<int, string> countAt, int level)
    {
        List<int[]> costs = new List<int[]>();
        for (int i = 0; i < count && SimulationUtil.parseItemId(itemIdAt(i), level) > 0; i++)
            AddCost(costs, SimulationUtil.parseItemId(itemIdAt(i), level), SimulationUtil.parseComplexValue(countAt(i), 0, level));
        return costs;
    }

    /// <summary>A fusion's weight (the waste's level formula times its rate) spent level by level on the level
    /// weights, up to the highest level allowed.</summary>
    static int Raise(int level, int weight, string levelWeight, Func<int, bool> allowed)
    {
        while (weight > 0 && allowed(level + 1))
        {
            weight -= SimulationUtil.parseComplexValue(levelWeight, 0, level);
            if (weight < 0)
                break;
            level++;
        }
        return level;
    }

    static int Weight(int level, int rate)
    {
        Table_LevelFormula formula = Table_LevelFormula.getById(level - 1);
        return formula == null ? 0 : formula.getFormulaByIndex(5) * rate;
    }

    public void UseItem(int itemId, int count, long targetUuid)
    {
        Table_ItemLogic logic = Table_ItemLogic.getByItemId(itemId);
        if (logic == null || count < 1 || Count(itemId) < count)
            throw new runtime_exception("item " + itemId + " cannot be used");
        Dictionary<int, int> attr = AttrsOf(targetUuid, false);
        Dictionary<int, int> combat = AttrsOf(targetUuid, true);
        int value = logic.getParamValueByIndex(0) * count;
        List<int> changed = new List<int>();
        if (logic.ItemLogic == 10001)
        {
            // crystals grow MP: reaching its MaxPower raises a level not flagged ManualLevelUp (while the next level
            // has a row); a manual level waits at MaxPower - 1 for the level-up
            int type = CreatureTypeOf(targetUuid);
            Table_CreatureLevel level = Table_CreatureLevel.getByKey(type, attr[AttributeTypeDef.Level]);
            int mp = attr[AttributeTypeDef.MaxMp] + value;
            while (!level.ManualLevelUp && mp >= level.MaxPower && Table_CreatureLevel.getByKey(type, level.Level + 1) != null)
                level = Table_CreatureLevel.getByKey(type, level.Level + 1);
            attr[AttributeTypeDef.MaxMp] = combat[CombatAttrTypeDef.MaxMp] = Math.Min(mp, level.MaxPower - 1);
            changed.Add(AttributeTypeDef.MaxMp);
            if (level.Level != attr[AttributeTypeDef.Level])
                changed.Add(AttributeTypeDef.Level);
            attr[AttributeTypeDef.Level] = level.Level;
        }
        else if (logic.ItemLogic >= 10006 && logic.ItemLogic <= 10012)
        {
            int type = CombatAttrTypeDef.HAttack + logic.ItemLogic - 10006;
            combat[type] = (combat.ContainsKey(type) ? combat[type] : 0) + value;
        }
        TakeItem(itemId, count);
        SyncCreature(targetUuid, changed);
    }

    public void Exchange(int exchangeId, out List<int> itemIds, out List<int> itemCounts)
    {
        Table_Exchange exchange = Table_Exchange.getById(exchangeId);
        List<int[]> costs = new List<int[]>();
        for (int i = 0; exchange != null && i < exchange.GetCostItemIdCount() && exchange.getCostItemIdByIndex(i) > 0; i++)
            AddCost(costs, exchange.getCostItemIdByIndex(i), exchange.getCostItemCountByIndex(i));
        if (exchange == null || !Pay(costs))
            throw new runtime_exception("exchange " + exchangeId + " refused");
        itemIds = new List<int>();
        itemCounts = new List<int>();
        int level = attrs[AttributeTypeDef.Level];
        for (int i = 0; i < exchange.GetGainItemCount() && !string.IsNullOrEmpty(exchange.getGainItemByIndex(i)); i++)
        {
            string[] gain = exchange.getGainItemByIndex(i).Split('/');
            itemIds.Add(SimulationUtil.parseItemId(gain[0], level));
            itemCounts.Add(SimulationUtil.parseComplexValue(gain[1], 1, level));
            AddItem(itemIds[i], itemCounts[i]);
        }
    }

    /// <summary>Sells: the item goes, its ItemExt recycle item comes (the count formula at the item's level).</summary>
    void Recycle(int itemId, int level, int count)
    {
        Table_ItemExt ext = Table_ItemExt.getByItemId(itemId);
        if (ext == null || ext.RecycleItemId <= 0)
            throw new runtime_exception("item " + itemId + " cannot be sold");
        AddItem(ext.RecycleItemId, SimulationUtil.parseComplexValue(ext.RecycleItemCount, 0, level) * count);
    }

    public void RecycleItem(int itemId, int count)
    {
        if (count < 1 || Count(itemId) < count)
            throw new runtime_exception("not enough of item " + itemId);
        Recycle(itemId, 1, count);
        TakeItem(itemId, count);
    }

    // -------- skills and weapons --------

    static ItemData Find(List<ItemData> list, long uuid)
    {
        ItemData item = list.Find(i => i.uuid == uuid);
        if (item == null)
            throw new runtime_exception("item " + uuid + " not found");
        return item;
    }

    public void DressSkill(long owner, long skillUuid, bool dressed)
    {
        ItemData skill = Find(skills, skillUuid);
        skill.ownerUuid = owner;
        skill.dressed = dressed;
        Skills().onSyncSkillItem(skill);
    }

    public bool EnhanceSkill(long skillUuid)
    {
        ItemData skill = Find(skills, skillUuid);
        Table_SkillEnhance enhance = Table_SkillEnhance.getById(skill.skillData.skillid);
        if (enhance == null || skill.skillData.level + enhance.LevelUpStep > enhance.MaxLevel
            || !Pay(EnhanceCosts(enhance.GetCostItemIdCount(), enhance.getCostItemIdByIndex, enhance.getCostItemCountByIndex, skill.skillData.level)))
            return false;
        skill.skillData.level += enhance.LevelUpStep;
        Skills().onSyncSkillItem(skill);
        return true;
    }

    /// <summary>The level a skill reaches with a weight spent on it (up to its enhance row's MaxLevel).</summary>
    static int RaiseSkill(SkillData skill, int weight)
    {
        Table_SkillEnhance enhance = Table_SkillEnhance.getById(skill.skillid);
        return Raise(skill.level, weight, Table_SkillExt.getById(skill.skillid).CombineLevelWeight, l => enhance != null && l <= enhance.MaxLevel);
    }

    public bool CombineSkill(long dstUuid, long wasteUuid)
    {
        ItemData dst = Find(skills, dstUuid);
        ItemData waste = Find(skills, wasteUuid);
        Table_SkillExt ext = Table_SkillExt.getById(dst.skillData.skillid);
        int level = RaiseSkill(dst.skillData, Weight(waste.skillData.level, Table_SkillExt.getById(waste.skillData.skillid).CombineRate));
        if (dst == waste || waste.dressed || level == dst.skillData.level
            || !Pay(CombineCosts(ext.GetCombineRequireItemIdCount(), ext.getCombineRequireItemIdByIndex, ext.getCombineRequireItemCountByIndex, dst.skillData.level, level)))
            return false;
        dst.skillData.level = level;
        RemoveSkill(waste);
        Skills().onSyncSkillItem(dst);
        return true;
    }

    void RemoveSkill(ItemData skill)
    {
        skills.Remove(skill);
        Skills().onRemoveSkillItem(skill.uuid);
    }

    public void RecycleSkill(long skillUuid)
    {
        ItemData skill = Find(skills, skillUuid);
        Recycle(skill.itemId, skill.skillData.level, 1);
        RemoveSkill(skill);
    }

    /// <summary>A weapon worn takes its slot from the one worn there before.</summary>
    public void DressWeapon(long weaponUuid, bool dressed)
    {
        ItemData weapon = Find(weapons, weaponUuid);
        foreach (ItemData other in weapons)
        {
            if (dressed && other.dressed && other != weapon && PartType(other) == PartType(weapon))
            {
                other.dressed = false;
                Weapons().onSyncWeaponItem(other);
            }
        }
        weapon.dressed = dressed;
        Weapons().onSyncWeaponItem(weapon);
    }

    static int PartType(ItemData weapon)
    {
        return Table_Weapon.getById(weapon.weaponData.weaponid).PartType;
    }

    public bool EnhanceWeapon(long weaponUuid)
    {
        ItemData weapon = Find(weapons, weaponUuid);
        Table_WeaponEnhance enhance = Table_WeaponEnhance.getById(weapon.weaponData.weaponid);
        if (enhance == null || weapon.weaponData.level + enhance.LevelUpStep > enhance.MaxLevel
            || !Pay(EnhanceCosts(enhance.GetCostItemIdCount(), enhance.getCostItemIdByIndex, enhance.getCostItemCountByIndex, weapon.weaponData.level)))
            return false;
        weapon.weaponData.level += enhance.LevelUpStep;
        Weapons().onSyncWeaponItem(weapon);
        return true;
    }

    public bool CombineWeapon(long dstUuid, long wasteUuid)
    {
        ItemData dst = Find(weapons, dstUuid);
        ItemData waste = Find(weapons, wasteUuid);
        Table_Weapon table = Table_Weapon.getById(dst.weaponData.weaponid);
        Table_WeaponEnhance enhance = Table_WeaponEnhance.getById(dst.weaponData.weaponid);
        int level = Raise(dst.weaponData.level, Weight(waste.weaponData.level, Table_Weapon.getById(waste.weaponData.weaponid).CombineRate),
            table.CombineLevelWeight, l => l <= enhance.MaxLevel);
        if (dst == waste || waste.dressed || level == dst.weaponData.level
            || !Pay(CombineCosts(table.GetCombineRequireItemIdCount(), table.getCombineRequireItemIdByIndex, table.getCombineRequireItemCountByIndex, dst.weaponData.level, level)))
            return false;
        dst.weaponData.level = level;
        weapons.Remove(waste);
        Weapons().onRemoveWeaponItem(waste.uuid);
        Weapons().onSyncWeaponItem(dst);
        return true;
    }

    public void RecycleWeapon(long weaponUuid)
    {
        ItemData weapon = Find(weapons, weaponUuid);
        Recycle(weapon.itemId, weapon.weaponData.level, 1);
        weapons.Remove(weapon);
        Weapons().onRemoveWeaponItem(weapon.uuid);
    }

    // -------- pets and levels --------

    Dictionary<int, int> AttrsOf(long uuid, bool combat)
    {
        if (uuid == Uuid)
            return combat ? combatAttrs : attrs;
        Find(pets, uuid);
        return combat ? petCombatAttrs[uuid] : petAttrs[uuid];
    }

    int CreatureTypeOf(long uuid)
    {
        if (uuid == Uuid)
            return PlayerCreatureType;
        Table_Pet pet = Table_Pet.getById(Find(pets, uuid).petData.petId);
        return Table_Creature.getById(Table_GameObject.getById(pet.GameObjectId).CreatureId).Type;
    }

    /// <summary>Tells the client a creature's new attributes: a pet's item again (the hero's level attributes anew),
    /// and the sync naming the attributes that changed.</summary>
    void SyncCreature(long uuid, List<int> changed)
    {
        if (uuid == Uuid)
            LevelAttrs();
        else
            Pets().onSyncPetItem(PetAttrs(Find(pets, uuid)));
        Send(new MsgSyncAttrs { uuid = uuid, attrData = Attrs(AttrsOf(uuid, false)), combatAttrData = Attrs(AttrsOf(uuid, true)), attrTypes = changed });
    }

    public void Carry(long petUuid, bool carry)
    {
        ItemData pet = Find(pets, petUuid);
        pet.petData.carry = carry;
        Pets().onSyncPetItem(pet);
    }

    /// <summary>A dead pet comes back at full HP for one revive stone of its level band, or for diamonds.</summary>
    public void Relive(long petUuid, bool useDiamond)
    {
        Dictionary<int, int> attr = AttrsOf(petUuid, false);
        int level = attr[AttributeTypeDef.Level];
        int stone = 102000140 + (level - 1) / 10;
        int diamonds = (int)(Math.Pow(2, (level - 1) / 10) * 20 * (1 + (level - 1) % 10 / 10f));
        if (attr[AttributeTypeDef.CurHP] > 0)
            throw new runtime_exception("pet " + petUuid + " is alive");
        if (useDiamond)
        {
            if (state.role.diamond < diamonds)
                throw new runtime_exception("not enough diamonds");
            state.role.diamond -= diamonds;
            state.ClientRole().onMoneyChanged(state.role.diamond, state.role.ticket);
        }
        else if (!Pay(new List<int[]> { new[] { stone, 1 } }))
            throw new runtime_exception("no revive stone");
        attr[AttributeTypeDef.CurHP] = AttrsOf(petUuid, true)[CombatAttrTypeDef.MaxHP];
        SyncCreature(petUuid, new List<int> { AttributeTypeDef.CurHP });
    }

    void RemovePet(ItemData pet)
    {
        pets.Remove(pet);
        Pets().onRemovePetItem(pet.uuid);
        foreach (ItemData skill in skills.FindAll(s => s.ownerUuid == pet.uuid))
            RemoveSkill(skill);
    }

    public void RecyclePet(long petUuid)
    {
        ItemData pet = Find(pets, petUuid);
        Recycle(pet.itemId, petAttrs[petUuid][AttributeTypeDef.Level], 1);
        RemovePet(pet);
    }

    /// <summary>Fuses the waste pet into the pet: the pet's level rises by the waste's weight (while its creature
    /// type has the level), and the waste's skills' weights go round the pet's skills one level at a time, passing
    /// over the capped ones, until a level costs more than is left.</summary>
    public bool CombinePet(long dstUuid, long wasteUuid)
    {
        ItemData dst = Find(pets, dstUuid);
        ItemData waste = Find(pets, wasteUuid);
        Table_Pet table = Table_Pet.getById(dst.petData.petId);
        int type = CreatureTypeOf(dstUuid);
        int level = Raise(petAttrs[dstUuid][AttributeTypeDef.Level], Weight(petAttrs[wasteUuid][AttributeTypeDef.Level], Table_Pet.getById(waste.petData.petId).CombineRate),
            table.CombineLevelWeight, l => Table_CreatureLevel.getByKey(type, l) != null);
        int skillWeight = 0;
        foreach (ItemData skill in skills.FindAll(s => s.ownerUuid == wasteUuid))
            skillWeight += Weight(skill.skillData.level, Table_SkillExt.getById(skill.skillData.skillid).CombineRate);
        List<int[]> costs = CombineCosts(table.GetCombineRequireItemIdCount(), table.getCombineRequireItemIdByIndex, table.getCombineRequireItemCountByIndex, petAttrs[dstUuid][AttributeTypeDef.Level], level);
        costs.ForEach(c => c[1] += c[0] == (int)enMagicTowerItemEnum.ITEM_PET_EXP ? skillWeight : 0);
        if (dst == waste || dst.petData.carry || waste.petData.carry || !Pay(costs))
            return false;
        petAttrs[dstUuid][AttributeTypeDef.Level] = level;
        List<ItemData> dstSkills = skills.FindAll(s => s.ownerUuid == dstUuid);
        dstSkills.Sort((l, r) => l.itemId.CompareTo(r.itemId));
        for (bool raised = true; skillWeight > 0 && raised; )
        {
            raised = false;
            foreach (ItemData skill in dstSkills)
            {
                int cost = SimulationUtil.parseComplexValue(Table_SkillExt.getById(skill.skillData.skillid).CombineLevelWeight, 0, skill.skillData.level);
                if (RaiseSkill(skill.skillData, cost) == skill.skillData.level)
                    continue;
                skillWeight -= cost;
                if (skillWeight < 0)
                    break;
                skill.skillData.level++;
                raised = true;
            }
        }
        RemovePet(waste);
        dstSkills.ForEach(s => Skills().onSyncSkillItem(s));
        SyncCreature(dstUuid, new List<int> { AttributeTypeDef.Level });
        return true;
    }

    /// <summary>MsgLevelUp: a creature at its level's MaxPower - 1 whose level allows it goes up one level for the
    /// level's cost items.</summary>
    void LevelUp(long uuid)
    {
        Dictionary<int, int> attr = AttrsOf(uuid, false);
        int type = CreatureTypeOf(uuid);
        Table_CreatureLevel row = Table_CreatureLevel.getByKey(type, attr[AttributeTypeDef.Level]);
        List<int[]> costs = new List<int[]>();
        for (int i = 0; i < row.GetLevelUpCostItemIdCount(); i++)
            AddCost(costs, row.getLevelUpCostItemIdByIndex(i), row.getLevelUpCostItemCountByIndex(i));
        if (!row.ManualLevelUp || Table_CreatureLevel.getByKey(type, row.Level + 1) == null || AttrsOf(uuid, true)[CombatAttrTypeDef.MaxMp] != row.MaxPower - 1 || !Pay(costs))
        {
            LogSystem<LogicLog>.Warn("creature " + uuid + " cannot level up");
            return;
        }
        attr[AttributeTypeDef.Level]++;
        SyncCreature(uuid, new List<int> { AttributeTypeDef.Level });
    }

    void QueryCombatInfo(long uuid)
    {
        MsgQueryCombatInfoRet ret = new MsgQueryCombatInfoRet { uuid = uuid, attrData = Attrs(AttrsOf(uuid, false)), combatAttrData = Attrs(AttrsOf(uuid, true)) };
        foreach (ItemData skill in skills.FindAll(s => s.ownerUuid == uuid && s.dressed))
            ret.skillDatas[skill.uuid] = skill.skillData;
        Send(ret);
    }

    ClientRoleSkillPackageProxy Skills()
    {
        return new ClientRoleSkillPackageProxy("ClientRoleSkillPackage", Uuid) { Session = state.session };
    }

    ClientRoleWeaponPackageProxy Weapons()
    {
        return new ClientRoleWeaponPackageProxy("ClientRoleWeaponPackage", Uuid) { Session = state.session };
    }

    ClientRolePetPackageProxy Pets()
    {
        return new ClientRolePetPackageProxy("ClientRolePetPackage", Uuid) { Session = state.session };
    }
}

/// <summary>The item requests (its other part, in ServerHome.cs, makes it and serves the video fitment).</summary>
public partial class ServerRolePackage
{
    public override void useItem(int itemId, int count, long targetUuid, int param1, int param2)
    {
        MagicTowerServer.Of(state).UseItem(itemId, count, targetUuid);
    }

    public override void exchange(int exchangeId, out List<int> itemIds, out List<int> itemCounts)
    {
        MagicTowerServer.Of(state).Exchange(exchangeId, out itemIds, out itemCounts);
    }

    public override void recycleItem(int itemId, int count)
    {
        MagicTowerServer.Of(state).RecycleItem(itemId, count);
    }
}

public class ServerRoleWeaponPackage : RoleWeaponPackageServlet
{
    ServerSession state;

    public ServerRoleWeaponPackage(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    public override void equip(long uuid, long weaponUuid)
    {
        MagicTowerServer.Of(state).DressWeapon(weaponUuid, true);
    }

    public override void unequip(long uuid, long weaponUuid)
    {
        MagicTowerServer.Of(state).DressWeapon(weaponUuid, false);
    }

    public override bool enhanceWeapon(long weaponUuid)
    {
        return MagicTowerServer.Of(state).EnhanceWeapon(weaponUuid);
    }

    public override bool combineWeapon(long dstWeaponUuid, long weaponUuid)
    {
        return MagicTowerServer.Of(state).CombineWeapon(dstWeaponUuid, weaponUuid);
    }

    public override void recycle(long itemUuid)
    {
        MagicTowerServer.Of(state).RecycleWeapon(itemUuid);
    }
}

public class ServerRolePetPackage : RolePetPackageServlet
{
    ServerSession state;

    public ServerRolePetPackage(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    public override void carry(long uuid, long petUuid)
    {
        MagicTowerServer.Of(state).Carry(petUuid, true);
    }

    public override void uncarry(long uuid, long petUuid)
    {
        MagicTowerServer.Of(state).Carry(petUuid, false);
    }

    public override void relive(long uuid, long petUuid, bool useDiamond)
    {
        MagicTowerServer.Of(state).Relive(petUuid, useDiamond);
    }

    public override void recycle(long petUuid)
    {
        MagicTowerServer.Of(state).RecyclePet(petUuid);
    }

    public override bool combinePet(long dstPetUuid, long petUuid)
    {
        return MagicTowerServer.Of(state).CombinePet(dstPetUuid, petUuid);
    }
}

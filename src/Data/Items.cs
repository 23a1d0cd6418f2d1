using hcore;

/// <summary>An item the role holds: its row in Table_Item, its count, and the creature it belongs to.</summary>
public class Item
{
    public long ItemUuid;
    public long OwnerUuid;
    public int ItemId;
    public int Count;
    /// <summary>Worn or put to use by its owner (an equipped weapon or skill).</summary>
    public bool Dressed;

    public Table_Item Table
    {
        get { return Table_Item.getById(ItemId); }
    }

    public int ItemSubType
    {
        get { return Table == null ? 0 : Table.SubType; }
    }
}

/// <summary>A pet item's data: its Table_Pet row, whether it is carried into battle, and its attributes
/// (AttributeTypeDef keys, as a Packet reads them).</summary>
public class PetData
{
    [ProtoMember(1)] public int petId;
    [ProtoMember(2)] public bool carry;
    [ProtoMember(3)] public NetBuffer attrData;
}

public class ItemPet : Item
{
    public PetData petData;
    public string Name;

    public int petId
    {
        get { return petData.petId; }
    }

    int Attr(int type, int defaultValue)
    {
        Packet attrs = new Packet();
        attrs.Load(petData.attrData);
        return attrs.Get<int>(type, defaultValue);
    }

    public int level
    {
        get { return Attr(AttributeTypeDef.Level, 1); }
    }

    /// <summary>A pet with no HP left is dead until it is revived.</summary>
    public bool die
    {
        get { return Attr(AttributeTypeDef.CurHP, 0) <= 0; }
    }
}

/// <summary>A skill gem: its level lives in skillData, which the enhance window raises.</summary>
public class ItemSkill : Item
{
    public SkillData skillData;

    public int skillId
    {
        get { return skillData.skillid; }
    }

    public int level
    {
        get { return skillData.level; }
    }
}

public class ItemWeapon : Item
{
    public WeaponData weaponData;

    public int weaponId
    {
        get { return weaponData.weaponid; }
    }

    public int level
    {
        get { return weaponData.level; }
    }

    /// <summary>The slot the weapon goes in (Table_Weapon.PartType), as the weapon tab's toggles number them.</summary>
    public int PartType
    {
        get { return Table_Weapon.getById(weaponId).PartType; }
    }
}

/// <summary>The kinds of item the packages sort by (Table_Item.Category).</summary>
public enum enItemClassify
{
    EICLASSIFY_SKILL = 1,
    EICLASSIFY_WEAPON = 2,
    EICLASSIFY_PET = 3,
}

/// <summary>Item sub types (Table_Item.SubType), as ItemSubType numbers them.</summary>
public enum ItemSubTypeDef
{
    E_ITEM_SKILLBOOK = ItemSubType.IST_skill,
}

public enum ItemType
{
    SkillBook = ItemSubType.IST_skill,
    Equipment = ItemSubType.IST_weapon,
    Card = ItemSubType.IST_pet,
}

public class EquipItem : Item
{
}

public class GuildInfo
{
}

public class RequestSongData
{
}

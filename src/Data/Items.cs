/// <summary>An item the role holds: its row in Table_Item, its count, and the creature it belongs to.</summary>
public class Item
{
    public long ItemUuid;
    public long OwnerUuid;
    public int ItemId;
    public int Count;

    public Table_Item Table
    {
        get { return Table_Item.getById(ItemId); }
    }

    public int ItemSubType
    {
        get { return Table == null ? 0 : Table.SubType; }
    }
}

public class PetData
{
    public int petId;
}

public class ItemPet : Item
{
    public PetData petData;
    public bool die;
    public string Name;
    public int level;
}

public class ItemSkill : Item
{
    public int skillId;
    public int level;
}

public class ItemWeapon : Item
{
    public int weaponId;
    public int level;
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

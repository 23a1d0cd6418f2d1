public class Item
{
    public long ItemUuid;
}

public class ItemPet : Item
{
}

public class ItemSkill : Item
{
}

public class ItemWeapon : Item
{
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

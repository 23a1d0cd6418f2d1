public class Item
{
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

using System.Collections.Generic;

/// <summary>The role's weapons, with the members the tower's files call so far.</summary>
public class RoleWeaponPackage
{
    public static RoleWeaponPackage Instance = new RoleWeaponPackage();

    protected readonly List<Item> mItems = new List<Item>();

    public List<Item> getItemsByClass(int classify)
    {
        return mItems;
    }
}

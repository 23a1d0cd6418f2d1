using System.Collections.Generic;

/// <summary>The role's pets, with the members the tower's files call so far.</summary>
public class RolePetPackage
{
    public static RolePetPackage Instance = new RolePetPackage();

    protected readonly List<Item> mItems = new List<Item>();

    public List<Item> getItemsByClass(int classify)
    {
        return mItems;
    }
}

using System.Collections.Generic;

/// <summary>The role's skill books, with the members the tower's files call so far.</summary>
public class RoleSkillPackage
{
    public static RoleSkillPackage Instance = new RoleSkillPackage();

    protected readonly List<Item> mItems = new List<Item>();

    public List<Item> getItemsByClass(int classify)
    {
        return mItems;
    }
}

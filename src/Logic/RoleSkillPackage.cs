/*
 * Holds the skill items of the role and its pets, kept current by the nested servlet, which swaps
 * in a fresh Instance when constructed and then routes server syncs and removals into it. Player
 * actions leave through a proxy bound to the current role's Uuid; equip and unequip pass no
 * callback, so their callers get no reply.
 */
using System.Collections.Generic;
using hcore;

/// <summary>
/// The skill gems of the role and its pets (OwnerUuid), as ClientRoleSkillPackage pushes them; the player's skill
/// requests go to RoleSkillPackage.
/// </summary>
public class RoleSkillPackage : ItemPackage<ItemSkill>
{
    public static RoleSkillPackage Instance = new RoleSkillPackage();

    /// <summary>
    /// Counts items of ownerUuid that are Dressed; a pet with three skills, two dressed, gives 2,
    /// and an unknown owner gives 0.
    /// </summary>
    public int GetEquipSkillCount(long ownerUuid)
    {
        int count = 0;
        foreach (ItemSkill item in mItems.Values)
        {
            if (item.OwnerUuid == ownerUuid && item.Dressed)
            {
                count++;
            }
        }
        return count;
    }

    protected override void Fill(ItemSkill item, ItemData data)
    {
        item.skillData = data.skillData;
    }

    protected override ModuleEvent Gain(ItemSkill item)
    {
        return new E_GainSkill(item);
    }

    RoleSkillPackageProxy Proxy()
    {
        // Resolved on every request, so it uses Role.Instance.Uuid as it stands at call time.
        return (RoleSkillPackageProxy)hcore.System.Instance.CreateProxy("RoleSkillPackage", Role.Instance.Uuid);
    }

    public void equip(long uuid, long skillUuid)
    {
        Proxy().equip(uuid, skillUuid, null);
    }

    public void unequip(long uuid, long skillUuid)
    {
        Proxy().unequip(uuid, skillUuid, null);
    }

    public void enhanceSkill(long skillUuid, Callback<bool> callback)
    {
        Proxy().enhanceSkill(skillUuid, callback);
    }

    public void combineSkill(long dstSkillUuid, long skillUuid, Callback<bool> callback)
    {
        Proxy().combineSkill(dstSkillUuid, skillUuid, callback);
    }

    public void recycle(long itemUuid, Callback callback)
    {
        Proxy().recycle(itemUuid, callback);
    }

    public class ClientRoleSkillPackage : ClientRoleSkillPackageServlet
    {
        public ClientRoleSkillPackage(bool reg, long id) : base(reg, id)
        {
            // Replaces the static Instance, so code still holding the earlier package stops seeing
            // syncs.
            Instance = new RoleSkillPackage();
        }

        public override void onSyncSkillItem(ItemData data)
        {
            Instance.SyncOne(data);
        }

        public override void onRemoveSkillItem(long itemUuid)
        {
            Instance.Remove(itemUuid);
        }

        public override void onSyncSkillItems(List<ItemData> data)
        {
            Instance.SyncAll(data);
        }
    }
}

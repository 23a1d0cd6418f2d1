/*
 * Holds the role's weapons keyed by uuid, kept current by the nested servlet's pushes. Weapon
 * actions (equip, unequip, enhance, combine, recycle) go to the server through a proxy made for
 * the current role on each call. Fill copies the pushed weapon data onto the item, and Gain builds
 * an E_GainWeapon for the base package.
 */
using System.Collections.Generic;
using hcore;

/// <summary>The role's weapons, as ClientRoleWeaponPackage pushes them; the weapon requests go to RoleWeaponPackage.</summary>
public class RoleWeaponPackage : ItemPackage<ItemWeapon>
{
    public static RoleWeaponPackage Instance = new RoleWeaponPackage();

    protected override void Fill(ItemWeapon item, ItemData data)
    {
        item.weaponData = data.weaponData;
    }

    protected override ModuleEvent Gain(ItemWeapon item)
    {
        return new E_GainWeapon(item);
    }

    RoleWeaponPackageProxy Proxy()
    {
        // A new proxy is made on every call from Role.Instance.Uuid, so Role.Instance must be set
        // before any weapon request is made.
        return (RoleWeaponPackageProxy)hcore.System.Instance.CreateProxy("RoleWeaponPackage", Role.Instance.Uuid);
    }

    public void equip(long uuid, long weaponUuid, Callback callback, Callback<runtime_exception> exception_callback)
    {
        Proxy().equip(uuid, weaponUuid, callback, exception_callback);
    }

    public void unequip(long uuid, long weaponUuid, Callback callback, Callback<runtime_exception> exception_callback)
    {
        Proxy().unequip(uuid, weaponUuid, callback, exception_callback);
    }

    public void enhanceWeapon(long weaponUuid, Callback<bool> callback)
    {
        Proxy().enhanceWeapon(weaponUuid, callback);
    }

    public void combineWeapon(long dstWeaponUuid, long weaponUuid, Callback<bool> callback)
    {
        Proxy().combineWeapon(dstWeaponUuid, weaponUuid, callback);
    }

    public void recycle(long itemUuid, Callback callback, Callback<runtime_exception> exception_callback)
    {
        Proxy().recycle(itemUuid, callback, exception_callback);
    }

    public class ClientRoleWeaponPackage : ClientRoleWeaponPackageServlet
    {
        public ClientRoleWeaponPackage(bool reg, long id) : base(reg, id)
        {
            // Replaces Instance with an empty package when the servlet is made. Weapons held
            // before then are dropped, and later pushes fill the new one.
            Instance = new RoleWeaponPackage();
        }

        public override void onSyncWeaponItem(ItemData data)
        {
            Instance.SyncOne(data);
        }

        public override void onRemoveWeaponItem(long itemUuid)
        {
            Instance.Remove(itemUuid);
        }

        public override void onSyncWeaponItems(List<ItemData> data)
        {
            // The full list is handed to the base package's SyncAll, while single changes go
            // through SyncOne and Remove.
            Instance.SyncAll(data);
        }
    }
}

/*
 * Keeps the role's pets in an ItemPackage keyed by uuid. The nested servlet fills it from server
 * pushes, and pet actions go to the server through a RolePetPackage proxy made for the current
 * role on each call. The servlet's constructor replaces Instance with an empty package, so pets
 * held before then are dropped and later pushes fill the new one. Init also answers level queries
 * from this package.
 */
using System.Collections.Generic;
using System.Linq;
using hcore;

/// <summary>The role's pets, as ClientRolePetPackage pushes them; the pet requests go to RolePetPackage.</summary>
public class RolePetPackage : ItemPackage<ItemPet>
{
    public static RolePetPackage Instance = new RolePetPackage();

    /// <summary>A window asking a creature's level (E_GetLevel) gets the pet's, or the tower role's.</summary>
    [InitOnLoad]
    static void Init()
    {
        // A pet is checked first; the tower role is used only when no pet has that uuid. If
        // neither matches, e.level keeps whatever value the sender set.
        EventManager.RegisterEventHandler<E_GetLevel>(e =>
        {
            ItemPet pet = Instance.getByUuid(e.uuid);
            if (pet != null)
            {
                e.level = pet.level;
            }
            else if (RoleMagicTower.Instance != null && RoleMagicTower.Instance.Uuid == e.uuid)
            {
                e.level = RoleMagicTower.Instance.Level;
            }
        });
    }

    public ItemPet getByUuid(long uuid)
    {
        ItemPet pet;
        return mItems.TryGetValue(uuid, out pet) ? pet : null;
    }

    public int GetCarryPetCount(long ownerUuid)
    {
        // Counts only this owner's pets, giving 0 when it has none. The carry flag is read from
        // the pushed petData.
        return mItems.Values.Count(pet => pet.OwnerUuid == ownerUuid && pet.petData.carry);
    }

    public int GetLivePetCount(long ownerUuid)
    {
        return mItems.Values.Count(pet => pet.OwnerUuid == ownerUuid && !pet.die);
    }

    protected override void Fill(ItemPet item, ItemData data)
    {
        item.petData = data.petData;
        // A pet without a table row gets an empty name, not null.
        item.Name = item.Table == null ? "" : item.Table.Name;
    }

    protected override ModuleEvent Gain(ItemPet item)
    {
        return new E_GainPet(item);
    }

    RolePetPackageProxy Proxy()
    {
        return (RolePetPackageProxy)hcore.System.Instance.CreateProxy("RolePetPackage", Role.Instance.Uuid);
    }

    public void carry(long uuid, long petUuid)
    {
        // carry, uncarry and relive pass null as the callback, so their callers get no reply.
        Proxy().carry(uuid, petUuid, null);
    }

    public void uncarry(long uuid, long petUuid)
    {
        Proxy().uncarry(uuid, petUuid, null);
    }

    public void relive(long uuid, long petUuid, bool useDiamond)
    {
        Proxy().relive(uuid, petUuid, useDiamond, null);
    }

    public void recycle(long petUuid, Callback callback)
    {
        Proxy().recycle(petUuid, callback);
    }

    public void combinePet(long dstPetUuid, long petUuid, Callback<bool> callback, Callback<runtime_exception> exception_callback)
    {
        Proxy().combinePet(dstPetUuid, petUuid, callback, exception_callback);
    }

    public class ClientRolePetPackage : ClientRolePetPackageServlet
    {
        public ClientRolePetPackage(bool reg, long id) : base(reg, id)
        {
            // Any pets held by the previous Instance are dropped here.
            Instance = new RolePetPackage();
        }

        public override void onSyncPetItem(ItemData data)
        {
            Instance.SyncOne(data);
        }

        public override void onRemovePetItem(long itemUuid)
        {
            Instance.Remove(itemUuid);
        }

        public override void onSyncPetItems(List<ItemData> data)
        {
            Instance.SyncAll(data);
        }
    }
}

/*
 * Keeps one package of items keyed by uuid and updates it from the server's syncs. Sync creates or
 * updates an entry, copies the shared fields and lets the subclass's Fill copy the rest. SyncAll
 * and SyncOne wrap Sync and then raise one change event; only SyncOne lets Sync raise the
 * subclass's Gain event. Remove drops an entry and raises a removal event before the change event.
 */
using System.Collections.Generic;

/// <summary>
/// One of the role's packages, by item uuid, as its server push syncs it: a synced item that is new, or more of
/// one, is a gain; every sync or removal is an E_PackageChanged.
/// </summary>
public abstract class ItemPackage<T> where T : Item, new()
{
    protected readonly Dictionary<long, T> mItems = new Dictionary<long, T>();

    public IEnumerable<Item> getAllItems()
    {
        return mItems.Values;
    }

    public Item getItem(long uuid)
    {
        T item;
        return mItems.TryGetValue(uuid, out item) ? item : null;
    }

    public List<Item> getItemsByClass(int classify)
    {
        return new List<Item>(getAllItems());
    }

    protected abstract void Fill(T item, ItemData data);

    protected abstract ModuleEvent Gain(T item);

    protected void Sync(ItemData data, bool notice)
    {
        T item;
        // had is the count before this sync, 0 for a new uuid: with 3 stored and 5 synced a gain
        // is raised, but not with 5 and 5, or 5 and 2.
        int had = mItems.TryGetValue(data.uuid, out item) ? item.Count : 0;
        if (item == null)
        {
            item = new T { ItemUuid = data.uuid };
            mItems[data.uuid] = item;
        }
        item.ItemId = data.itemId;
        item.Count = data.count;
        item.OwnerUuid = data.ownerUuid;
        item.Dressed = data.dressed;
        // Fill runs after the shared fields are set, so the subclass can read them.
        Fill(item, data);
        if (notice && data.count > had)
        {
            EventManager.DispatchEvent(Gain(item));
        }
    }

    protected void SyncAll(List<ItemData> data)
    {
        foreach (ItemData item in data)
        {
            // notice is false here, so a full sync raises no gain events and only one change
            // event, after every item is stored.
            Sync(item, false);
        }
        Changed();
    }

    protected void SyncOne(ItemData data)
    {
        Sync(data, true);
        Changed();
    }

    protected void Remove(long uuid)
    {
        T item;
        if (mItems.TryGetValue(uuid, out item))
        {
            mItems.Remove(uuid);
            EventManager.DispatchEvent(new E_ItemRemoved(item));
        }
        // The change event goes out even when the uuid was not held.
        Changed();
    }

    static void Changed()
    {
        EventManager.DispatchEvent(new E_PackageChanged());
    }
}

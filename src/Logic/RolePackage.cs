using System.Collections.Generic;

/// <summary>
/// The role's items, as the server's ClientRolePackage pushes them: a synced item that is new, or more of one,
/// is a gain (E_GainItem). Changes go to the server's RolePackage interface.
/// </summary>
public class RolePackage
{
    public static RolePackage Instance = new RolePackage();

    readonly Dictionary<long, Item> mItems = new Dictionary<long, Item>();

    public IEnumerable<Item> getAllItems()
    {
        return mItems.Values;
    }

    public int getItemCount(int itemId)
    {
        int count = 0;
        foreach (Item item in mItems.Values)
        {
            if (item.ItemId == itemId)
            {
                count += item.Count;
            }
        }
        return count;
    }

    /// <summary>Puts the media (a video of ownerUuid's, at path) on the video fitment item.</summary>
    public void setFitmentVideo(long itemUuid, long ownerUuid, long mediaUuid, string path)
    {
        ((RolePackageProxy)hcore.System.Instance.CreateProxy("RolePackage", Role.Instance.Uuid)).setFitmentVideo(itemUuid, ownerUuid, mediaUuid, path);
    }

    public bool hasEnoughItem(int itemId, int count)
    {
        return getItemCount(itemId) >= count;
    }

    void Sync(ItemData data, bool notice)
    {
        Item item;
        int had = mItems.TryGetValue(data.uuid, out item) ? item.Count : 0;
        if (item == null)
        {
            item = new Item { ItemUuid = data.uuid, ItemId = data.itemId, OwnerUuid = Role.Instance.Uuid };
            mItems[data.uuid] = item;
        }
        item.Count = data.count;
        if (notice && data.count > had)
        {
            EventManager.DispatchEvent(new E_GainItem(item));
        }
    }

    /// <summary>The client side of the package push, made with the role.</summary>
    public class ClientRolePackage : ClientRolePackageServlet
    {
        public ClientRolePackage(bool reg, long id) : base(reg, id)
        {
            Instance = new RolePackage();
        }

        public override void onSyncItem(ItemData data)
        {
            Instance.Sync(data, true);
        }

        public override void onRemoveItem(long itemUuid)
        {
            Instance.mItems.Remove(itemUuid);
        }

        public override void onSyncItems(List<ItemData> data)
        {
            foreach (ItemData item in data)
            {
                Instance.Sync(item, false);
            }
        }

        public override void onRecvReward(int rewardId, int noticeId)
        {
        }

        public override void onRecvItem(List<int> itemId, List<int> count, int noticeId, string noticeParams)
        {
            Utils.CenterNotice("获得" + ItemUtils.GetItemsDesc(itemId, count));
        }
    }
}

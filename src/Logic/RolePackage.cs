using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// The role's items, as the server's ClientRolePackage pushes them; the player's item requests go to RolePackage.
/// </summary>
public class RolePackage : ItemPackage<Item>
{
    public static RolePackage Instance = new RolePackage();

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
        Proxy().setFitmentVideo(itemUuid, ownerUuid, mediaUuid, path);
    }

    public bool hasEnoughItem(int itemId, int count)
    {
        return getItemCount(itemId) >= count;
    }

    protected override void Fill(Item item, ItemData data)
    {
    }

    protected override ModuleEvent Gain(Item item)
    {
        return new E_GainItem(item);
    }

    RolePackageProxy Proxy()
    {
        return (RolePackageProxy)hcore.System.Instance.CreateProxy("RolePackage", Role.Instance.Uuid);
    }

    public void useItem(int itemId, int count, long targetUuid, int param1, int param2, Callback onOk)
    {
        Proxy().useItem(itemId, count, targetUuid, param1, param2, onOk);
    }

    /// <summary>Opens an item (or pays an exchange) by its Table_Exchange row; the gains come back.</summary>
    public void exchange(int exchangeId, Action<List<int>, List<int>> onOk)
    {
        Proxy().exchange(exchangeId, onOk);
    }

    public void recycleItem(int itemId, int count, Callback onOk)
    {
        Proxy().recycleItem(itemId, count, onOk);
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
            Instance.SyncOne(data);
        }

        public override void onRemoveItem(long itemUuid)
        {
            Instance.Remove(itemUuid);
        }

        public override void onSyncItems(List<ItemData> data)
        {
            Instance.SyncAll(data);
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

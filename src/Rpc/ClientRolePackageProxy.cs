/*
 * Sends the five ClientRolePackage notifications. Every method builds a fresh AsyncCall, declares
 * its field count with SetCount, fills fields 1 to n in parameter order with Set, and queues the
 * call through OutGoing with its static Method descriptor. Method ids 1 to 5 here are the case
 * numbers that ClientRolePackageServlet switches on.
 */
using System.Collections.Generic;
using hcore;

public class ClientRolePackageProxy : ObjectProxy
{
    public static string interface_name()
    {
        return "ClientRolePackage";
    }

    public ClientRolePackageProxy(string inf, long id)
        : base(inf, id)
    {
    }

    public void onSyncItem(ItemData data)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onSyncItem_method.MethodId(), onSyncItem_method.OneWay(), null);
        // The count passed to SetCount equals the number of Set calls that follow. For example,
        // onRecvItem declares 4 and sets fields 1 to 4.
        call.SetCount(1);
        call.Set(1, data);
        OutGoing(onSyncItem_method, call);
    }
    public static Method onSyncItem_method = new Method("onSyncItem", 1, true, 10000);

    public void onRemoveItem(long itemUuid)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onRemoveItem_method.MethodId(), onRemoveItem_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, itemUuid);
        OutGoing(onRemoveItem_method, call);
    }
    public static Method onRemoveItem_method = new Method("onRemoveItem", 2, true, 10000);

    public void onSyncItems(List<ItemData> data)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onSyncItems_method.MethodId(), onSyncItems_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, data);
        OutGoing(onSyncItems_method, call);
    }
    public static Method onSyncItems_method = new Method("onSyncItems", 3, true, 10000);

    public void onRecvReward(int rewardId, int noticeId)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onRecvReward_method.MethodId(), onRecvReward_method.OneWay(), null);
        call.SetCount(2);
        call.Set(1, rewardId);
        call.Set(2, noticeId);
        OutGoing(onRecvReward_method, call);
    }
    public static Method onRecvReward_method = new Method("onRecvReward", 4, true, 10000);

    /// <summary>
    /// The four fields go out in order: itemId list, count list, noticeId, noticeParams. The
    /// servlet's case 5 loads them by these same indices.
    /// </summary>
    public void onRecvItem(List<int> itemId, List<int> count, int noticeId, string noticeParams)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onRecvItem_method.MethodId(), onRecvItem_method.OneWay(), null);
        call.SetCount(4);
        call.Set(1, itemId);
        call.Set(2, count);
        call.Set(3, noticeId);
        call.Set(4, noticeParams);
        OutGoing(onRecvItem_method, call);
    }
    public static Method onRecvItem_method = new Method("onRecvItem", 5, true, 10000);

}

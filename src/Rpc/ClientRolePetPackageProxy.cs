/*
 * Sends pet-package item updates for the ClientRolePetPackage interface. Each of the three calls
 * carries one field: id 1 sends a single ItemData, id 2 the long uuid of a removed item, and id 3
 * a list of ItemData. Every method creates an AsyncCall, sets field 1 and queues it with OutGoing.
 */
using System.Collections.Generic;
using hcore;

public class ClientRolePetPackageProxy : ObjectProxy
{
    public static string interface_name()
    {
        return "ClientRolePetPackage";
    }

    public ClientRolePetPackageProxy(string inf, long id)
        : base(inf, id)
    {
    }

    public void onSyncPetItem(ItemData data)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onSyncPetItem_method.MethodId(), onSyncPetItem_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, data);
        OutGoing(onSyncPetItem_method, call);
    }
    public static Method onSyncPetItem_method = new Method("onSyncPetItem", 1, true, 10000);

    public void onRemovePetItem(long itemUuid)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onRemovePetItem_method.MethodId(), onRemovePetItem_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, itemUuid);
        OutGoing(onRemovePetItem_method, call);
    }
    /// <summary>
    /// Method id 2 must stay aligned with case 2 in ClientRolePetPackageServlet, which loads field
    /// 1 as long.
    /// </summary>
    public static Method onRemovePetItem_method = new Method("onRemovePetItem", 2, true, 10000);

    public void onSyncPetItems(List<ItemData> data)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onSyncPetItems_method.MethodId(), onSyncPetItems_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, data);
        OutGoing(onSyncPetItems_method, call);
    }
    public static Method onSyncPetItems_method = new Method("onSyncPetItems", 3, true, 10000);

}

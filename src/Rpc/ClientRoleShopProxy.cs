/*
 * Sends onCheckIOSOrder over ClientRoleShop as a single AsyncCall under method id 1, with result
 * as field 1 and receipData as field 2.
 */
using hcore;

public class ClientRoleShopProxy : ObjectProxy
{
    public static string interface_name()
    {
        return "ClientRoleShop";
    }

    public ClientRoleShopProxy(string inf, long id)
        : base(inf, id)
    {
    }

    public void onCheckIOSOrder(int result, string receipData)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onCheckIOSOrder_method.MethodId(), onCheckIOSOrder_method.OneWay(), null);
        call.SetCount(2);
        call.Set(1, result);
        call.Set(2, receipData);
        OutGoing(onCheckIOSOrder_method, call);
    }
    public static Method onCheckIOSOrder_method = new Method("onCheckIOSOrder", 1, true, 10000);

}

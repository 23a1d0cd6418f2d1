/*
 * Sends onRecvFlower calls for the ClientRoleOther interface. hour and count go out as fields 1
 * and 2 under method id 1, which are the indices ClientRoleOtherServlet decodes.
 */
using hcore;

public class ClientRoleOtherProxy : ObjectProxy
{
    public static string interface_name()
    {
        return "ClientRoleOther";
    }

    public ClientRoleOtherProxy(string inf, long id)
        : base(inf, id)
    {
    }

    public void onRecvFlower(int hour, int count)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onRecvFlower_method.MethodId(), onRecvFlower_method.OneWay(), null);
        call.SetCount(2);
        call.Set(1, hour);
        call.Set(2, count);
        OutGoing(onRecvFlower_method, call);
    }
    public static Method onRecvFlower_method = new Method("onRecvFlower", 1, true, 10000);

}

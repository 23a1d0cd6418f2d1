/*
 * Forwards raw message buffers over the ClientRoleScene interface. sendSimulationMessage and
 * sendIngameMessage both send one NetBuffer as field 1. They differ only in their method id, 1 or
 * 2, which ClientRoleSceneServlet uses to tell them apart.
 */
using hcore;

public class ClientRoleSceneProxy : ObjectProxy
{
    public static string interface_name()
    {
        return "ClientRoleScene";
    }

    public ClientRoleSceneProxy(string inf, long id)
        : base(inf, id)
    {
    }

    public void sendSimulationMessage(NetBuffer msgBuffer)
    {
        AsyncCall call = new AsyncCall();
        call.Init(sendSimulationMessage_method.MethodId(), sendSimulationMessage_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, msgBuffer);
        OutGoing(sendSimulationMessage_method, call);
    }
    public static Method sendSimulationMessage_method = new Method("sendSimulationMessage", 1, true, 10000);

    public void sendIngameMessage(NetBuffer msgBuffer)
    {
        AsyncCall call = new AsyncCall();
        call.Init(sendIngameMessage_method.MethodId(), sendIngameMessage_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, msgBuffer);
        OutGoing(sendIngameMessage_method, call);
    }
    /// <summary>
    /// Id 2 selects sendIngameMessage on the receiving side; the payload layout is the same as for
    /// id 1.
    /// </summary>
    public static Method sendIngameMessage_method = new Method("sendIngameMessage", 2, true, 10000);

}

/*
 * Client-side sender for the ClientRoleMission interface. Each public method packs its arguments
 * into an AsyncCall and queues it through OutGoing under its static Method descriptor. The
 * descriptor's method id and the 1-based field indices passed to Set must match the case numbers
 * that ClientRoleMissionServlet.Process decodes.
 */
using System.Collections.Generic;
using hcore;

public class ClientRoleMissionProxy : ObjectProxy
{
    public static string interface_name()
    {
        return "ClientRoleMission";
    }

    public ClientRoleMissionProxy(string inf, long id)
        : base(inf, id)
    {
    }

    public void onMissionRateUpdate(List<ClientMissionData> conditions)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onMissionRateUpdate_method.MethodId(), onMissionRateUpdate_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, conditions);
        OutGoing(onMissionRateUpdate_method, call);
    }
    /// <summary>
    /// Method id 1 pairs with case 1 in ClientRoleMissionServlet.Process, so it must change on both
    /// sides together.
    /// </summary>
    public static Method onMissionRateUpdate_method = new Method("onMissionRateUpdate", 1, true, 10000);

    public void onMissionComplete(int missionId)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onMissionComplete_method.MethodId(), onMissionComplete_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, missionId);
        OutGoing(onMissionComplete_method, call);
    }
    public static Method onMissionComplete_method = new Method("onMissionComplete", 2, true, 10000);

}

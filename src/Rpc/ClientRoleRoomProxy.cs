/*
 * Sends a room invitation over the ClientRoleRoom interface. onInviteJoinRoom writes the
 * requester's uuid and name, the room id and the room name as fields 1 to 4 under method id 1.
 * ClientRoleRoomServlet decodes these same indices.
 */
using hcore;

public class ClientRoleRoomProxy : ObjectProxy
{
    public static string interface_name()
    {
        return "ClientRoleRoom";
    }

    public ClientRoleRoomProxy(string inf, long id)
        : base(inf, id)
    {
    }

    public void onInviteJoinRoom(long requestUuid, string requestName, int roomId, string roomName)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onInviteJoinRoom_method.MethodId(), onInviteJoinRoom_method.OneWay(), null);
        call.SetCount(4);
        call.Set(1, requestUuid);
        call.Set(2, requestName);
        call.Set(3, roomId);
        call.Set(4, roomName);
        OutGoing(onInviteJoinRoom_method, call);
    }
    public static Method onInviteJoinRoom_method = new Method("onInviteJoinRoom", 1, true, 10000);

}

/*
 * Decodes ClientRoleRoom method 1 into four typed locals and calls the abstract onInviteJoinRoom.
 * Fields are matched by index, not by position, so they may arrive in any order. Indices other
 * than 1 to 4 are skipped with a warning, and other method ids are logged as errors.
 */
using hcore;
using System.Diagnostics;

public abstract class ClientRoleRoomServlet : Servlet
{
    public ClientRoleRoomServlet(bool reg, long id) : base(reg, id)
    {
    }

    public abstract void onInviteJoinRoom(long requestUuid, string requestName, int roomId, string roomName);

    public override string InterfaceName()
    {
        return "ClientRoleRoom";
    }

    public override void Process( NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch(method_id)
        {
        case 1:
            {
                object requestUuid = null;
                object requestName = null;
                object roomId = null;
                object roomName = null;
                // field_count is read from the stream, so fewer or more than four fields can arrive.
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    // Field 1 is the requester's uuid as a long and field 3 is the room id as an
                    // int; fields 2 and 4 are strings.
                    case 1:
                        Serializer.Load(inStream, dt, typeof(long), ref requestUuid);
                        break;
                    case 2:
                        Serializer.Load(inStream, dt, typeof(string), ref requestName);
                        break;
                    case 3:
                        Serializer.Load(inStream, dt, typeof(int), ref roomId);
                        break;
                    case 4:
                        Serializer.Load(inStream, dt, typeof(string), ref roomName);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleRoomServlet!");
                        break;
                    }
                }
                // A missing string field passes as null, but a missing requestUuid or roomId makes
                // its unboxing cast throw.
                onInviteJoinRoom((long)requestUuid, (string)requestName, (int)roomId, (string)roomName);
            }
        break;
        default:
            // No fields are read for an unknown method id, so the call is dropped after the error
            // is logged.
            LogSystem<LogicLog>.Error("method "+method_id+" not found in ClientRoleRoomServlet!");
            break;
        }
    }
}

/*
 * Receiving side of ClientRoleScene. For method id 1 or 2, Process reads one NetBuffer field and
 * hands it to sendSimulationMessage or sendIngameMessage, which a subclass implements. Both cases
 * run the same decoding loop, so only the method id decides which handler gets the buffer.
 */
using hcore;
using System.Diagnostics;

/// <summary>
/// This class derives from SessionServlet, while the other servlets in these files derive from
/// Servlet.
/// </summary>
public abstract class ClientRoleSceneServlet : SessionServlet
{
    public ClientRoleSceneServlet(bool reg, long id) : base(reg, id)
    {
    }

    public abstract void sendSimulationMessage(NetBuffer msgBuffer);
    public abstract void sendIngameMessage(NetBuffer msgBuffer);

    public override string InterfaceName()
    {
        return "ClientRoleScene";
    }

    public override void Process( NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch(method_id)
        {
        case 1:
            {
                object msgBuffer = null;
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        // The value is loaded as a NetBuffer object, and only a cast separates it
                        // from the handler argument.
                        Serializer.Load(inStream, dt, typeof(NetBuffer), ref msgBuffer);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleSceneServlet!");
                        break;
                    }
                }
                // A message with no field 1 reaches the handler as a null buffer.
                sendSimulationMessage((NetBuffer)msgBuffer);
            }
        break;
        case 2:
            {
                object msgBuffer = null;
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(NetBuffer), ref msgBuffer);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleSceneServlet!");
                        break;
                    }
                }
                // Decoding here is the same as in case 1, so any change to one case's field layout
                // must be repeated in the other.
                sendIngameMessage((NetBuffer)msgBuffer);
            }
        break;
        default:
            // An unknown method id is logged as an error, and its fields are left unread.
            LogSystem<LogicLog>.Error("method "+method_id+" not found in ClientRoleSceneServlet!");
            break;
        }
    }
}

/*
 * Receiving side of ClientRoleMission. Process picks a case by method id, decodes that call's
 * fields from the stream and passes them to an abstract handler that a subclass implements. Each
 * field arrives as a code that carries a field index and a data type. Known indices are loaded
 * into local objects, and unknown ones are skipped with a warning. The handler runs only after
 * every field has been read.
 */
using System.Collections.Generic;
using hcore;
using System.Diagnostics;

public abstract class ClientRoleMissionServlet : Servlet
{
    public ClientRoleMissionServlet(bool reg, long id) : base(reg, id)
    {
    }

    public abstract void onMissionRateUpdate(List<ClientMissionData> conditions);
    public abstract void onMissionComplete(int missionId);

    public override string InterfaceName()
    {
        return "ClientRoleMission";
    }

    public override void Process( NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch(method_id)
        {
        case 1:
            {
                object conditions = null;
                // The count comes from the sender, so the loop reads exactly as many fields as
                // were written, whatever this side expects.
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(List<ClientMissionData>), ref conditions);
                        break;
                    default:
                        // Skipping by data type leaves the stream at the next field code; without
                        // it the remaining fields would be read from the wrong position.
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleMissionServlet!");
                        break;
                    }
                }
                // If field 1 never arrived, conditions is still null and the handler receives
                // null.
                onMissionRateUpdate((List<ClientMissionData>)conditions);
            }
        break;
        case 2:
            {
                object missionId = null;
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(int), ref missionId);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleMissionServlet!");
                        break;
                    }
                }
                // This unboxes to int. If field 1 was absent, missionId is null and the cast
                // throws instead of calling the handler.
                onMissionComplete((int)missionId);
            }
        break;
        default:
            // An unknown method id reads nothing from the stream and only logs an error.
            LogSystem<LogicLog>.Error("method "+method_id+" not found in ClientRoleMissionServlet!");
            break;
        }
    }
}

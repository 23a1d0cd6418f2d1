/*
 * Decodes ClientRoleOther calls. For method id 1 it reads the sender's field list, loads field 1
 * as hour and field 2 as count, and skips any other index. It then calls the abstract onRecvFlower
 * that a subclass implements.
 */
using hcore;
using System.Diagnostics;

public abstract class ClientRoleOtherServlet : Servlet
{
    public ClientRoleOtherServlet(bool reg, long id) : base(reg, id)
    {
    }

    public abstract void onRecvFlower(int hour, int count);

    public override string InterfaceName()
    {
        return "ClientRoleOther";
    }

    public override void Process( NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch(method_id)
        {
        case 1:
            {
                object hour = null;
                object count = null;
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    // Each code packs a field index and a data type. Fields may come in any order,
                    // since the switch matches on index.
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(int), ref hour);
                        break;
                    case 2:
                        Serializer.Load(inStream, dt, typeof(int), ref count);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleOtherServlet!");
                        break;
                    }
                }
                // Both parameters are ints. A missing field leaves a null object, and the unboxing
                // cast throws before onRecvFlower runs.
                onRecvFlower((int)hour, (int)count);
            }
        break;
        default:
            LogSystem<LogicLog>.Error("method "+method_id+" not found in ClientRoleOtherServlet!");
            break;
        }
    }
}

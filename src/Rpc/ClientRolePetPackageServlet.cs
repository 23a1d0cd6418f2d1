/*
 * Decodes ClientRolePetPackage calls for method ids 1 to 3. Each case reads the sender's field
 * count and loads field index 1 into a local object of the type its handler takes: ItemData, long
 * or List<ItemData>. Any other index is skipped with a warning, and then the abstract handler is
 * called. A subclass supplies the three handlers, and Process does all the stream reading.
 */
using System.Collections.Generic;
using hcore;
using System.Diagnostics;

public abstract class ClientRolePetPackageServlet : Servlet
{
    public ClientRolePetPackageServlet(bool reg, long id) : base(reg, id)
    {
    }

    public abstract void onSyncPetItem(ItemData data);
    public abstract void onRemovePetItem(long itemUuid);
    public abstract void onSyncPetItems(List<ItemData> data);

    public override string InterfaceName()
    {
        return "ClientRolePetPackage";
    }

    public override void Process( NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch(method_id)
        {
        case 1:
            {
                object data = null;
                // A count of zero is accepted: the loop body never runs, and the handler is still
                // called with the null local.
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(ItemData), ref data);
                        break;
                    default:
                        // SkipBuffer must consume the unknown value before the next code is read,
                        // or later fields would be parsed from the wrong position.
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePetPackageServlet!");
                        break;
                    }
                }
                // An ItemData field that never arrived is passed on as null.
                onSyncPetItem((ItemData)data);
            }
        break;
        case 2:
            {
                object itemUuid = null;
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(long), ref itemUuid);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePetPackageServlet!");
                        break;
                    }
                }
                // Unlike the reference-typed cases, a missing uuid makes this unboxing cast to
                // long throw.
                onRemovePetItem((long)itemUuid);
            }
        break;
        case 3:
            {
                object data = null;
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(List<ItemData>), ref data);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePetPackageServlet!");
                        break;
                    }
                }
                // This is the list form of case 1. A missing list reaches onSyncPetItems as null.
                onSyncPetItems((List<ItemData>)data);
            }
        break;
        default:
            // Any other method id is logged as an error, and none of its fields are read.
            LogSystem<LogicLog>.Error("method "+method_id+" not found in ClientRolePetPackageServlet!");
            break;
        }
    }
}

/*
 * Receiving side of ClientRolePackage, with five calls. Process switches on method id 1 to 5. Each
 * case reads a field count supplied by the sender, then for each field splits the code into a
 * field index and a data type, loads matching indices into local objects typed for that parameter,
 * and skips the rest. When the field loop ends, the locals are cast to the parameter types and
 * passed to the abstract handler. A subclass therefore sees decoded arguments and never touches
 * the stream.
 */
using System.Collections.Generic;
using hcore;
using System.Diagnostics;

public abstract class ClientRolePackageServlet : Servlet
{
    public ClientRolePackageServlet(bool reg, long id) : base(reg, id)
    {
    }

    public abstract void onSyncItem(ItemData data);
    public abstract void onRemoveItem(long itemUuid);
    public abstract void onSyncItems(List<ItemData> data);
    public abstract void onRecvReward(int rewardId, int noticeId);
    public abstract void onRecvItem(List<int> itemId, List<int> count, int noticeId, string noticeParams);

    public override string InterfaceName()
    {
        return "ClientRolePackage";
    }

    public override void Process( NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch(method_id)
        {
        case 1:
            {
                object data = null;
                // Method id 1 expects one field: index 1, an ItemData.
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    // The code is read once and both parts are taken from it. The index chooses
                    // the destination local, and the data type is passed to Load or SkipBuffer so
                    // that the value is read or skipped.
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(ItemData), ref data);
                        break;
                    default:
                        // An unknown index is skipped so the loop stays aligned on the next field
                        // code, and the warning names the method and the index.
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePackageServlet!");
                        break;
                    }
                }
                // A missing field 1 reaches onSyncItem as null, because casting a null object to a
                // class type succeeds.
                onSyncItem((ItemData)data);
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
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePackageServlet!");
                        break;
                    }
                }
                // long is a value type. If field 1 is absent, the unboxing cast throws and
                // onRemoveItem is not called.
                onRemoveItem((long)itemUuid);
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
                        // Same layout as case 1, but the field is loaded as List<ItemData>.
                        Serializer.Load(inStream, dt, typeof(List<ItemData>), ref data);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePackageServlet!");
                        break;
                    }
                }
                onSyncItems((List<ItemData>)data);
            }
        break;
        case 4:
            {
                object rewardId = null;
                object noticeId = null;
                // field_count is the number of fields the sender wrote, not the number expected; extra
                // or missing fields are handled per field.
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        // rewardId and noticeId load as ints from fields 1 and 2. Any index above
                        // 2 falls to the default branch.
                        Serializer.Load(inStream, dt, typeof(int), ref rewardId);
                        break;
                    case 2:
                        Serializer.Load(inStream, dt, typeof(int), ref noticeId);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePackageServlet!");
                        break;
                    }
                }
                // Both casts unbox ints, so both fields must have arrived for onRecvReward to run.
                onRecvReward((int)rewardId, (int)noticeId);
            }
        break;
        case 5:
            {
                object itemId = null;
                object count = null;
                object noticeId = null;
                object noticeParams = null;
                uint field_count = inStream.ReadCount();
                for (uint i = 0; i < field_count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        // Fields 1 and 2 load as List<int>, field 3 as int and field 4 as string,
                        // matching the order in which ClientRolePackageProxy.onRecvItem sets them.
                        Serializer.Load(inStream, dt, typeof(List<int>), ref itemId);
                        break;
                    case 2:
                        Serializer.Load(inStream, dt, typeof(List<int>), ref count);
                        break;
                    case 3:
                        Serializer.Load(inStream, dt, typeof(int), ref noticeId);
                        break;
                    case 4:
                        Serializer.Load(inStream, dt, typeof(string), ref noticeParams);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRolePackageServlet!");
                        break;
                    }
                }
                // A missing list or string arrives as null, while a missing noticeId makes its int
                // cast throw.
                onRecvItem((List<int>)itemId, (List<int>)count, (int)noticeId, (string)noticeParams);
            }
        break;
        default:
            // An unknown method id leaves its fields unread and is logged as an error rather than
            // a warning.
            LogSystem<LogicLog>.Error("method "+method_id+" not found in ClientRolePackageServlet!");
            break;
        }
    }
}

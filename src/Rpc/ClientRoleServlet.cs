/*
 * Decodes server pushes for the ClientRole interface and hands each one to an abstract handler,
 * while ClientRoleProxy encodes the same calls on the sending side. Process switches on the method
 * id. For a known id it reads an argument count, then for every argument a header that yields a
 * field index and a data type. It loads known fields into object slots, skips unknown ones with a
 * warning, and then unboxes the slots into the handler call. The proxy numbers its Method objects
 * with the same ids and sets arguments at the same field indices, so the two sides must change
 * together.
 */
using System.Collections.Generic;
using hcore;

/// <summary>
/// Client side of ClientRoleInterface: the pushes for money, level, variables, notices and
/// shutdown. Other ids are only logged.
/// </summary>
public abstract class ClientRoleServlet : Servlet
{
    public ClientRoleServlet(bool reg, long id) : base(reg, id)
    {
    }

    public abstract void syncVariableData(List<VariableData> variableData);
    public abstract void onMoneyChanged(int diamondCount, int ticketCount);
    public abstract void onLevelChanged(byte level);
    public abstract void notice(int noticeType, string content);
    public abstract void notifyShutdown(int restartTime);

    public override string InterfaceName()
    {
        return "ClientRole";
    }

    /// <summary>
    /// None of these methods writes a reply to outStream; each case only decodes and dispatches.
    /// </summary>
    public override void Process( NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch(method_id)
        {
        case 1:
            {
                // The slot is filled by Serializer.Load when its field index arrives, so the
                // fields may come in any order: the loop dispatches by index, not by position.
                object variableData = null;
                ushort count = inStream.ReadCount();
                for (ushort i = 0; i < count; ++i)
                {
                    // The argument header is read with ReadCount too; the field index picks the
                    // slot, and the data type lets SkipBuffer step past a field this code does not
                    // know, so that the next header is read from the right place.
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(List<VariableData>), ref variableData);
                        break;
                    default:
                        // An unknown field is skipped rather than rejected; a push for method 3
                        // with fields 1, 2 and 4 still delivers fields 1 and 2, and logs a warning
                        // for field 4.
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleServlet!");
                        break;
                    }
                }
                syncVariableData((List<VariableData>)variableData);
            }
        break;
        // Field 1 is the diamond count and field 2 the ticket count, both ints, passed to
        // onMoneyChanged in that order.
        case 3:
            {
                object diamondCount = null;
                object ticketCount = null;
                ushort count = inStream.ReadCount();
                for (ushort i = 0; i < count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(int), ref diamondCount);
                        break;
                    case 2:
                        Serializer.Load(inStream, dt, typeof(int), ref ticketCount);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleServlet!");
                        break;
                    }
                }
                onMoneyChanged((int)diamondCount, (int)ticketCount);
            }
        break;
        // The level arrives as a byte at field 1.
        case 5:
            {
                object level = null;
                ushort count = inStream.ReadCount();
                for (ushort i = 0; i < count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(byte), ref level);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleServlet!");
                        break;
                    }
                }
                onLevelChanged((byte)level);
            }
        break;
        // Field 1 is the notice type as an int and field 2 the content as a string.
        case 10:
            {
                object noticeType = null;
                object content = null;
                ushort count = inStream.ReadCount();
                for (ushort i = 0; i < count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(int), ref noticeType);
                        break;
                    case 2:
                        Serializer.Load(inStream, dt, typeof(string), ref content);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleServlet!");
                        break;
                    }
                }
                notice((int)noticeType, (string)content);
            }
        break;
        // Field 1 is restartTime as an int, handed to notifyShutdown.
        case 12:
            {
                object restartTime = null;
                ushort count = inStream.ReadCount();
                for (ushort i = 0; i < count; ++i)
                {
                    ushort code = inStream.ReadCount();
                    ushort field_id = Serializer.ParseFieldIndex(code);
                    Serializer.DataType dt = Serializer.ParseDataType(code);
                    switch(field_id)
                    {
                    case 1:
                        Serializer.Load(inStream, dt, typeof(int), ref restartTime);
                        break;
                    default:
                        Serializer.SkipBuffer(dt, inStream);
                        LogSystem<LogicLog>.Warn("method "+ method_id +" param "+ field_id +" not found in ClientRoleServlet!");
                        break;
                    }
                }
                notifyShutdown((int)restartTime);
            }
        break;
        default:
            // For an unknown method id the error is logged and none of its arguments are read from
            // the stream.
            LogSystem<LogicLog>.Error("method "+method_id+" not found in ClientRoleServlet!");
            break;
        }
    }
}

/// <summary>The server's sender of the ClientRole pushes the client's servlet handles.</summary>
public class ClientRoleProxy : ObjectProxy
{
    public ClientRoleProxy(string inf, long id)
        : base(inf, id)
    {
    }

    /// <summary>
    /// Built with a null exception callback and no success callback, and never waited on, so
    /// nothing on this side tracks a reply.
    /// </summary>
    public void syncVariableData(List<VariableData> variableData)
    {
        AsyncCall call = new AsyncCall();
        call.Init(syncVariableData_method.MethodId(), syncVariableData_method.OneWay(), null);
        // SetCount gives the number of arguments, and Set uses the same 1-based field indices that
        // the matching case in ClientRoleServlet.Process reads.
        call.SetCount(1);
        call.Set(1, variableData);
        OutGoing(syncVariableData_method, call);
    }
    /// <summary>
    /// Id 1 here must equal case 1 in ClientRoleServlet.Process.
    /// </summary>
    public static Method syncVariableData_method = new Method("syncVariableData", 1, false, 10000);

    public void onMoneyChanged(int diamondCount, int ticketCount)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onMoneyChanged_method.MethodId(), onMoneyChanged_method.OneWay(), null);
        call.SetCount(2);
        call.Set(1, diamondCount);
        call.Set(2, ticketCount);
        OutGoing(onMoneyChanged_method, call);
    }
    /// <summary>
    /// Id 3 pairs with case 3 on the servlet side; diamondCount goes at field 1 and ticketCount at
    /// field 2.
    /// </summary>
    public static Method onMoneyChanged_method = new Method("onMoneyChanged", 3, false, 10000);

    public void onLevelChanged(byte level)
    {
        AsyncCall call = new AsyncCall();
        call.Init(onLevelChanged_method.MethodId(), onLevelChanged_method.OneWay(), null);
        call.SetCount(1);
        call.Set(1, level);
        OutGoing(onLevelChanged_method, call);
    }
    /// <summary>
    /// Id 5 pairs with case 5, which reads the level back as a byte.
    /// </summary>
    public static Method onLevelChanged_method = new Method("onLevelChanged", 5, false, 10000);

    public void notice(int noticeType, string content)
    {
        AsyncCall call = new AsyncCall();
        call.Init(notice_method.MethodId(), notice_method.OneWay(), null);
        call.SetCount(2);
        call.Set(1, noticeType);
        call.Set(2, content);
        OutGoing(notice_method, call);
    }
    /// <summary>
    /// Id 10 pairs with case 10 on the servlet side.
    /// </summary>
    public static Method notice_method = new Method("notice", 10, false, 10000);
}

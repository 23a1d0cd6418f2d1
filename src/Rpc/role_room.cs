/*
 * Decodes incoming room requests and hands them to abstract handlers that a concrete servlet
 * supplies. Process picks a branch by method id, 1 to 7. It reads a field count, then for each
 * field a tag that carries both a field index and a data type. Known indexes are loaded into
 * Object slots; other indexes are skipped with a warning. After the loop the slots are cast to the
 * handler's parameter types and the handler runs, and the three query branches write their result
 * at index 0 of the output stream. The create, enter, leave and invite branches write nothing
 * back.
 */
using System;
using System.Collections.Generic;
using hcore;
using System.Net.Sockets;

/// <summary>
/// Servlet base class
/// </summary>
public abstract class RoleRoomServlet : Servlet
{
    /// <summary>
    /// 查询房间信息
    /// </summary>
    /// <param name="roomType">房间类型</param>
    /// <param name="ingameId">副本id</param>
    /// <param name="roomStatus">房间队状态</param>
    /// <param name="beginIndex">开始角标</param>
    /// <param name="num">取得队伍数量</param>
    /// <param name="totalCount">输出总量, 给分页用</param>
    /// <returns>RoomInfo队列</returns>
    public abstract List<RoomInfo> queryRoomList(int roomType, int ingameId, byte roomStatus, int beginIndex, int num, out int totalCount);

    /// <summary>
    /// Reached from method id 2, with fields 1 to 7 mapped in parameter order; Process writes
    /// nothing to the output stream after it returns, so the request gets no payload back.
    /// </summary>
    public abstract void createRoom(int roomType, int sceneId, int ingameId, string name, string passwd, bool isTop, NetBuffer ingameInfo);

    /// <summary>
    /// 加入房间
    /// </summary>
    /// <param name="roomIdentity"></param>
    /// <param name="passwd"></param>
    public abstract void enterRoom(RoomIdentity roomIdentity, string passwd);

    /// <summary>
    /// Reached from method id 4, where field 1 is the reason; if that field is absent the handler
    /// receives null, since a string cast of a null Object stays null.
    /// </summary>
    public abstract void leaveRoom(string reason);

    /// <summary>
    /// Reached from method id 5; fields 1 to 3 must be present because a null Object cannot be
    /// unboxed to int, while a missing roomName arrives as null. The returned list is saved at
    /// index 0.
    /// </summary>
    public abstract List<RoomInfo> searchRoomList(int roomType, int ingameId, int roomId, string roomName);

    /// <summary>
    /// Reached from method id 6 with field 1 as the whole channel list; the list is null when that
    /// field is absent.
    /// </summary>
    public abstract void inviteJoinRoom(List<ChatChannel> chatChannels);

    /// <summary>
    /// Reached from method id 7; the returned identity is saved at index 0 of the output stream.
    /// </summary>
    public abstract RoomIdentity quickJoinRoom(int roomType, int ingameId);

    public RoleRoomServlet(bool reg, long id) : base(reg, id) { }

    public override string InterfaceName()
    {
        return "RoleRoom";
    }

    /// <summary>
    /// Each request body is a count followed by that many tag-value pairs, so fields may arrive in
    /// any order and unknown indexes are tolerated. Every branch consumes exactly the declared
    /// count of fields before calling its handler.
    /// </summary>
    public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
    {
        switch (method_id)
        {
            case 1:
                {
                    // Method id 1, room list query. Slots start null so a field that never arrives
                    // stays null; the value-type parameters need their fields present, because
                    // unboxing null to int or byte throws.
                    Object varroomType = null;
                    Object varingameId = null;
                    Object varroomStatus = null;
                    Object varbeginIndex = null;
                    Object varnum = null;
                    // The count covers every field the sender wrote, known or not, so the loop
                    // below must read or skip each one.
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        // One tag encodes two things: the field index picks which slot is filled,
                        // and the data type tells Load and SkipBuffer what kind of value follows.
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        switch (fieldIndex)
                        {
                            case 1:
                                Serializer.Load(inStream, dataType, typeof(int), ref varroomType);
                                break;
                            case 2:
                                Serializer.Load(inStream, dataType, typeof(int), ref varingameId);
                                break;
                            case 3:
                                // The (byte) cast below is an unboxing, which in C# succeeds only
                                // if the stored object is exactly a byte, so the type requested
                                // here and the cast must stay in step.
                                Serializer.Load(inStream, dataType, typeof(byte), ref varroomStatus);
                                break;
                            case 4:
                                Serializer.Load(inStream, dataType, typeof(int), ref varbeginIndex);
                                break;
                            case 5:
                                Serializer.Load(inStream, dataType, typeof(int), ref varnum);
                                break;
                            default:
                                // Skipping keeps the read position aligned: without it the next
                                // ReadCount would read from inside the unknown value. The warning
                                // names the method and field index so a mismatch between sender
                                // and servlet shows in the log.
                                Serializer.SkipBuffer(dataType, inStream);
                                LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleRoomServlet!");
                                break;
                        }
                    }
                    // Filled by queryRoomList through the out parameter and used for paging on the
                    // caller's side.
                    int totalCount;
                    List<RoomInfo> __result = queryRoomList((int)varroomType, (int)varingameId, (byte)varroomStatus, (int)varbeginIndex, (int)varnum, out totalCount);
                    Serializer.Save(outStream, 0, typeof(List<RoomInfo>), __result);
                    // totalCount goes out at index 6, one past the five request field indexes,
                    // while the list sits at index 0; the caller has to read both.
                    Serializer.Save(outStream, 6, typeof(int), totalCount);
                }
                break;
            case 2:
                {
                    // Method id 2, create room. roomType, sceneId, ingameId and isTop must be
                    // present for their value-type casts, while name, passwd and ingameInfo may
                    // arrive as null.
                    Object varroomType = null;
                    Object varsceneId = null;
                    Object varingameId = null;
                    Object varname = null;
                    Object varpasswd = null;
                    Object varisTop = null;
                    Object varingameInfo = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        switch (fieldIndex)
                        {
                            case 1:
                                Serializer.Load(inStream, dataType, typeof(int), ref varroomType);
                                break;
                            case 2:
                                Serializer.Load(inStream, dataType, typeof(int), ref varsceneId);
                                break;
                            case 3:
                                Serializer.Load(inStream, dataType, typeof(int), ref varingameId);
                                break;
                            case 4:
                                Serializer.Load(inStream, dataType, typeof(string), ref varname);
                                break;
                            case 5:
                                Serializer.Load(inStream, dataType, typeof(string), ref varpasswd);
                                break;
                            case 6:
                                Serializer.Load(inStream, dataType, typeof(bool), ref varisTop);
                                break;
                            case 7:
                                // ingameInfo is loaded as a NetBuffer and passed through unread
                                // here, so its contents are whatever the sender packed.
                                Serializer.Load(inStream, dataType, typeof(NetBuffer), ref varingameInfo);
                                break;
                            default:
                                Serializer.SkipBuffer(dataType, inStream);
                                LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleRoomServlet!");
                                break;
                        }
                    }
                    createRoom((int)varroomType, (int)varsceneId, (int)varingameId, (string)varname, (string)varpasswd, (bool)varisTop, (NetBuffer)varingameInfo);
                }
                break;
            case 3:
                {
                    // Method id 3, enter room. The room identity arrives whole as field 1, and
                    // passwd stays null when the sender omits it.
                    Object varroomIdentity = null;
                    Object varpasswd = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        switch (fieldIndex)
                        {
                            case 1:
                                Serializer.Load(inStream, dataType, typeof(RoomIdentity), ref varroomIdentity);
                                break;
                            case 2:
                                Serializer.Load(inStream, dataType, typeof(string), ref varpasswd);
                                break;
                            default:
                                Serializer.SkipBuffer(dataType, inStream);
                                LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleRoomServlet!");
                                break;
                        }
                    }
                    enterRoom((RoomIdentity)varroomIdentity, (string)varpasswd);
                }
                break;
            case 4:
                {
                    // Method id 4, leave room. With a single known field the switch becomes an if,
                    // but other indexes get the same skip-and-warn handling.
                    Object varreason = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        if (fieldIndex == 1)
                            Serializer.Load(inStream, dataType, typeof(string), ref varreason);
                        else
                        {
                            Serializer.SkipBuffer(dataType, inStream);
                            LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleRoomServlet!");
                        }
                    }
                    leaveRoom((string)varreason);
                }
                break;
            case 5:
                {
                    // Method id 5, search. Unlike method 1 there is no status, paging or total
                    // count, and only the result list is saved.
                    Object varroomType = null;
                    Object varingameId = null;
                    Object varroomId = null;
                    Object varroomName = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        switch (fieldIndex)
                        {
                            case 1:
                                Serializer.Load(inStream, dataType, typeof(int), ref varroomType);
                                break;
                            case 2:
                                Serializer.Load(inStream, dataType, typeof(int), ref varingameId);
                                break;
                            case 3:
                                Serializer.Load(inStream, dataType, typeof(int), ref varroomId);
                                break;
                            case 4:
                                Serializer.Load(inStream, dataType, typeof(string), ref varroomName);
                                break;
                            default:
                                Serializer.SkipBuffer(dataType, inStream);
                                LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleRoomServlet!");
                                break;
                        }
                    }
                    List<RoomInfo> __result = searchRoomList((int)varroomType, (int)varingameId, (int)varroomId, (string)varroomName);
                    Serializer.Save(outStream, 0, typeof(List<RoomInfo>), __result);
                }
                break;
            case 6:
                {
                    // Method id 6, invite. The channels come as one List<ChatChannel> field, not
                    // one field per channel.
                    Object varchatChannels = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        if (fieldIndex == 1)
                            Serializer.Load(inStream, dataType, typeof(List<ChatChannel>), ref varchatChannels);
                        else
                        {
                            Serializer.SkipBuffer(dataType, inStream);
                            LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleRoomServlet!");
                        }
                    }
                    inviteJoinRoom((List<ChatChannel>)varchatChannels);
                }
                break;
            case 7:
                {
                    // Method id 7, quick join. Only room type and ingame id are sent; the chosen
                    // room comes back as a RoomIdentity at index 0.
                    Object varroomType = null;
                    Object varingameId = null;
                    ushort fieldCount = inStream.ReadCount();
                    for (int i = 0; i < fieldCount; ++i)
                    {
                        ushort Tag = inStream.ReadCount();
                        ushort fieldIndex = Serializer.ParseFieldIndex(Tag);
                        Serializer.DataType dataType = Serializer.ParseDataType(Tag);
                        switch (fieldIndex)
                        {
                            case 1:
                                Serializer.Load(inStream, dataType, typeof(int), ref varroomType);
                                break;
                            case 2:
                                Serializer.Load(inStream, dataType, typeof(int), ref varingameId);
                                break;
                            default:
                                Serializer.SkipBuffer(dataType, inStream);
                                LogSystem<LogicLog>.Warn("method " + method_id + " param " + fieldIndex + " not found in RoleRoomServlet!");
                                break;
                        }
                    }
                    RoomIdentity __result = quickJoinRoom((int)varroomType, (int)varingameId);
                    Serializer.Save(outStream, 0, typeof(RoomIdentity), __result);
                }
                break;
            default:
                // An unknown method id reads no fields and writes no result, only logging an
                // error; the request body is left unread in inStream.
                LogSystem<LogicLog>.Error("method " + method_id + " not found in RoleRoomServlet!");
                break;
        }
    }
}

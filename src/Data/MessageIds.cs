// Other names the files use for MessageId's wire codes: each value is the MessageId member it stands for.

public enum ServerMessageDef : ushort
{
    /// <summary>
    /// Each member takes its value from a MessageId member, so these names and MessageId's name the
    /// same wire codes; two names here share a code only when their MessageId members do.
    /// </summary>
    SMSG_MAGICTOWER_PLAYER_ENTER_LEVEL = MessageId.MID_MsgPlayerEnterMagicTower,
    SMSG_MAGICTOWER_QUERY_MONSTER_INFO_RET = MessageId.MID_MsgMagicTowerQueryMonsterInfoRet,
}

public enum MsgCode : ushort
{
    SyncAttrs = MessageId.MID_MsgSyncAttrs,
    QueryAttrInfoRet = MessageId.MID_MsgQueryAttrInfoRet,
}

public enum ClientMsgType : ushort
{
    eMSG_MagicTowerTowerFightSend = MessageId.MID_MsgMagicTowerCombat,
    eMSG_MagicTowerFightRankResult = MessageId.MID_MsgMagicTowerFightRankResult,
}

public enum MessageType : ushort
{
    MSGTYPE_RESP_ENTERSCENE = MessageId.MID_MsgResponseEnterScene,
    MSGTYPE_PLACE_FITMENT = MessageId.MID_MsgPlaceFitment,
    MSGTYPE_UNPLACE_FITMENT = MessageId.MID_MsgUnPlaceFitment,
    MSGTYPE_SYNC_HOMEDATA = MessageId.MID_MsgSyncHomeData,
}

namespace ProtoCommon
{
    /// <summary>
    /// Nested in ProtoCommon, so callers write ProtoCommon.MagicTower, apart from the global enums
    /// above.
    /// </summary>
    public enum MagicTower : ushort
    {
        MSG_MTExploreNode = MessageId.MID_MsgMagicTowerExploreNode,
    }
}

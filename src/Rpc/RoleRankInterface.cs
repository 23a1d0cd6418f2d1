/*
 * Declares the remote calls for reading rankings: a paged board fetch that also returns the total
 * count and the caller's own rank and value, and a per-zone dynamic board.
 */
using System.Collections.Generic;
using hEngine;
using hcore;


public interface RoleRankInterface {
    [ProtoFunction(1, false, 10000)]
    void loadRank([ProtoParam(1)]int rankType, [ProtoParam(2)]int beginIndex, [ProtoParam(3)]int num, [ProtoParam(4)]out List<RankData> rankList, [ProtoParam(5)]out int totalNum, [ProtoParam(6)]out int myRank, [ProtoParam(7)]out int myValue);

    /// <summary>
    /// Wire tags do not follow argument order: zoneId is tag 3 and rankList is tag 2.
    /// </summary>
    [ProtoFunction(2, false, 10000)]
    void loadDynamicRank([ProtoParam(1)]int rankType, [ProtoParam(3)]int zoneId, [ProtoParam(2)]out List<DynamicRankFullPlayerData> rankList);
}

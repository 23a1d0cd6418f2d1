/*
 * Declares the shop remote calls: buying a list of goods and submitting an iOS purchase receipt.
 */
using System.Collections.Generic;
using hcore;
using hEngine;


public interface RoleShopInterface {
    [ProtoFunction(1, false, 10000)]
    void buy([ProtoParam(1)]List<GoodsData> goodsList);

    [ProtoFunction(2, true, 10000)]
    void iosCharge([ProtoParam(1)]int type, [ProtoParam(2)]string receipData);
}

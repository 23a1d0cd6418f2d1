// Part of the game server stand-in: the tower's shop (RoleShop.buy, paid in diamonds or tickets from the role's money)
// and its exchange wheels (RolePackage.exchange), both over the items the role's tower holds, with the rows read
// from the same Resources/Table files as the client.
using System.Collections.Generic;
using hcore;

public static class MagicTowerShopServer
{
    /// <summary>
    /// Goods with a count of 0 are one each. Diamond goods are paid in diamonds; ticket goods in tickets, and what
    /// the tickets lack in diamonds at LogicConst.Diamond2Ticket tickets a diamond. Nothing is paid or given
    /// unless the role can pay for all of the goods.
    /// </summary>
    public static void Buy(ServerSession state, List<GoodsData> goodsList)
    {
        MagicTowerServer tower = MagicTowerServer.Of(state);
        if (tower == null || goodsList == null)
        {
            throw new runtime_exception("not in the tower");
        }
        int diamonds = 0;
        int tickets = 0;
        foreach (GoodsData goods in goodsList)
        {
            Table_Shop shop = Table_Shop.getById(goods.shopDataId);
            if (shop == null || !shop.Active || ShopUtils.GetCount(shop.getPriceByIndex(goods.priceIndex)) <= 0)
            {
                throw new runtime_exception("goods " + goods.shopDataId + " are not sold");
            }
            int price = ShopUtils.GetPrice(shop.getPriceByIndex(goods.priceIndex)) * System.Math.Max(goods.count, 1);
            if (shop.PriceType == 0)
            {
                diamonds += price;
            }
            else
            {
                tickets += price;
            }
        }
        RoleData role = state.role;
        int topUp = tickets > role.ticket ? (tickets - role.ticket + LogicConst.Diamond2Ticket - 1) / LogicConst.Diamond2Ticket : 0;
        if (diamonds + topUp > role.diamond)
        {
            throw new runtime_exception("not enough money");
        }
        role.diamond -= diamonds + topUp;
        role.ticket += topUp * LogicConst.Diamond2Ticket - tickets;
        state.ClientRole().onMoneyChanged(role.diamond, role.ticket);
        foreach (GoodsData goods in goodsList)
        {
            Table_Shop shop = Table_Shop.getById(goods.shopDataId);
            tower.Give(shop.ItemId, ShopUtils.GetCount(shop.getPriceByIndex(goods.priceIndex)) * System.Math.Max(goods.count, 1));
        }
    }

    /// <summary>Exchanges the cost items of an exchange row for all of its gain items.</summary>
    public static void Exchange(ServerSession state, int exchangeId, out List<int> itemIds, out List<int> itemCounts)
    {
        MagicTowerServer tower = MagicTowerServer.Of(state);
        Table_Exchange exchange = Table_Exchange.getById(exchangeId);
        if (tower == null || exchange == null)
        {
            throw new runtime_exception("exchange " + exchangeId + " not found");
        }
        for (int i = 0; i < exchange.GetCostItemIdCount() && exchange.getCostItemIdByIndex(i) > 0; ++i)
        {
            if (tower.Count(exchange.getCostItemIdByIndex(i)) < exchange.getCostItemCountByIndex(i))
            {
                throw new runtime_exception("not enough items");
            }
        }
        for (int i = 0; i < exchange.GetCostItemIdCount() && exchange.getCostItemIdByIndex(i) > 0; ++i)
        {
            tower.Take(exchange.getCostItemIdByIndex(i), exchange.getCostItemCountByIndex(i));
        }
        itemIds = new List<int>();
        itemCounts = new List<int>();
        for (int i = 0; i < exchange.GetGainItemCount() && !string.IsNullOrEmpty(exchange.getGainItemByIndex(i)); ++i)
        {
            string[] gain = exchange.getGainItemByIndex(i).Split('/');
            itemIds.Add(int.Parse(gain[0]));
            itemCounts.Add(int.Parse(gain[1]));
            tower.Give(itemIds[i], itemCounts[i]);
        }
    }
}

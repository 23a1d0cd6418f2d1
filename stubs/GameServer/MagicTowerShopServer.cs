// Part of the game server stand-in (which cannot be had): the tower's shop (RoleShop.buy), paid in diamonds or
// tickets from the role's money, its goods given to the role's tower items; the rows are read from the same
// Resources/Table files as the client.
using System.Collections.Generic;
using hcore;

public partial class MagicTowerServer
{
    /// <summary>
    /// Goods with a count of 0 are one each. Diamond goods are paid in diamonds; ticket goods in tickets, and what
    /// the tickets lack in diamonds at LogicConst.Diamond2Ticket tickets a diamond. Nothing is paid or given
    /// unless the role can pay for all of the goods.
    /// </summary>
    public void Buy(List<GoodsData> goodsList)
    {
        int diamonds = 0;
        int tickets = 0;
        foreach (GoodsData goods in goodsList ?? new List<GoodsData>())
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
            AddItem(shop.ItemId, ShopUtils.GetCount(shop.getPriceByIndex(goods.priceIndex)) * System.Math.Max(goods.count, 1));
        }
    }
}

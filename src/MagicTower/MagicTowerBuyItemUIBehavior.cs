/*
 * Runs the purchase dialog for one shop entry. Show passes the entry id to OnShowImp, which loads
 * the shop row into cfg, fills the labels and seeds the count box with "1". OnInputChanged and
 * OnBtnBuy both read cfg, so OnShowImp must run first. OnBtnBuy checks the shop window's canUse
 * flag and the count, builds the goods list, checks funds and calls RoleShop.buy, whose success
 * and failure callbacks each dispatch a notice and hide the dialog.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Event;
using hcore;
using MainLogic;
using table;
using UnityEngine;

public class MagicTowerBuyItemUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel DescLabel;
    public UILabel TotalPriceLabel;
    public UIInput BuyCountInput;
    Table_Shop cfg;

    public static void Show(int shopItemId)
    {
        ShowUIImp<MagicTowerBuyItemUIBehavior>(shopItemId);
    }

    protected override void OnShowImp(params object[] args)
    {
        int shopItemId= (int)args[0];
        cfg = Table_Shop.getById(shopItemId);
        NameLabel.text = cfg.Item.Name;
        DescLabel.text = cfg.Item.Tips;
        BuyCountInput.value = "1"; 
    }

    public void OnInputChanged()
    {
        string priceString=cfg.getPriceByIndex(0);
        string unit = "钻石";
        if(cfg.PriceType==1)
            unit = "金币";
        // An empty or non-numeric box counts as 0.
        int count;
        int.TryParse(BuyCountInput.value, out count);
        // The total is the first price entry times the typed count, e.g. a price of 50 and a count
        // of 3 show "150*" followed by the unit.
        TotalPriceLabel.text=(ShopUtils.GetPrice(priceString)*count).ToString()+"*"+unit;
    }

    public void OnBtnBuy()
    {
        //反外挂检测
        if (!SingletonUIBehaviour<MagicTowerShopUIBehavior>.instance.canUse)
        {
            Utils.CenterNotice("需要走到商店附近才能购买！");
            return;
        }
        // Nothing is bought unless the box holds a count of at least 1.
        int count;
        if (!int.TryParse(BuyCountInput.value, out count) || count < 1)
        {
            return;
        }
        
        // This local shadows the field: cfg below is the item row, while this.cfg stays the shop
        // row whose Id goes into each GoodsData.
        Table_Item cfg = this.cfg.Item;
        List<GoodsData> goods = new List<GoodsData>();
        //道具、英灵装备等不可叠加的物品
        if (cfg.SubType == 7 || cfg.SubType == 3 || cfg.SubType == 13)
        { 
            // These subtypes get one entry per unit with a count of 0, so 3 units make 3 entries;
            // every other subtype gets a single entry carrying the count.
            for (int i = 0; i < count; ++i)
                goods.Add(new GoodsData(this.cfg.Id, 0, 0));
        }
        else
            goods.Add(new GoodsData(this.cfg.Id, 0, count));

        // Wrapped in an action so it can run at once or later from the confirm popup.
        Action buy = () => 
        {
            RoleShop.Instance.buy(goods, delegate
            {
                EventManager.DispatchEvent(new E_CenterNotice("#544"));
                Hide();
            },
            (e) =>
            {
                EventManager.DispatchEvent(new E_CenterNotice("#545"));
                Hide();
            }
            );
        };
        string priceString = this.cfg.getPriceByIndex(0);
        int price= count*ShopUtils.GetPrice(priceString);
        //钻石不足
        if(this.cfg.PriceType==0)
        {
            if (Role.Instance.RoleData.diamond < price)
                Utils.PopUpNotice("#542");
            else
                buy();
        }
        //银两不足
        else
        {
			//银两不足转钻石
			if (Role.Instance.RoleData.ticket < price)
			{
                // A ticket shortfall may be covered by diamonds worth LogicConst.Diamond2Ticket
                // tickets each; only when the combined value is still below the price is the
                // purchase refused, otherwise the confirm popup decides whether buy runs.
                if (Role.Instance.RoleData.ticket + Role.Instance.RoleData.diamond * LogicConst.Diamond2Ticket < price)
					Utils.PopUpNotice("#543");
				else
					EventManager.DispatchEvent(new E_PopUpConfirm("#546", () => { buy(); }, true));
			}
            else
                buy();
        }
    }
}

/*
 * Shop list entry that fills its name and price labels from a Table_Shop row and opens the buy
 * dialog for that row when clicked.
 */
using UnityEngine;

public class MagicTowerShopItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel PriceLabel;

    private Table_Shop _table;


    public void Init(int shopItemId)
    {
        _table = Table_Shop.getById(shopItemId);
        // When the id is missing, the labels keep their old text and _table stays null.
        if (_table == null)
        {
            hcore.LogSystem<GameLog>.Error("shop item not found!" + shopItemId);
            return;
        }

        NameLabel.text = _table.Item.Name;

        string price = _table.getPriceByIndex(0);

        string priceTypeStr = "钻石";
        // PriceType 1 shows the gold label; any other value shows the diamond label.
        if (_table.PriceType == 1)
        {
            priceTypeStr = "金币";
        }
        
        PriceLabel.text = ShopUtils.GetPrice(price) + "*" + priceTypeStr;
    }

    public void OnClickItem()
    {
        // Needs a successful Init first, since it reads the stored row's Id.
        MagicTowerBuyItemUIBehavior.Show(_table.Id);
    }
}

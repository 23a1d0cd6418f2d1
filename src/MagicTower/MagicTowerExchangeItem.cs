/*
 * Shows one exchange reward as its item name and a "*count" label, where a count of 0 is shown as
 * *1. Clicking the reward opens the item info window for the stored id.
 */
using UnityEngine;

public class MagicTowerExchangeItem : MonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel CountLabel;

    private int m_itemId;

    public void Init(int itemId, int count)
    {
        m_itemId = itemId;

        NameLabel.text = Table_Item.getById(itemId).Name;
        if (count == 0)
        {
            count = 1;
        }
        CountLabel.text = "*" + count;        
    }

    public void OnClickItem()
    {
        MagicTowerItemInfoUIBehavior.Show(m_itemId);
    }
}

/*
 * Opens a window for one exchange table row, showing its name, the cost items and a list of gained
 * items. Show passes the exchange id and a can-use flag to OnShowImp, which reads the table, fills
 * the labels and gives the container its data and row builder. The rows are built only when OnShow
 * refreshes the container. The exchange button checks the flag, then asks RolePackage to run the
 * exchange and reports the gained items as a notice.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerExchangeUIBehavior : UIBehavior
{
    public UILabel NameLabel;
    public UILabel NeedItemLabel;
    public UIWarpContainer ItemContainer;
    
    private int m_exchangeId;
    private bool m_canUse;

    public static void Show(int exchangeId, bool canUse)
    {
        ShowUIImp<MagicTowerExchangeUIBehavior>(exchangeId, canUse);
    }

    protected override void OnShowImp(params object[] args)
    {
        m_exchangeId = (int)args[0];
        m_canUse = (bool)args[1];
        
        Table_Exchange exchange = Table_Exchange.getById(m_exchangeId);

        NameLabel.text = exchange.Name;

        List<int> needItemIds = new List<int>();
        List<int> needItemCounts = new List<int>();
        // Cost slots are read in order, and the first id of zero or below ends the list, so any
        // slots after a gap are ignored.
        for (int i = 0; i < exchange.GetCostItemIdCount(); ++i)
        {
            int itemId = exchange.getCostItemIdByIndex(i);
            if (itemId <= 0)
            {
                break;
            }
            needItemIds.Add(itemId);
            needItemCounts.Add(exchange.getCostItemCountByIndex(i));
        }
        NeedItemLabel.text = ItemUtils.GetItemsDesc(needItemIds, needItemCounts);

        Dictionary<int, int> exchangeItems = new Dictionary<int, int>();
        for (int i = 0; i < exchange.GetGainItemCount(); ++i)
        {
            string itemStr = exchange.getGainItemByIndex(i);
            if (string.IsNullOrEmpty(itemStr)) 
            {
                break;
            }
            // Each gain entry has the form "id/count": "1005/3" becomes key 1005 with count 3. A
            // repeated id keeps the last count.
            string[] itemInfos = itemStr.Split('/');
            exchangeItems[int.Parse(itemInfos[0])] = int.Parse(itemInfos[1]);
        }
        ItemContainer.listData = exchangeItems;
        ItemContainer.initializeItem = (GameObject obj, object data) =>
        {
            var item = obj.GetComponent<MagicTowerExchangeItem>();
            var info = (KeyValuePair<int, int>)data;
            item.Init(info.Key, info.Value);
        };
        
    }

    protected void OnShow()
    {
        ItemContainer.Refresh();
    }

    public void OnBtnExchange()
    {
        // Without the flag, only a notice is shown and nothing is sent.
        if (!m_canUse)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("需要走到轮盘附近才能使用！"));
            return;
        }

        RolePackage.Instance.exchange(m_exchangeId, delegate (List<int> itemids, List<int> itemcounts)
        {
            EventManager.DispatchEvent(new E_MagicTowerCenterNotice("转动轮盘成功，获得物品" + ItemUtils.GetItemsDesc(itemids, itemcounts)));
        });
    }
}

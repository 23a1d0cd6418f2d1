/*
 * One row of the completed-game rank list, showing the player name and the formatted time.
 * Clicking opens a one-entry pop menu at the mouse position. Its action decodes the row's extra
 * data and opens the full player window with the player's and the pets' combat info.
 */
using hcore;
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerFightRankCompleteGameItem : MonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel DateLabel;

    private DynamicRankFullPlayerData m_rankData;
    
    public void Init(DynamicRankFullPlayerData score)
    {
        m_rankData = score;
        NameLabel.text = score.name;
        DateLabel.text = TimeUtils.GetDateStr2(score.time);
    }

    public void OnClickItem()
    {
        var items = new List<PopMenuItemInfo>();
        
        items.Add(new PopMenuItemInfo("查看信息", delegate ()
        {
            // The extra data is decoded only when the menu entry is picked, not when the row is
            // built.
            NetInStream netIn = new NetInStream(m_rankData.extData);
            MagicTowerCompleteGameRankData rankData = Serializer.Load<MagicTowerCompleteGameRankData>(netIn);

            MagicTowerFullPlayerInfoUIBehavior.Show(rankData.playerCombatInfo, rankData.petsCombatInfo);
        }));

        EventManager.DispatchEvent(new E_ShowMagicTowerPopMenu(UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition), items, 2, true));
    }
}

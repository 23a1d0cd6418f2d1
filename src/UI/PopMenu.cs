/*
 * Builds popup menus of clickable items from lists of PopMenuItemInfo. Handlers registered at load
 * open a menu window by name, with a position, background flag and sprite, or add a second-level
 * menu to the PopMenuUIBehavior window. ShowMenu creates one PopMenuItem per info in a grid, sizes
 * the background and keeps the grid above the bottom of the screen. Clicking a first-level item
 * stores its row in the static PopMenuItem.index, and ShowSecondMenu uses that row to place the
 * submenu beside it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopMenuItem : MonoBehaviour
{
    public UILabel m_BtnLabel;
    public UISprite m_BgSprite;
    PopMenuItemInfo m_ItemInfo;
    int mIndex;
    /// <summary>
    /// Row of the last clicked first-level item, shared by all items; second-level items are
    /// created with -1 and leave it unchanged.
    /// </summary>
    public static int index;
    UIBehavior mBehavior;

    public void Init(int index, PopMenuItemInfo info, string spriteName, UIBehavior behavior)
    {
        // With no info the item is left without setup; an item with no click action only hides the
        // menu.
        if (info == null)
        {
            return;
        }
        mIndex = index;
        m_BtnLabel.text = StrDictionary.ParseStr(info.m_BtnName);
        m_BgSprite.spriteName = spriteName;
        m_ItemInfo = info;
        mBehavior = behavior;
    }

    public void OnBtnClick()
    {
        // The menu is hidden before the click action runs, so a window that the action opens is
        // not hidden by this call.
        mBehavior.Hide();
        if (mIndex != -1)
        {
            index = mIndex;
        }
        if (m_ItemInfo.m_DelClick != null)
        {
            m_ItemInfo.m_DelClick();
        }
    }
}

class PopMenuUIBehavior : UIBehavior
{
    public GameObject m_PopMenuItem;
    public Transform m_LocalTrans;
    public UISprite m_Background;
    public UIGrid m_ItemGrid;
    string mSpriteName;
    public UIGrid m_SecondMenuGrid;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowPopMenu>((evt) =>
        {
            // An empty list opens nothing.
            if (evt.allMenus.Count == 0)
            {
                return;
            }
            // Id 1 selects the version with a background and the "transparent10" sprite; any other
            // id shows no background and uses "transparent14".
            if (evt.id == 1)
            {
                Show("PopMenuUIBehavior", evt.destPos, evt.allMenus, true, evt.worldPos, "transparent10", 66);
            }
            else
            {
                Show("PopMenuUIBehavior", evt.destPos, evt.allMenus, false, evt.worldPos, "transparent14", 66);
            }
        });

        EventManager.RegisterEventHandler<E_ShowSecondPopMenu>((evt) =>
        {
            // Fills the second grid of the PopMenuUIBehavior window through the show callback.
            ShowUI<PopMenuUIBehavior>((b) =>
            {
                ((PopMenuUIBehavior)b).ShowSecondMenu(evt.allMenus);
            });
        });

        EventManager.RegisterEventHandler<E_ShowMagicTowerPopMenu>((evt) =>
        {
            if (evt.allMenus.Count == 0)
            {
                return;
            }
            // Opens the window registered as "MagicTowerPopMenu", with a background and the
            // "frame2" sprite.
            Show("MagicTowerPopMenu", evt.destPos, evt.allMenus, true, evt.worldPos, "frame2", 66);
        });
    }

    static void Show(string name, Vector3 destPos, List<PopMenuItemInfo> allInfo, bool showBackground, bool worldPos,
        string spriteName, int cellHeight)
    {
        ShowUIByName(name, destPos, allInfo, showBackground, worldPos, spriteName, cellHeight);
    }

    protected override void OnShowImp(params object[] args)
    {
        // With no arguments, the menu is left as it was built before.
        if (args.Length == 0)
        {
            return;
        }

        // The argument order must match Show: position, infos, background flag, world flag, sprite
        // name, cell height.
        Vector3 destPos = (Vector3)args[0];
        List<PopMenuItemInfo> allInfo = (List<PopMenuItemInfo>)args[1];
        bool showBackground = (bool)args[2];
        bool worldPos = (bool)args[3];
        string spriteName = (string)args[4];
        int cellHeight = (int)args[5];
        ShowMenu(destPos, allInfo, showBackground, worldPos, spriteName,cellHeight);
    }

    public void ShowMenu(Vector3 destPos, List<PopMenuItemInfo> allInfo, bool showBackground, bool worldPos, string spriteName, int cellHeight)
    {
        // With worldPos the anchor is placed in world space; otherwise destPos is local to the
        // parent.
        if (worldPos)
        {
            m_LocalTrans.position = destPos;
        }
        else
        {
            m_LocalTrans.localPosition = destPos;
        }
        
        m_ItemGrid.cellHeight = cellHeight;
        m_SecondMenuGrid.cellHeight = cellHeight;
        mSpriteName = spriteName;
        // Any open second menu is hidden whenever the first menu is rebuilt.
        m_SecondMenuGrid.gameObject.SetActive(false);
        NguiUtils.CleanGrid(m_ItemGrid.gameObject);
        int allRow;
        float width;
        float height;
        for (int i = 0; i < allInfo.Count; i++)
        {
            // Items are named by their index; objects that fail to instantiate or lack PopMenuItem
            // are skipped.
            GameObject popObj = Expand.InstantiateObject(m_PopMenuItem, m_ItemGrid.transform, i.ToString()) as GameObject;
            if (popObj == null || popObj.GetComponent<PopMenuItem>() == null)
                continue;
            popObj.SetActive(true);
            popObj.GetComponent<PopMenuItem>().Init(i, allInfo[i], spriteName, this);
        }
        m_ItemGrid.Reposition();

        // maxPerLine is used below as the number of rows per column; at 0, no sizing or clamping
        // takes place.
        allRow = m_ItemGrid.maxPerLine;
        width = m_ItemGrid.cellWidth;
        height = m_ItemGrid.cellHeight;
        m_Background.gameObject.SetActive(showBackground);
        if (allRow > 0)
        {
            if (showBackground)
            {
                // Width counts columns as (n - 1) / rows + 1 and height counts min(n, rows) rows,
                // each plus 16 of padding; e.g. 7 items, 5 rows and a 100x66 cell give 216 by 346.
                m_Background.width = (int)(width * ((allInfo.Count - 1) / allRow + 1)) + 16;
                m_Background.height = (int)(height * (allInfo.Count - 1 < allRow ? allInfo.Count : allRow)) + 16;
            }
            // Moves the grid by half a cell plus 8 from the top left, so the first cell's centre
            // lies inside the 8-pixel padding.
            m_ItemGrid.transform.localPosition = new Vector3(m_ItemGrid.cellWidth * 0.5f + 8, -m_ItemGrid.cellHeight * 0.5f - 8, 0);
            // bottomY is the lowest allowed y for the first row: half the screen height below
            // centre, plus the column height less half a cell, e.g. screen 720, cell 66 and 3
            // items give -360 + 165 = -195.
            float bottomY = -UIManager.ScreenHeight / 2 + m_ItemGrid.cellHeight * (allInfo.Count - 0.5f);
            if (allInfo.Count > allRow)
            {
                bottomY = -UIManager.ScreenHeight / 2 + m_ItemGrid.cellHeight * (allRow - 0.5f);
            }
            // If the menu would reach below the screen, the grid is raised so its first row sits
            // exactly at bottomY.
            if (m_LocalTrans.localPosition.y + m_ItemGrid.transform.localPosition.y < bottomY)
            {
                m_ItemGrid.transform.localPosition = new Vector3(m_ItemGrid.transform.localPosition.x, bottomY - m_LocalTrans.localPosition.y, 0.0f);
            }
        }
    }

    public void ShowSecondMenu(List<PopMenuItemInfo> allInfo)
    {
        if (allInfo.Count == 0)
        {
            return;
        }
        m_SecondMenuGrid.gameObject.SetActive(true);
        NguiUtils.CleanGrid(m_SecondMenuGrid.gameObject);
        for (int i = 0; i < allInfo.Count; i++)
        {
            GameObject popObj = Expand.InstantiateObject(m_PopMenuItem, m_SecondMenuGrid.transform, i.ToString()) as GameObject;
            if (popObj == null || popObj.GetComponent<PopMenuItem>() == null)
                continue;
            popObj.SetActive(true);
            // Second-level items pass -1, so clicking them keeps PopMenuItem.index on their parent
            // row; they reuse the sprite from the last ShowMenu.
            popObj.GetComponent<PopMenuItem>().Init(-1, allInfo[i], mSpriteName, this);
        }
        m_SecondMenuGrid.Reposition();

        int secondAllRow = m_SecondMenuGrid.maxPerLine;
        float secondWidth = m_SecondMenuGrid.cellWidth;
        float secondHeight = m_SecondMenuGrid.cellHeight;
        if (secondAllRow > 0)
        {
            // Places the submenu one and a half cells to the right, level with the clicked row,
            // e.g. index 2 and cell height 66 give y = -66 * 2.5 - 8 = -173.
            m_SecondMenuGrid.transform.localPosition = new Vector3(m_SecondMenuGrid.cellWidth * 1.5f + 8, -m_SecondMenuGrid.cellHeight * (PopMenuItem.index + 0.5f) - 8, 0);
        }
    }
}

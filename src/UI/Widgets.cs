using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A scrolled list: one row a listData entry that filterItem lets through, copied from ItemTemplate into
/// ItemGrid and filled by initializeItem(row, entry); CurItemIndex is the entry's index while it is filled.
/// </summary>
public class UIWarpContainer : MonoBehaviour
{
    public UIGrid ItemGrid;
    public UIScrollView ItemScrollView;
    public GameObject ItemTemplate;
    public ICollection listData;
    public Action<GameObject, object> initializeItem;
    public Func<object, bool> filterItem;
    public int CurItemIndex;

    public void Refresh()
    {
        NguiUtils.CleanGrid(ItemGrid.gameObject);
        CurItemIndex = 0;
        foreach (object data in listData ?? new object[0])
        {
            if (filterItem == null || filterItem(data))
            {
                GameObject row = (GameObject)Expand.InstantiateObject(ItemTemplate, ItemGrid.transform, CurItemIndex.ToString());
                row.SetActive(true);
                if (initializeItem != null)
                {
                    initializeItem(row, data);
                }
            }
            CurItemIndex++;
        }
        ItemGrid.Reposition();
    }
}

/// <summary>
/// A button that counts its seconds down on its label once played, then calls OnCountDownComplete.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class CountDownButton : MonoBehaviour
{
    public int CountDownSeconds = 60;
    public UILabel ButtonLable;
    public Action OnCountDownComplete;
    float mLeft;
    bool mPlaying;

    public void Reset()
    {
        mLeft = CountDownSeconds;
    }

    public void Play()
    {
        mPlaying = true;
    }

    public void Stop()
    {
        mPlaying = false;
    }

    void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        mLeft -= Time.deltaTime;
        ButtonLable.text = Mathf.CeilToInt(mLeft) + "s";
        if (mLeft <= 0f)
        {
            mPlaying = false;
            if (OnCountDownComplete != null)
            {
                OnCountDownComplete();
            }
        }
    }
}

/// <summary>
/// A label of free height.
/// </summary>
public class FreeHeightLabel : UILabel
{
}

/// <summary>
/// Objects shown and hidden together.
/// </summary>
public class UISelectedObjects : MonoBehaviour
{
    public GameObject[] Objects;

    public bool active
    {
        set
        {
            foreach (GameObject obj in Objects)
            {
                obj.SetActive(value);
            }
        }
    }
}

/// <summary>
/// The index a toggle or row stands for.
/// </summary>
public class Index : MonoBehaviour
{
    public int index;
}

public class PopMenuItemInfo
{
    public string m_BtnName;
    public Action m_DelClick;

    public PopMenuItemInfo(string name, Action onClick)
    {
        m_BtnName = name;
        m_DelClick = onClick;
    }
}

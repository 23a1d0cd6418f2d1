using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pop-up box. Raised E_PopUpBase events queue onto MessageBoxUIBehavior, one box at a time: one raised with
/// `immediately` goes first, else after the ones waiting; the next one shows the frame after a box closes.
/// </summary>
public class PopUpBaseUIBehavior : UIBehavior
{
    static readonly List<E_PopUpBase> sQueue = new List<E_PopUpBase>();
    static bool sShowing;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_PopUpConfirm>(Enqueue);
        EventManager.RegisterEventHandler<E_MagicTowerPopUpConfirm>(Enqueue);
        EventManager.RegisterEventHandler<E_PopUpNotice>(Enqueue);
        // notices raised under other names go to the notice windows
        EventManager.RegisterEventHandler<E_CenterNotice>(evt => PopupNoticeUIBehavior.Show(evt.Content));
        EventManager.RegisterEventHandler<E_MagicTowerCenterNotice>(evt => PopupNoticeUIBehavior.Show(evt.Content));
        EventManager.RegisterEventHandler<E_ShowMagicTowerHelpBox>(evt => NoticeUIBehavior.Show(evt.Title, evt.Content));
    }

    static void Enqueue(E_PopUpBase evt)
    {
        sQueue.Insert(evt.immediately ? 0 : sQueue.Count, evt);
        if (!sShowing)
        {
            ShowNext();
        }
    }

    static void ShowNext()
    {
        sShowing = sQueue.Count > 0;
        if (!sShowing)
        {
            return;
        }
        E_PopUpBase evt = sQueue[0];
        sQueue.RemoveAt(0);
        Action ok = evt is E_PopUpConfirm ? ((E_PopUpConfirm)evt).OnOk
            : evt is E_MagicTowerPopUpConfirm ? ((E_MagicTowerPopUpConfirm)evt).OnOk : ((E_PopUpNotice)evt).OnOk;
        string cancel = evt is E_PopUpNotice ? "" : "取消";
        ShowUI<MessageBoxUIBehavior>(b => ((MessageBoxUIBehavior)b).ShowMessageBox("提示", evt.content, "确定", ok, cancel, evt.cancel));
    }

    protected override void OnHideImp()
    {
        if (sShowing)
        {
            MainLogic.Instance.Post(ShowNext);
        }
    }
}

/// <summary>
/// Asks for a line of text (E_ShowInputBox, E_ShowMagicTowerInputBox); OK hands it to the raiser.
/// </summary>
public class InputBoxUIBehavior : UIBehavior
{
    public UILabel TitleLabel;
    public UIInput Input;
    Action<string> mOnOk;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowInputBox>(evt => ShowUIImp<InputBoxUIBehavior>(evt));
        EventManager.RegisterEventHandler<E_ShowMagicTowerInputBox>(evt => ShowUIImp<InputBoxUIBehavior>(evt));
    }

    protected override void OnShowImp(params object[] args)
    {
        E_ShowInputBox evt = (E_ShowInputBox)args[0];
        TitleLabel.text = StrDictionary.ParseStr(evt.title);
        Input.value = "";
        Input.defaultText = evt.hint;
        Input.characterLimit = evt.maxLength;
        mOnOk = evt.onOk;
    }

    public void OnBtnOk()
    {
        Hide();
        mOnOk(Input.value);
    }

    public void OnBtnCancel()
    {
        Hide();
    }
}

/// <summary>
/// Lets the user pick one of a list of names; the pick's index goes to the caller.
/// </summary>
public class ChooseFromListUIBehavior : UIBehavior
{
    public UILabel TitleLabel;
    public UIWarpContainer ItemContainer;

    public static void ShowMagicTower(string title, List<string> items, Action<int> onChoose)
    {
        ShowUIImp<ChooseFromListUIBehavior>(title, items, onChoose);
    }

    protected override void OnShowImp(params object[] args)
    {
        TitleLabel.text = StrDictionary.ParseStr((string)args[0]);
        Action<int> onChoose = (Action<int>)args[2];
        ItemContainer.listData = (List<string>)args[1];
        ItemContainer.initializeItem = (row, data) =>
        {
            int index = ItemContainer.CurItemIndex;
            row.GetComponent<PopMenuItem>().Init(-1, new PopMenuItemInfo((string)data, () => onChoose(index)), "", this);
        };
        ItemContainer.Refresh();
    }

    public void OnBtnClose()
    {
        Hide();
    }
}

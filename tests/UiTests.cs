/*
 * Tests the UI layer on its own by dispatching module events, running engine frames and checking
 * the rendered text screen. Raise dispatches an event, runs a given number of frames and renders.
 * Do runs a host command, asserts it printed nothing, and renders. All tests share one running
 * game, so the assembly attribute turns off parallel runs for every test class. OrderWnd and
 * OrderPanel append to a static log to record the order in which show and hide hooks run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UiTests
{
    static UiTests()
    {
        StartedGame.Ensure();
    }

    static string Raise(ModuleEvent evt, int frames = 1)
    {
        EventManager.DispatchEvent(evt);
        EngineLoop.Run(frames);
        return TextScreen.Render();
    }

    static string Do(string line)
    {
        // An empty reply from Host.Execute means the command ran. Any other text fails the test
        // here.
        Assert.Equal("", Host.Execute(line));
        return TextScreen.Render();
    }

    [Fact]
    public void FrameRunsUpdatesTimersAndPostsInTurn()
    {
        string log = "";
        // A post runs on the next frame, before any timer tick. The timer then fires twice within
        // the next six frames and never again, so the 2 caps its repeats.
        TimerManager.instance.AddTimer(o => log += o, "t", 0.1f, 2, 0f);
        MainLogic.Instance.Post(() => log += "p");
        Assert.Equal("", log);
        EngineLoop.Run(1);
        Assert.Equal("p", log);
        EngineLoop.Run(6);
        Assert.Equal("ptt", log);
        EngineLoop.Run(6);
        Assert.Equal("ptt", log);
    }

    [Fact]
    public void PopUpsQueueOntoMessageBoxAndButtonsRunCallbacks()
    {
        string got = "";
        // A "#" id is shown as its looked-up text, as the label assertion checks.
        string screen = Raise(new E_PopUpConfirm("#546", () => got += "ok"));
        Assert.Contains("MessageBoxUIBehavior/m_TextLabel \"金币不足，是否用钻石补足？\"", screen);
        Assert.Contains("Buttons1/ButtonLable \"取消\"", screen);
        screen = Raise(new E_PopUpNotice("later", () => got += "+notice", false));
        Assert.Contains("金币不足", screen);
        // Both later pop-ups queue behind the open box. The tower confirm, though raised last, is
        // shown before the notice once the first box closes.
        screen = Raise(new E_MagicTowerPopUpConfirm("first", null, () => got += "+cancel"));
        screen = Do("click MessageBoxUIBehavior/Buttons0 OnBtn1");
        Assert.Equal("ok", got);
        Assert.Contains("\"first\"", screen);
        // The second button on "first" runs its cancel callback. The notice that follows has a
        // single button.
        screen = Do("click MessageBoxUIBehavior/Buttons1 OnBtn2");
        Assert.Contains("\"later\"", screen);
        Assert.DoesNotContain("Buttons1", screen);
        screen = Do("click MessageBoxUIBehavior/Buttons0 OnBtn1");
        Assert.Equal("ok+cancel+notice", got);
        Assert.DoesNotContain("MessageBoxUIBehavior", screen);
    }

    [Fact]
    public void NoticeWindowShowsParsedTitleAndText()
    {
        Assert.Contains("NoticeUIBehavior/TextLabel \"魔宠融合", Raise(new E_ShowMagicTowerHelpBox("#165", "#964")));
        // The text after the first "#" id is split on "#" to fill that text's blanks, giving the
        // two-line ranking message checked below.
        string screen = Raise(new E_ShowNoticeWnd("#165", "#968#通关#排行#10钻石#5钻石"));
        Assert.Contains("NoticeUIBehavior/TitleLabel \"帮助\"", screen);
        Assert.Contains("\"通关排行：第1-3名奖励10钻石\n第4-10名奖励5钻石\"", screen);
    }

    [Fact]
    public void CenterNoticeFadesOut()
    {
        Assert.Contains("PopupNoticeUIBehavior/MessageLabel \"魔宠升级了！\"", Raise(new E_MagicTowerCenterNotice("#944")));
        // Sixty-one frames after a new centre notice, the pop-up has faded out and closed.
        Assert.DoesNotContain("PopupNoticeUIBehavior", Raise(new E_CenterNotice("x"), 61));
        Assert.Contains("\"y\"", Raise(new E_PopUpNotice2("y")));
    }

    [Fact]
    public void ProtocolWindowShowsContent()
    {
        Assert.Contains("ProtocalWndUIBehavior/ContentLabel \"terms\"", Raise(new E_ShowProtocalWnd("terms")));
    }

    [Fact]
    public void ProgressBarFillsThenRunsCallbackAndHides()
    {
        int over = 0;
        // After 15 of a one-second fill, the bar shows half. Sixteen more frames finish it, run
        // the callback once and hide it.
        Assert.Contains("m_Progress [ fill 0.50]", Raise(new E_ShowProgressBar(1f, 0, "load", () => over++), 15));
        Assert.DoesNotContain("ProgressBarUIBehavior", Raise(null, 16));
        Assert.Equal(1, over);
        // The second bar has no callback, and hiding it early leaves the count at 1.
        Raise(new E_ShowProgressBar(1f, 1, "drain"), 3);
        Assert.DoesNotContain("ProgressBarUIBehavior", Raise(new E_HideProgressBar()));
        Assert.Equal(1, over);
    }

    [Fact]
    public void RotatingWaitingBoxHidesItselfAfterItsLifeTime()
    {
        // With a life of 1, the box is still open after 29 frames and gone after one more.
        Assert.Contains("DescLabel \"wait\"", Raise(new E_ShowRotateWaitingBox(1, "wait"), 29));
        Assert.DoesNotContain("RotateWaitingBoxUIBehavior", Raise(null));
        Raise(new E_ShowRotateWaitingBox());
        Assert.DoesNotContain("RotateWaitingBoxUIBehavior", Raise(new E_HideRotateWaitingBox()));
    }

    [Fact]
    public void WaitingBoxWithoutTextBlocksInvisibly()
    {
        Assert.Contains("ObjRoot/MessageLabel \"busy\"", Raise(new E_ShowWaitingBox("busy")));
        string screen = Raise(new E_ShowWaitingBox(""));
        // Empty text still opens the window, but with nothing under it: its line ends at the
        // window's name.
        Assert.Contains("UI Root/WaitingBoxUIBehavior\n", screen);
        Assert.DoesNotContain("busy", screen);
        Assert.DoesNotContain("WaitingBoxUIBehavior", Raise(new E_HideWaitingBox(true)));
    }

    [Fact]
    public void PopMenusShowRowsAndRowClickRunsAction()
    {
        string got = "";
        var items = new List<PopMenuItemInfo> { new PopMenuItemInfo("a", () => got += "a"), new PopMenuItemInfo("#165", () => got += "b") };
        string screen = Raise(new E_ShowPopMenu(new Vector3(0, 200, 0), items, 1, false));
        Assert.Contains("PopMenuUIBehavior/m_ItemGrid/1/m_BtnLabel \"帮助\"", screen);
        Assert.Contains("PopMenuUIBehavior/m_ItemGrid/1/m_BgSprite [transparent10]", screen);
        // 148 is the background height for the two rows shown.
        Assert.Equal(148, UIManager.Root.Find("PopMenuUIBehavior/m_Background").GetComponent<UISprite>().height);
        Assert.DoesNotContain("m_SecondMenuGrid/", Do("click PopMenuUIBehavior/m_ItemGrid/1 OnBtnClick"));
        Assert.Equal("b", got);
        // The clicked row's index is kept in a static field.
        Assert.Equal(1, PopMenuItem.index);
        screen = Raise(new E_ShowSecondPopMenu(new List<PopMenuItemInfo> { new PopMenuItemInfo("c", () => got += "c") }));
        Assert.Contains("m_SecondMenuGrid/0/m_BtnLabel \"c\"", screen);
        Assert.Equal(new Vector3(308, -107, 0), UIManager.Root.Find("PopMenuUIBehavior/m_SecondMenuGrid").localPosition);
        Assert.Contains("MagicTowerPopMenu/m_ItemGrid/0/m_BgSprite [frame2]", Raise(new E_ShowMagicTowerPopMenu(Vector3.zero, items)));
    }

    [Fact]
    public void InputBoxAndChooseListHandBackTheUsersAnswer()
    {
        string got = "";
        // The 3 caps the input's length, so "abcdef" comes back as "abc".
        Assert.Contains("input \"hint\"", Raise(new E_ShowInputBox("#552", 3, s => got = s, "hint")));
        Do("set InputBoxUIBehavior/Input abcdef");
        Assert.DoesNotContain("InputBoxUIBehavior", Do("click InputBoxUIBehavior OnBtnOk"));
        Assert.Equal("abc", got);
        ChooseFromListUIBehavior.ShowMagicTower("pick", new List<string> { "me", "pet" }, i => got = "chose " + i);
        // The list is shown by a direct call rather than an event, so one frame must run before
        // its rows render.
        Assert.Contains("ItemContainer/ItemGrid/1/m_BtnLabel \"pet\"", Do("wait 1"));
        Do("click ChooseFromListUIBehavior/ItemContainer/ItemGrid/1 OnBtnClick");
        Assert.Equal("chose 1", got);
    }

    public class OrderWnd : SingletonUIBehaviour<OrderWnd>
    {
        public OrderPanel Panel;
        public static string log = "";

        /// <summary>
        /// The log shows OnShowImp getting the one argument after instance is set, while the panel
        /// is not yet active.
        /// </summary>
        protected override void OnShowImp(params object[] args) { log += "imp" + args.Length + (instance == this) + Panel.gameObject.activeInHierarchy; }
        void OnEnable() { log += ",enable"; }
        void OnShow() { log += ",show"; }
        void OnHide() { log += ",hide"; }
    }

    public class OrderPanel : UIMonoBehaviour
    {
        void OnShow() { OrderWnd.log += ",panel"; }
        void OnHide() { OrderWnd.log += ",panelhide"; }
    }

    [Fact]
    public void ShowRunsImpThenActivatesThenOnShowOnWindowAndParts()
    {
        UIBehavior.ShowUIImp<OrderWnd>(1);
        Assert.True(UIBehavior.IsShow<OrderWnd>());
        UIBehavior.HideUI<OrderWnd>(false);
        // The order is: imp, then activation, then OnShow on the window before its panel. Hiding
        // reverses it, window before panel.
        Assert.Equal("imp1TrueFalse,enable,show,panel,hide,panelhide", OrderWnd.log);
        Assert.False(UIBehavior.IsShow<OrderWnd>());
    }
}

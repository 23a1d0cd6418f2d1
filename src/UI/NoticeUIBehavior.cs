/*
 * Window showing a title and a body, both passed through StrDictionary.ParseStr. It opens through
 * Show or the E_ShowNoticeWnd handler registered at load, and OnShowImp expects the title first
 * and the text second.
 */
using UnityEngine;

public class NoticeUIBehavior : UIBehavior
{
    public UILabel TitleLabel;
    public UILabel TextLabel;

    [InitOnLoad]
	static void Init()
	{
		EventManager.RegisterEventHandler<E_ShowNoticeWnd>((evt) =>
		{
			Show(evt.Title, evt.Content);
		});
	}

    public static void Show(string title, string text)
    {
        ShowUIImp<NoticeUIBehavior>(title, text);
    }

    protected override void OnShowImp(params object[] args)
    {
        TitleLabel.text =StrDictionary.ParseStr((string)args[0]);
        TextLabel.text = StrDictionary.ParseStr((string)args[1]);
    }
}

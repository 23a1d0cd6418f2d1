using UnityEngine;

/// <summary>
/// Short notice with a fade; the tween is rewound so that a notice shown again plays its fade from
/// the start.
/// </summary>
public class PopupNoticeUIBehavior : UIBehavior
{
    public FreeHeightLabel MessageLabel;
    public UITweener TweenAlpha;

    [InitOnLoad]
	static void Init()
	{
		EventManager.RegisterEventHandler<E_PopUpNotice2>((evt) =>
		{
			Show(evt.content);
		});
	}

    public static void Show(string content)
    {
        ShowUIImp<PopupNoticeUIBehavior>(content);
    }

    protected override void OnShowImp(params object[] args)
    {
        string content = (string)args[0];
        MessageLabel.text = StrDictionary.ParseStr(content);
        // The label's child background texture re-anchors to the new text height, so it is sized
        // to the message.
        MessageLabel.GetComponentInChildren<UITexture>().ResetAndUpdateAnchors();
        TweenAlpha.ResetToBeginning();
        TweenAlpha.PlayForward();
    }
}

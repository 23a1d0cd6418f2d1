/*
 * Wait box opened by E_ShowWaitingBox with a message and closed by E_HideWaitingBox, which passes
 * on the event's force flag to HideUI.
 */
using UnityEngine;

public class WaitingBoxUIBehavior : UIBehavior
{
	public UILabel MessageLabel;
    public GameObject ObjRoot;

    [InitOnLoad]
	static void Init()
	{
		EventManager.RegisterEventHandler<E_ShowWaitingBox>((evt) =>
		{
			Show(evt.Content);
		});

        EventManager.RegisterEventHandler<E_HideWaitingBox>((evt) =>
        {
            HideUI<WaitingBoxUIBehavior>(evt.force);
        });
	}

    public static void Show(string content)
    {
        ShowUIImp<WaitingBoxUIBehavior>(content);
    }

    protected override void OnShowImp(params object[] args)
    {
        string content = (string)args[0];
        // An empty message hides ObjRoot, so the window stays shown with its content invisible and
        // the earlier label text kept.
        if (content == "")
        {
            ObjRoot.SetActive(false);
        }
        else
        {
            ObjRoot.SetActive(true);
            MessageLabel.text = StrDictionary.ParseStr(content);
        }
    }
}

/*
 * Shows a window whose label holds the given content after StrDictionary.ParseStr. It opens
 * through Show, or through the E_ShowProtocalWnd handler registered at load.
 */
using UnityEngine;

public class ProtocalWndUIBehavior : UIBehavior
{
	public UILabel ContentLabel;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowProtocalWnd>((evt) =>
        {
            Show(evt.Content);
        });
    }

    public static void Show(string content)
    {
        ShowUIImp<ProtocalWndUIBehavior>(content);
    }

    protected override void OnShowImp(params object[] args)
    {
        string content = (string)args[0];
        ContentLabel.text = StrDictionary.ParseStr(content);
    }
}

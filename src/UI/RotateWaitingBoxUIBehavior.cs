/*
 * Spinning wait box opened by E_ShowRotateWaitingBox with a lifetime and a text. It closes on
 * E_HideRotateWaitingBox, or by itself when the SimpleTimer built from that lifetime reports At()
 * in Update.
 */
using UnityEngine;
using System;
using hutil;
using hcore;

/// <summary>
/// 旋转等待框
/// </summary>
public class RotateWaitingBoxUIBehavior : UIBehavior
{
    public UILabel DescLabel;
    private SimpleTimer _timer;

    [InitOnLoad]
    public static void Init()
    {
        EventManager.RegisterEventHandler<E_ShowRotateWaitingBox>(evt =>
        {
            ShowUIImp<RotateWaitingBoxUIBehavior>(evt.lifeTime, evt.text);
        });
        EventManager.RegisterEventHandler<E_HideRotateWaitingBox>(evt =>
        {
            HideUI<RotateWaitingBoxUIBehavior>(true);
        });
    }

    protected override void OnShowImp(params object[] args)
    {
        int lifeTime = (int)args[0];
        String text = (String)args[1];
        // Each show replaces the timer, which restarts the countdown.
        _timer = new SimpleTimer(lifeTime, false);
        DescLabel.text = StrDictionary.ParseStr(text);
    }


    private void Update()
    {
        if (_timer != null && _timer.At())
        {
            GameLog.Debug("auto hide RotateWaitingBox!");
            Hide();
        }
    }
}

/*
 * Carries requests to the UI as ModuleEvent payloads: each class only stores its constructor
 * arguments in public fields for whatever handles the event to read. Every class passes null to
 * its ModuleEvent base. The two popup classes hand immediately, null and the content string to
 * E_PopUpBase instead of keeping the content themselves. Callbacks such as OnOk, onOk and
 * _delProgressOver are stored here, not called. A scene switch's start and end, and each show and
 * its matching hide, are sent as separate events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class E_SwitchSceneStart : ModuleEvent
{
    public int step;

    public E_SwitchSceneStart(int step) : base(null)
    {
        this.step = step;
    }
}

public class E_SwitchSceneEnd : ModuleEvent
{
    public E_SwitchSceneEnd() : base(null)
    {
    }
}

public class E_PopUpConfirm : E_PopUpBase
{
    public Action OnOk;

    /// <summary>
    /// Unlike E_PopUpNotice, ok has no default here, so every caller states the confirm callback,
    /// even if it passes null.
    /// </summary>
    public E_PopUpConfirm(string content, Action ok, bool immediately = true) : base(immediately, null, content)
    {
        OnOk = ok;
    }
}

public class E_PopUpNotice : E_PopUpBase
{
    public Action OnOk;

    /// <summary>
    /// ok defaults to null, so a notice can be raised with its content alone; immediately defaults
    /// to true in both popups.
    /// </summary>
    public E_PopUpNotice(string content, Action ok = null, bool immediately = true) : base(immediately, null, content)
    {
        OnOk = ok;
    }
}

public class E_PopUpNotice2 : ModuleEvent
{
    public string content;

    public E_PopUpNotice2(string content) : base(null)
    {
        this.content = content;
    }
}

public class E_CenterNotice : ModuleEvent
{
    public string Content;

    public E_CenterNotice(string content) : base(null)
    {
        Content = content;
    }
}

public class E_ShowInputBox : ModuleEvent
{
    public string title;
    public int maxLength;
    public Action<string> onOk;
    public string hint;

    public E_ShowInputBox(string title, int maxLength, Action<string> onOk, string hint = "") : base(null)
    {
        this.title = title;
        this.maxLength = maxLength;
        this.onOk = onOk;
        this.hint = hint;
    }
}

public class E_ShowMagicTowerInputBox : E_ShowInputBox
{
    public E_ShowMagicTowerInputBox(string title, int maxLength, Action<string> onOk, string hint = "", bool immediately = true) : base(title, maxLength, onOk, hint)
    {
    }
}

public class E_ShowPopMenu : ModuleEvent
{
    public Vector3 destPos;
    public List<PopMenuItemInfo> allMenus;
    public int id;
    public bool worldPos;

    /// <summary>
    /// Only destPos and allMenus are required; an omitted id becomes 1 and an omitted worldPos
    /// becomes true.
    /// </summary>
    public E_ShowPopMenu(Vector3 destPos, List<PopMenuItemInfo> allMenus, int id = 1, bool worldPos = true) : base(null)
    {
        this.destPos = destPos;
        this.allMenus = allMenus;
        this.id = id;
        this.worldPos = worldPos;
    }
}

public class E_ShowSecondPopMenu : ModuleEvent
{
    public List<PopMenuItemInfo> allMenus;

    public E_ShowSecondPopMenu(List<PopMenuItemInfo> allMenus) : base(null)
    {
        this.allMenus = allMenus;
    }
}

public class E_ShowProgressBar : ModuleEvent
{
    public float _ProgressTime;
    public int _ProgressType;
    public string _ProgressText;
    public Action _delProgressOver;

    public E_ShowProgressBar(float time, int type, string text, Action onOver = null) : base(null)
    {
        _ProgressTime = time;
        _ProgressType = type;
        _ProgressText = text;
        _delProgressOver = onOver;
    }
}

public class E_HideProgressBar : ModuleEvent
{
    public E_HideProgressBar() : base(null)
    {
    }
}

public class E_ShowRotateWaitingBox : ModuleEvent
{
    public int lifeTime;
    public string text;

    /// <summary>
    /// Called with no arguments, the event carries lifeTime 10 and an empty text.
    /// </summary>
    public E_ShowRotateWaitingBox(int lifeTime = 10, string text = "") : base(null)
    {
        this.lifeTime = lifeTime;
        this.text = text;
    }
}

public class E_HideRotateWaitingBox : ModuleEvent
{
    public E_HideRotateWaitingBox() : base(null)
    {
    }
}

public class E_ShowWaitingBox : ModuleEvent
{
    public string Content;

    public E_ShowWaitingBox(string content) : base(null)
    {
        Content = content;
    }
}

public class E_HideWaitingBox : ModuleEvent
{
    public bool force;

    public E_HideWaitingBox(bool force = false) : base(null)
    {
        this.force = force;
    }
}

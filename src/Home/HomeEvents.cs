/*
 * Every event here passes null to the ModuleEvent base and carries plain public fields. Some only
 * announce a step, such as edit mode starting or ending or the scene finishing its entry. Others
 * are queries whose public answer fields the receivers can set, such as the move check, the equip
 * check, the selection mask and the camera range. The fitment events carry long item ids, like
 * Fitment.itemId.
 */
using System;
using UnityEngine;

// The home's events (HomeSceneManager): edit mode, the scene's queries, and what it tells of its fitments.

public class E_StartEdit : ModuleEvent
{
    public E_StartEdit() : base(null)
    {
    }
}

public class E_EndEdit : ModuleEvent
{
    public E_EndEdit() : base(null)
    {
    }
}

public class E_GetCameraScaleRange : ModuleEvent
{
    public int step;
    public float scaleMax;

    public E_GetCameraScaleRange(int step, float scaleMax) : base(null)
    {
        this.step = step;
        this.scaleMax = scaleMax;
    }
}

public class E_CollectSelectObjectMask : ModuleEvent
{
    /// <summary>
    /// Starts as the caller's mask; receivers can add layer bits, such as FitmentGfx.FitmentLayer
    /// 12, which is bit 1 &lt;&lt; 12 = 4096.
    /// </summary>
    public int mask;

    public E_CollectSelectObjectMask(int mask) : base(null)
    {
        this.mask = mask;
    }
}

public class E_CheckCanMoveOn : ModuleEvent
{
    public GameObject obj;
    /// <summary>
    /// False until a receiver sets it.
    /// </summary>
    public bool canMoveOn;

    public E_CheckCanMoveOn(GameObject obj) : base(null)
    {
        this.obj = obj;
    }
}

public class E_CheckEnterSceneComplete : ModuleEvent
{
    /// <summary>
    /// Starts true, so the check passes unless a receiver sets it false.
    /// </summary>
    public bool completed = true;

    public E_CheckEnterSceneComplete() : base(null)
    {
    }
}

public class E_CheckCanEquipItem : ModuleEvent
{
    public int itemId;
    public bool notice;
    /// <summary>
    /// Starts true, and stays true unless a receiver refuses the equip.
    /// </summary>
    public bool can = true;

    public E_CheckCanEquipItem(int itemId, bool notice) : base(null)
    {
        this.itemId = itemId;
        this.notice = notice;
    }
}

public class E_OnClickVideoFitment : ModuleEvent
{
    public Fitment fitment;
    public Item fitmentItem;

    public E_OnClickVideoFitment(Fitment fitment, Item fitmentItem) : base(null)
    {
        this.fitment = fitment;
        this.fitmentItem = fitmentItem;
    }
}

public class E_EnterSceneComplete : ModuleEvent
{
    public E_EnterSceneComplete() : base(null)
    {
    }
}

public class E_PutFitmentInHome : ModuleEvent
{
    public long itemId;
    public long homeId;

    public E_PutFitmentInHome(long itemId, long homeId) : base(null)
    {
        this.itemId = itemId;
        this.homeId = homeId;
    }
}

public class E_RemoveFitmentFromHome : ModuleEvent
{
    public long itemId;

    public E_RemoveFitmentFromHome(long itemId) : base(null)
    {
        this.itemId = itemId;
    }
}

/// <summary>Asks the media screens to let the user pick a video, handed to onChoose.</summary>
public class E_ChooseVideo : ModuleEvent
{
    /// <summary>
    /// Called with the chosen MediaData; the event holds only this callback.
    /// </summary>
    public Action<MediaData> onChoose;

    public E_ChooseVideo(Action<MediaData> onChoose) : base(null)
    {
        this.onChoose = onChoose;
    }
}

public class E_ShowMediaByUuid : ModuleEvent
{
    public long uuid;

    public E_ShowMediaByUuid(long uuid) : base(null)
    {
        this.uuid = uuid;
    }
}

using UnityEngine;

/// <summary>
/// A piece of furniture in the home: its item, its table row and the item it stands on. Its Unity side is FitmentGfx.
/// </summary>
public class Fitment : LogicComponent
{
    public long itemId;
    public int fitmentId;
    public long parentItemId;
    public FitmentGfx gfx;
    long videoUuid;

    public Fitment(long itemId, int fitmentId, FitmentData data)
    {
        this.itemId = itemId;
        this.fitmentId = fitmentId;
        if (data != null)
        {
            SetFitmentData(data);
        }
    }

    public void SetFitmentData(FitmentData data)
    {
        parentItemId = data.parentItemId;
        videoUuid = data.videoUuid;
        if (gfx != null)
        {
            gfx.videoUuid = videoUuid;
        }
    }

    public override void Start()
    {
        gfx = logicObject.gameObject.AddComponent<FitmentGfx>();
        gfx.TableFitment = Table_Fitment.getById(fitmentId);
        gfx.videoUuid = videoUuid;
    }
}

/// <summary>The furniture's object in the scene, on the layer the home's picking adds.</summary>
public class FitmentGfx : MonoBehaviour
{
    public const int FitmentLayer = 12;
    public Table_Fitment TableFitment;
    public long videoUuid;
}

/// <summary>Lets the user move a fitment while the home is in edit mode; its Unity side is EditableObjectGfx.</summary>
public class EditableObject : LogicComponent
{
    public EditableObjectGfx gfx;

    public override void Start()
    {
        gfx = logicObject.gameObject.AddComponent<EditableObjectGfx>();
        gfx.enabled = false;
    }
}

/// <summary>The edit handles of a fitment: on (enabled) in edit mode only.</summary>
public class EditableObjectGfx : MonoBehaviour
{
    public void OnEnterEditMode()
    {
        enabled = true;
    }

    public void OnLeaveEditMode()
    {
        enabled = false;
    }
}

/// <summary>Whether the home is being furnished: between E_StartEdit and E_EndEdit.</summary>
public class HomeEditManager : Singleton<HomeEditManager>
{
    public bool IsEditingMode;

    [InitOnLoad]
    static void Init()
    {
        EventManager.RegisterEventHandler<E_StartEdit>(e => instance.IsEditingMode = true);
        EventManager.RegisterEventHandler<E_EndEdit>(e => instance.IsEditingMode = false);
    }
}

public static class HomeUtils
{
    /// <summary>A fitment turns about the vertical axis only.</summary>
    public static Vector3 GetRotateAngle(int rotateAngle)
    {
        return new Vector3(0, rotateAngle, 0);
    }
}

public static class StrDictionaryId
{
    public const string str_home_choose_video = "#1201";
    public const string str_home_video_full_screen = "#1202";
}

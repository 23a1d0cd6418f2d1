// Stand-in for the NGUI plug-in: widgets hold their values; UIGrid lays rows out plainly; tweens finish after
// their duration. Only the members the project's code calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    public void ResetAndUpdateAnchors()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>Plays the sprites namePrefix0, namePrefix1...: the stand-in only keeps the prefix.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";

    public void ResetToBeginning()
    {
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;

    public Transform cachedTransform
    {
        get { return transform; }
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIInput : MonoBehaviour
{
    public string onChange;
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            bool changed = mValue != value;
            mValue = value;
            if (changed)
            {
                UIToggle.Notify(this, onChange);
            }
        }
    }

    public string defaultText = "";
    public int characterLimit;
}

/// <summary>A toggle; a change calls the onChange method (NGUI's EventDelegate) on the window above it, with the
/// widget as its bound parameter; so does a slider's.</summary>
public class UIToggle : MonoBehaviour
{
    public string onChange;
    /// <summary>Toggles of one group (a number other than 0) under the same parent: one is on at a time.</summary>
    public int group;
    public bool startsActive;
    bool mValue;

    void Start()
    {
        if (startsActive)
        {
            value = true;
        }
    }

    public bool value
    {
        get { return mValue; }
        set
        {
            bool changed = mValue != value;
            mValue = value;
            for (int i = 0; value && group != 0 && transform.parent != null && i < transform.parent.childCount; i++)
            {
                UIToggle other = transform.parent.GetChild(i).GetComponent<UIToggle>();
                if (other != null && other != this && other.group == group)
                {
                    other.value = false;
                }
            }
            if (changed)
            {
                foreach (UIToggledObjects objects in GetComponents<UIToggledObjects>())
                {
                    foreach (GameObject obj in objects.activate)
                    {
                        obj.SetActive(value);
                    }
                }
                Notify(this, onChange);
            }
        }
    }

    public void Set(bool state)
    {
        value = state;
    }

    /// <summary>As NGUI: only a shown widget notifies, but an input notifies a change of its value shown or not.</summary>
    internal static void Notify(Component widget, string method)
    {
        for (Transform t = widget.transform; method != null && (widget is UIInput || widget.gameObject.activeInHierarchy) && t != null; t = t.parent)
        {
            foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
            {
                if (mb.Call(method, widget))
                {
                    return;
                }
            }
        }
    }
}

/// <summary>Shows its objects while the toggle beside it is on.</summary>
public class UIToggledObjects : MonoBehaviour
{
    public GameObject[] activate = new GameObject[0];
}

public class UISlider : MonoBehaviour
{
    public string onChange;
    float mValue;

    public float value
    {
        get { return mValue; }
        set
        {
            bool changed = mValue != value;
            mValue = value;
            if (changed)
            {
                UIToggle.Notify(this, onChange);
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel;
    public bool shouldMoveVertically;

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
    }

    public void ResetPosition()
    {
    }
}

/// <summary>Places the active children in columns of maxPerLine rows (0: one column), cell by cell.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform child = transform.GetChild(c);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int column = maxPerLine > 0 ? i / maxPerLine : 0;
            int row = maxPerLine > 0 ? i % maxPerLine : i;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0f);
            i++;
        }
    }
}

/// <summary>Lays its active children out in one column, like UIGrid.</summary>
public class UITable : UIGrid
{
}

/// <summary>A tween; when it ends it calls the onFinished method (NGUI's EventDelegate) on the object above it.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 2f;
    public float tweenFactor;
    public string onFinished;

    public void ResetToBeginning()
    {
        tweenFactor = 0f;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        tweenFactor = Mathf.Min(1f, tweenFactor + Time.deltaTime / duration);
        Apply();
        if (tweenFactor >= 1f)
        {
            enabled = false;
            UIToggle.Notify(this, onFinished);
        }
    }

    protected virtual void Apply()
    {
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply()
    {
        transform.localPosition = from + (to - from) * tweenFactor;
    }
}

/// <summary>Fades its object (and all under it) from `from` to `to`; at alpha 0 the screen no longer shows it.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to;

    public float value { get { return from + (to - from) * tweenFactor; } }
}

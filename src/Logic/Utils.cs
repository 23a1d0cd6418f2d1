using UnityEngine;

public static class Utils
{
    /// <summary>A short notice in the middle of the screen that fades out.</summary>
    public static void CenterNotice(string content)
    {
        PopupNoticeUIBehavior.Show(content);
    }

    /// <summary>A notice box with an OK button, queued with the other pop-ups.</summary>
    public static void PopUpNotice(string content)
    {
        EventManager.DispatchEvent(new E_PopUpNotice(content));
    }
}

public static class NguiUtils
{
    public static void CleanGrid(GameObject grid)
    {
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(grid.transform.GetChild(i).gameObject);
        }
    }
}

public static class Expand
{
    /// <summary>Shuffles the list in place.</summary>
    public static void RandomSort(System.Collections.Generic.List<int> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            int swap = list[i];
            list[i] = list[j];
            list[j] = swap;
        }
    }

    public static void SetParent(GameObject child, GameObject parent)
    {
        child.transform.SetParent(parent.transform);
    }

    /// <summary>Not null, and not a destroyed engine object.</summary>
    public static bool IsValid(object obj)
    {
        return obj != null && (!(obj is Object) || (Object)obj != null);
    }

    public static Object InstantiateObject(GameObject prefab, Transform parent, string name)
    {
        GameObject obj = Object.Instantiate(prefab, parent);
        obj.name = name;
        return obj;
    }

    /// <summary>Puts child under parent, keeping its local position and turn.</summary>
    public static void SetParent(Transform child, Transform parent)
    {
        child.SetParent(parent);
    }

    /// <summary>NGUI's colour code: "rrggbb".</summary>
    public static string ColorToHex(Color color)
    {
        return Hex(color.r) + Hex(color.g) + Hex(color.b);
    }

    static string Hex(float value)
    {
        return ((int)(Mathf.Max(0f, Mathf.Min(1f, value)) * 255)).ToString("x2");
    }
}

namespace hutil
{
    /// <summary>Fires once (or, repeating, every period) after the given seconds of game time.</summary>
    public class SimpleTimer
    {
        float mPeriod;
        float mNext;
        bool mRepeat;
        bool mDone;

        public SimpleTimer(int seconds, bool repeat)
        {
            mPeriod = seconds;
            mRepeat = repeat;
            mNext = Time.time + seconds;
        }

        public bool At()
        {
            if (mDone || Time.time + 1e-4f < mNext)
            {
                return false;
            }
            mNext += mPeriod;
            mDone = !mRepeat;
            return true;
        }
    }
}

public static class LogicConst
{
    public const int RoleNickMaxLength = 12;
    public const int Diamond2Ticket = 100;
}

/// <summary>Usage statistics: counted in the log.</summary>
public static class StatisticUtils
{
    public static void Statistic(string key, int count)
    {
        GameLog.Debug("statistic " + key + " " + count);
    }
}

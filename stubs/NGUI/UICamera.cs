// Stand-in for NGUI's UICamera: the event sender. Widgets have no screen geometry beyond their position and
// size, so a ray hits a widget when the point lies in that rectangle.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public static Camera currentCamera = new Camera();
    public static VoidDelegate onDragStart;
    public static VectorDelegate onDrag;
    public static VoidDelegate onDragEnd;

    /// <summary>Sends the message to the object's components, as NGUI does.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj);
        }
    }

    /// <summary>Whether a shown widget lies under the screen point.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        foreach (MonoBehaviour mb in EngineLoop.behaviours)
        {
            UIWidget w = mb as UIWidget;
            if (w != null && w.isActiveAndEnabled && !w.destroyed)
            {
                Vector3 p = w.transform.position;
                if (System.Math.Abs(inPos.x - p.x) <= w.width / 2f && System.Math.Abs(inPos.y - p.y) <= w.height / 2f)
                {
                    return true;
                }
            }
        }
        return false;
    }
}

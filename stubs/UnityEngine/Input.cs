// Stand-in for the Unity engine (UnityEngine): the mouse, only the members the project's
// code calls. The host delivers clicks by path, so the mouse stays at the origin and the camera maps it as is.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition;
    }
}

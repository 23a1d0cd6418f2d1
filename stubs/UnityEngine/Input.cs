// Stand-in for Unity's input and camera: the pointer has no device (it stays at the origin), and the
// camera has no projection (a screen point is the world point).
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the scene's camera and the audio device, only the members the
// project's code calls. Sounds are not heard: a played clip is printed.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The host delivers clicks by path, so a screen point maps as is.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        /// <summary>The scene's main camera; a scene always holds one, so the first call places it.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineLoop.roots.ToArray())
                {
                    Camera cam = root.GetComponent<Camera>();
                    if (cam != null && cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return new GameObject("Main Camera").AddComponent<Camera>();
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip != null)
            {
                Console.WriteLine("sound " + clip.name + " at " + position);
            }
        }
    }
}

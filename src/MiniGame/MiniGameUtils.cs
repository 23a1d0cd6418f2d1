using UnityEngine;

// The Spine animation runtime's namespace: RunSceneManager imports it and uses nothing from it.
namespace Spine { }

public static class ResUtils
{
    public static T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}

/// <summary>Sounds played at a point of the scene, at the system volume.</summary>
public class SceneSoundManager : Singleton<SceneSoundManager>
{
    public void PlaySound(AudioClip clip, Vector3 position, float volume)
    {
        AudioSource.PlayClipAtPoint(clip, position, volume * SoundManager.Instance.SystemVolumn);
    }
}

public static partial class RandomUtils
{
    /// <summary>A number between the two bounds, in either order.</summary>
    public static float RandomFloat(System.Random random, float min, float max)
    {
        return min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>min to max - 1.</summary>
    public static int RandomNumber(System.Random random, int min, int max)
    {
        return random.Next(min, max);
    }
}

public static class RunUtils
{
    /// <summary>The width of one lane of the runner's road.</summary>
    public static float RoadWidth = 1.5f;
}

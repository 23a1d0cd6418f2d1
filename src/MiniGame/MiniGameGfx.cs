using System;
using UnityEngine;

/// <summary>Plays the object's animations (4 run, 0 stand); there are no clips here, so none ends by itself.</summary>
public class AnimateGfx : MonoBehaviour
{
    public int curAnimId;

    public void Play(int animId, Action onEnd = null, bool loop = false)
    {
        curAnimId = animId;
    }
}

/// <summary>The avatar's balance pose: percent (0..1) between the poses of its controllerData.</summary>
public class BoneController : MonoBehaviour
{
    public float percent;
    public BoneControllerData controllerData;
}

/// <summary>The poses a BoneController leans between (a prefab per gender).</summary>
public class BoneControllerData : MonoBehaviour
{
}

/// <summary>Keeps the main camera at the offset it had from this object when it started.</summary>
public class FollowCameraController : MonoBehaviour
{
    Vector3 mOffset;
    bool mStarted;

    void Start()
    {
        mOffset = Camera.main.transform.position - transform.position;
        mStarted = true;
    }

    void Update()
    {
        RefreshPosition();
    }

    public void RefreshPosition()
    {
        if (!mStarted)
        {
            Start();
        }
        Camera.main.transform.position = transform.position + mOffset;
    }
}

/// <summary>Added to the player by the mini-games; no member of it is called.</summary>
public class DragCameraController : MonoBehaviour
{
}

/// <summary>Added to the player by the mini-games; no member of it is called.</summary>
public class PinchCameraController : MonoBehaviour
{
}

/// <summary>Added to the main camera by the football game; no member of it is called.</summary>
public class SimpleDragCameraController : MonoBehaviour
{
}

/// <summary>The runner's landing sound, after the first jump, when the feet meet a box top.</summary>
public class RunPlayer : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (RunSceneManager.startJump && collision.gameObject.name.StartsWith("Box")
            && Mathf.Abs(transform.position.y - collision.transform.position.y - 0.5f) < 0.1f)
        {
            SceneSoundManager.instance.PlaySound(ResUtils.Load<AudioClip>("Game/Common/bounce"), transform.position, 1);
        }
    }
}

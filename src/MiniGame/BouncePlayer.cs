/*
 * Plays a bounce sound when the player's body lands on top of a box after jumping has started. The
 * transform property caches the GameObject's transform so each collision does not look it up
 * again.
 */
using System;
using UnityEngine;

public class BouncePlayer : MonoBehaviour
{
    private Transform _transform = null;
    /// <summary>缓存transform（性能优化）</summary>
    public new Transform transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = base.gameObject.transform;
            }
            return _transform;
        }
    }
    /// <summary>脚和下面物体接触</summary>
    protected void OnCollisionEnter(Collision collision)
    {
        if (BounceSceneManager.startJump)
        {
            if (collision.gameObject.name.StartsWith("Box"))
            {
                // The player's origin sits at its feet, so landing on top means being 0.5 above
                // the box origin: with a box at y 2, a contact at y 2.45 plays the sound and a
                // side hit at y 1.8 does not.
                if (Math.Abs(transform.position.y - collision.transform.position.y - 0.5f) < 0.1f)
                {
                    Singleton<SceneSoundManager>.instance.PlaySound(ResUtils.Load<AudioClip>("Game/Common/bounce"), transform.position, 1f);
                }
            }
        }
    }
}

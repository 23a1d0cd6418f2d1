/*
 * Plays a bounce sound when the player lands on top of a box after the first jump of a level. The
 * player's position must be 0.5 above the box centre, give or take 0.1.
 */
using UnityEngine;

public class FastBouncePlayer : MonoBehaviour {
	Transform _transform;
	public new Transform transform
	{
		get{
			if(_transform == null){
				_transform = gameObject.transform;
			}
			return _transform;
		}
	}

	protected void OnCollisionEnter(Collision collision){
		if (FastBounceSceneManager.startJump) {
			if (collision.gameObject.name.StartsWith ("Box")) {
				if (Mathf.Abs (transform.position.y - collision.transform.position.y - 0.5f) < 0.1f) {
					Singleton<SceneSoundManager>.instance.PlaySound (ResUtils.Load<AudioClip> ("Game/Common/bounce1"), transform.position, 1);	
				}
			}
		}
	}
}

/*
 * Builds the football mini-game's player avatar under a shared root when a level starts, and
 * forgets those scene objects once a switch ends in any other scene; the per-tick update does
 * nothing.
 */
using MainLogic;
using UnityEngine;
using FrameWork.Event;

public class FootBallSceneManager : Singleton<FootBallSceneManager> {
	GameObject mapRoot;
	Transform playerTransform;
	Transform mainCamTransform;

	[InitOnLoadMethod]
	static void _InitOnLoadMethod()
	{
		Singleton<FootBallSceneManager>.instance.Init();
	}

	/// <summary>
	/// Runs once from _InitOnLoadMethod, so each handler is registered a single time.
	/// </summary>
	public void Init(){
		EventManager.RegisterEventHandler<E_FootBallLevelStart>(OnLevelStart);
		TimerManager.instance.AddUpdate(OnUpdate);
		EventManager.RegisterEventHandler<E_SwitchSceneEnd>(OnSwitchSceneEnd);//切换场景结束
	}

	void OnUpdate(){
	
	}

	void OnLevelStart(E_FootBallLevelStart evt){
		// The root is created lazily and reused by later level starts until a switch to another
		// scene nulls it.
		if (mapRoot == null) {
			mapRoot = new GameObject ();
		}
		// Later level starts without startGame keep the existing avatar and camera controller
		// untouched.
		if (evt.startGame) {
			// A drag controller is added on each new game start.
			Camera.main.gameObject.AddComponent<SimpleDragCameraController>();
			Avatar ava = RoleAvatar.Instance.getAvatar ();
			LogicObject logicObject = new LogicObject (123, 0);
			logicObject.AddComponent<Entity> (new Entity (ava.modelId));
			logicObject.AddComponent<AvatarOwner> (new AvatarOwner (ava));
			logicObject.AddComponent<EquipOwner> (new EquipOwner ());
			logicObject.AddComponent<Animate> (new Animate ());
			logicObject.Start (null);
			// Parenting comes before the rotation, so the rotation is local to the root.
			Expand.SetParent (logicObject.gameObject, mapRoot);
			logicObject.gameObjectTransform.localRotation = Quaternion.Euler (new Vector3 (0, -90, 0));
			playerTransform = logicObject.gameObjectTransform;
			// Avatar colliders are switched off in this scene.
			logicObject.DispatchEvent (new E_EnableCollider (false));
		}
	}

	void OnSwitchSceneEnd(E_SwitchSceneEnd a){
		// References are kept only while the FootBall scene is current.
		if (GameSceneManager.instance.CurSceneId != (int)SceneId.FootBall) {
			mapRoot = null;
			playerTransform = null;
			mainCamTransform = null;
		}
	}
}

/*
 * Runs the FastBounce mini game. A level-start event builds a map root holding the player avatar,
 * boxes, coins, traps and an end flag. Jump events set the player's velocity, and a per-frame
 * update detects a fall, a landing on the last box and running. The static startJump flag is set
 * by the first jump, cleared at level start and read by the player's collision script. The game
 * reports through failure and last-box events, and drops its references when another scene is
 * loaded.
 */
using System;
using System.Collections.Generic;
using FrameWork.Event;
using MainLogic;
using UnityEngine;

public class FastBounceSceneManager : Singleton<FastBounceSceneManager> {
	GameObject mapRoot;
	Rigidbody rigidbody;
	/// <summary>
	/// Horizontal speed, in units per second, applied while running and nearly still.
	/// </summary>
	float moveSpeed = 3f;
	Transform playerTransform;
	List<Transform> boxTransforms = new List<Transform>();
	Transform mainCamTransform;
	/// <summary>
	/// Centre and width of the final box, used to detect the winning landing.
	/// </summary>
	Vector3 lastFlagPosition;
	float lastBoxSize;
	public bool isInGaming = false;
	public int TotalCoinCount = 0;
	bool isRunning = false;

	[InitOnLoadMethod]
	static void _InitOnLoadMethod()
	{
		Singleton<FastBounceSceneManager>.instance.Init();
	}

	public void Init(){
		EventManager.RegisterEventHandler<E_FastBounceLevelStart>(OnLevelStart);
		EventManager.RegisterEventHandler<E_FastBounceForceChanged>(OnForceChanged);
		EventManager.RegisterEventHandler<E_FastBounceStartJump>(OnStartJump);
		TimerManager.instance.AddUpdate(OnUpdate);
		EventManager.RegisterEventHandler<E_SwitchSceneEnd>(OnSwitchSceneEnd);//切换场景结束
	}

	void OnUpdate(){
		if (playerTransform != null) {
			// Falling to y 0 or below ends the game; Fail ignores repeat calls once isInGaming is
			// false.
			if (playerTransform.position.y <= 0) {
				Fail ();
			}
			if (isInGaming) {
				if (rigidbody.velocity == Vector3.zero) {
					// A resting player counts as on the last box when within half its width plus
					// 0.1 across and within 0.02 of its top; e.g. a last box 4 wide at x 20
					// accepts x from 17.9 to 22.1.
					if (Mathf.Abs (playerTransform.position.x - lastFlagPosition.x) < lastBoxSize / 2 + 0.1 && Mathf.Abs (playerTransform.position.y - lastFlagPosition.y - 0.5) < 0.02) {
						isInGaming = false;
						StopRun ();
						EventManager.DispatchEvent (new E_FastBounceJumpToLast ());
					}
				}
			}
			if (isRunning) {
				// The forward slide only applies while the player is almost still, so it does not
				// add to a jump in flight.
				if (rigidbody.velocity.magnitude < 0.1f) {
					playerTransform.position = new Vector3 (playerTransform.position.x + Time.deltaTime * moveSpeed, playerTransform.position.y, playerTransform.position.z);
				}
			}
		}
	}

	void OnLevelStart(E_FastBounceLevelStart evt){
		GameObject boxPrefab = ResUtils.Load<GameObject> ("Ingame/FastBounce/Box");

		// When startGame is false the old map is destroyed; otherwise an existing map root is
		// reused and the new objects are added to it.
		if (!evt.startGame) {
			GameObject.Destroy (mapRoot);
			mapRoot = null;
		}
		if (mapRoot == null) {
			mapRoot = new GameObject ();
		}

		Avatar ava = RoleAvatar.Instance.getAvatar ();
		LogicObject logicObject = new LogicObject (123, 16);
		logicObject.AddComponent<Entity> (new Entity (ava.modelId));
		logicObject.AddComponent<AvatarOwner> (new AvatarOwner (ava));
		logicObject.AddComponent<EquipOwner> (new EquipOwner ());
		logicObject.AddComponent<Animate> (new Animate ());
		logicObject.Start (null);

		logicObject.gameObject.AddComponent<FastBouncePlayer> ();
		logicObject.gameObject.AddComponent<FollowCameraController> ();
		logicObject.gameObject.AddComponent<DragCameraController> ();
		logicObject.gameObject.AddComponent<PinchCameraController> ();
		// Swaps the avatar's capsule collider for a thin box 1.64 tall whose bottom sits at the
		// feet, and freezes rotation so the body stays upright.
		CapsuleCollider cc = logicObject.gameObject.GetComponent<CapsuleCollider> ();
		if (cc != null) {
			GameObject.Destroy (cc);
		}
		BoxCollider bc = logicObject.gameObject.AddComponent<BoxCollider> ();
		bc.center = new Vector3 (0, 0.82f, 0);
		bc.size = new Vector3 (0.1f, 1.64f, 0.1f);
		rigidbody = logicObject.gameObject.AddComponent<Rigidbody> ();
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		playerTransform = logicObject.gameObjectTransform;
		mainCamTransform = Camera.main.transform;
		// The camera starts 1 left, 4 up and 4 behind the player and looks at a point 2 above it.
		mainCamTransform.position = new Vector3 (playerTransform.position.x - 1f, playerTransform.position.y + 4f, playerTransform.position.z - 4f);
		mainCamTransform.LookAt (playerTransform.position+new Vector3 (0, 2, 0));
		Expand.SetParent (logicObject.gameObject, mapRoot);
		logicObject.gameObjectTransform.position = new Vector3 (0, 0.5f, 0);
		logicObject.gameObjectTransform.localRotation = Quaternion.Euler (new Vector3 (0, 90, 0));

		boxTransforms.Clear ();
		// Box i is centred at (boxPosX[i], boxPosY[i]) and stretched to boxSizes[i] wide, so the
		// three lists must have matching lengths.
		for(int i=0;i<evt.boxSizes.Count;i++){
			Vector3 pos = new Vector3 (evt.boxPosX [i], evt.boxPosY [i], 0);
			GameObject box = GameObject.Instantiate (boxPrefab);
			Expand.SetParent (box, mapRoot);
			box.transform.position = pos;
			box.transform.localScale = new Vector3 (evt.boxSizes [i], 1, 1);
			boxTransforms.Add (box.transform);
		}
		TotalCoinCount = 0;
		// Modes 1 and 3 get coins and mode 3 also gets traps, while mode 2 gets only traps. The
		// generator is seeded with the level number, so a level lays out the same way each time.
		if (RoleGame.Instance.curMode == 1 || RoleGame.Instance.curMode == 3) {
			System.Random rand = new System.Random (RoleGame.Instance.curLevel);
			GameObject coinPrefab = ResUtils.Load<GameObject> ("Ingame/FastBounce/Coin");
			GameObject trapPrefab = ResUtils.Load<GameObject> ("Ingame/FastBounce/Trap");
			// The first and last boxes get nothing. Inner boxes narrower than 4 get one slice,
			// narrower than 6 two, and wider ones three; the slices split the box width equally.
			for(int i=1;i<evt.boxSizes.Count-1;i++){
				int partCount = 0;
				if (evt.boxSizes [i] < 4) {
					partCount = 1;
				} else if (evt.boxSizes [i] < 6) {
					partCount = 2;
				} else {
					partCount = 3;
				}
				for (int j = 0; j < partCount; j++) {
					bool isTrap = false;
					// The middle of three slices is always a trap; the second of two is a trap
					// whenever the draw from 0 to 3 is not 0.
					if (partCount == 3 && j == 1) {
						isTrap = true;
					} else if (partCount == 2 && j == 1) {
						isTrap = RandomUtils.RandomNumber (rand, 0, 3) != 0;
					}
					// Outside mode 3, trap slices get coins instead.
					if (isTrap && RoleGame.Instance.curMode==3) {
						GameObject trap = GameObject.Instantiate (trapPrefab);
						Expand.SetParent (trap, mapRoot);
						Vector3 trapPosition = Vector3.zero;
						// The trap's x is drawn within its slice and then clamped to 0.5 inside
						// the box edges; e.g. a box 5 wide at x 10 has a second slice from 10 to
						// 12.5, and a draw of 12.3 is pulled back to 12.
						trapPosition.x = RandomUtils.RandomFloat (rand, evt.boxPosX [i] - evt.boxSizes [i] / 2 + evt.boxSizes [i] / partCount * j, evt.boxPosX [i] - evt.boxSizes [i] / 2 + evt.boxSizes [i] / partCount * (j + 1));
						if (trapPosition.x < evt.boxPosX [i] - evt.boxSizes [i] / 2 + 0.5) {
							trapPosition.x = evt.boxPosX [i] - evt.boxSizes [i] / 2 + 0.5f;
						} else if (trapPosition.x > evt.boxPosX [i] + evt.boxSizes [i] / 2 - 0.5) {
							trapPosition.x = evt.boxPosX [i] + evt.boxSizes [i] / 2 - 0.5f;
						}
						trapPosition.y = evt.boxPosY [i] + 0.5f;
						trap.transform.position = trapPosition;
					} else {
						GameObject coin = GameObject.Instantiate (coinPrefab);
						Expand.SetParent (coin, mapRoot);
						Vector3 coinPosition = Vector3.zero;
						coinPosition.x = RandomUtils.RandomFloat (rand, evt.boxPosX [i] - evt.boxSizes [i] / 2 + evt.boxSizes [i] / partCount * j, evt.boxPosX [i] - evt.boxSizes [i] / 2 + evt.boxSizes [i] / partCount * (j + 1));
						// Coins float 2.8 to 3.0 above the box centre.
						coinPosition.y = RandomUtils.RandomFloat (rand, evt.boxPosY [i] + 1.2f,  evt.boxPosY [i] + 1f) + 1.8f;
						coin.transform.position = coinPosition;
						TotalCoinCount ++;
					}
				}
			}
		} else if (RoleGame.Instance.curMode == 2) {
			System.Random rand = new System.Random (RoleGame.Instance.curLevel);
			GameObject trapPrefab = ResUtils.Load<GameObject> ("Ingame/FastBounce/Trap");
			for(int i=1;i<evt.boxSizes.Count-1;i++){
				GameObject trap = GameObject.Instantiate (trapPrefab);
				Expand.SetParent (trap, mapRoot);
				Vector3 trapPosition = Vector3.zero;
				// Mode 2 puts one trap on each inner box, kept 0.5 inside its edges.
				trapPosition.x = RandomUtils.RandomFloat (rand, evt.boxPosX [i] - evt.boxSizes [i] / 2+0.5f, evt.boxPosX [i] + evt.boxSizes [i] / 2-0.5f);
				trapPosition.y = evt.boxPosY [i] + 0.5f;
				trap.transform.position = trapPosition;
			}
		}

		// The last entries mark the goal box; the flag stands 0.3 right of its centre, on top.
		lastFlagPosition = new Vector3 (evt.boxPosX [evt.boxPosX.Count - 1], evt.boxPosY [evt.boxPosY.Count - 1], 0);
		lastBoxSize = evt.boxSizes [evt.boxSizes.Count - 1];
		GameObject flag = GameObject.Instantiate (ResUtils.Load<GameObject> ("Game/Common/EndFlag"));
		Expand.SetParent (flag, mapRoot);
		flag.transform.position = boxTransforms[boxTransforms.Count-1].position + new Vector3(0.3f,0.5f,0);
		// Resets the play state, including the static startJump flag that FastBouncePlayer reads.
		isInGaming = true;
		isRunning = false;
		startJump = false;
	}

	void OnForceChanged(E_FastBounceForceChanged a){
	}

	/// <summary>
	/// Shared with FastBouncePlayer, which plays bounce sounds only while this is set.
	/// </summary>
	public static bool startJump = false;
	void OnStartJump(E_FastBounceStartJump a){
		if (!isInGaming) {
			return;
		}
		startJump = true;
		Singleton<SceneSoundManager>.instance.PlaySound (ResUtils.Load<AudioClip> ("Game/Common/jump"), playerTransform.position, 1);
		// Velocity grows with force; e.g. force 0.5 gives (5, 5) in mode 0 and (3.5, 7) in the
		// other modes.
		if (RoleGame.Instance.curMode == 0) {
			rigidbody.velocity = new Vector3 (3 + 4 * a.force, 3 + 4 * a.force, 0);
		} else {
			rigidbody.velocity = new Vector3 (7 * a.force, 5 + 4 * a.force, 0);
		}
	}

	public void StartRun(){
		// Sets the flag OnUpdate uses to slide the player forward and switches the avatar's
		// animation.
		isRunning = true;
		AnimateGfx anim = playerTransform.GetComponent<AnimateGfx> ();
		if (anim != null) {
			anim.Play (4);
		}
	}

	public void StopRun(){
		isRunning = false;
		AnimateGfx anim = playerTransform.GetComponent<AnimateGfx> ();
		if (anim != null) {
			anim.Play (0);
		}
	}

	/// <summary>
	/// True when the player is within a box's width across and within 0.05 of its top, meaning it
	/// is standing on that box.
	/// </summary>
	public bool CanJump(){
		foreach (var item in boxTransforms) {
			if (playerTransform.position.x <= item.position.x + item.localScale.x / 2 &&
			    playerTransform.position.x >= item.position.x - item.localScale.x / 2
			    && Mathf.Abs (playerTransform.position.y - item.transform.position.y - 0.5f) < 0.05f) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the index of the first box whose left edge is right of the player, but at least 1,
	/// or the box count once past every box. E.g. standing on the third box (index 2) returns 3.
	/// </summary>
	public int GetCurLevel(){
		for (int i = 0; i < boxTransforms.Count; i++) {
			if (boxTransforms [i].position.x - boxTransforms [i].localScale.x / 2 > playerTransform.position.x) {
				return i <= 0 ? 1 : i;
			}
		}
		return boxTransforms.Count;
	}

	public void Fail(){
		if (!isInGaming) {
			return;
		}
		isInGaming = false;
		StopRun ();
		EventManager.DispatchEvent (new E_FastBounceJumpFailed ());
		// Stops the camera from following the falling player.
		playerTransform.GetComponent<FollowCameraController> ().enabled = false;
	}

	void OnSwitchSceneEnd(E_SwitchSceneEnd a){
		// The FastBounce scene is the one this manager keeps its references for; other scenes drop
		// them, since the scene change destroys those objects.
		if (GameSceneManager.instance.CurSceneId != (int)SceneId.FastBounce) {
			mapRoot = null;
			rigidbody = null;
			playerTransform = null;
			mainCamTransform = null;
			isRunning = false;
			isInGaming = false;
		}
	}
}

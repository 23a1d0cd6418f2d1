/*
 * Keeps the client objects for a home's furniture in step with server messages, and answers
 * scene-wide events while the current scene class has type 3. Init registers handlers for four
 * server message types. Entering a type-3 scene changes scene, a home sync builds every fitment,
 * and place and unplace messages add, move or remove single fitments. _AllFitmentObjects, keyed by
 * fitment item id, is the shared state. A scene switch empties it and destroys the house object.
 * Edit start and end events put every tracked fitment into or out of edit mode.
 */
using System;
using System.Collections.Generic;
using MainLogic;
using UnityEngine;
using FrameWork.Event;

public partial class HomeSceneManager : Singleton<HomeSceneManager> {
	/// <summary>
	/// Returns false when no RoleScene exists; otherwise it is true only when the current scene
	/// class type is 3, the same value OnMsgResponseEnterScene checks in the table.
	/// </summary>
	public bool IsInHomeScene{
		get{
			if (RoleScene.Instance == null) {
				return false;
			}
			return RoleScene.Instance.CurSceneClass.Type == 3;
		}
	}
	/// <summary>
	/// Maps each fitment item id to its logic object. Place and sync messages add entries, unplace
	/// removes an entry together with its child fitments, and a scene switch clears them all.
	/// </summary>
	Dictionary<long, LogicObject> _AllFitmentObjects = new Dictionary<long, LogicObject>();
	public Dictionary<long, LogicObject> AllFitmentObjects { 
		get{ 
			return _AllFitmentObjects; 
		} 
	}
	/// <summary>
	/// House shell created by CreateAllFitments for home type 1. It is not kept in
	/// _AllFitmentObjects, so only OnEnterScene destroys it.
	/// </summary>
	LogicObject _houseFitment;
	public LogicObject houseFitment{
		get { return _houseFitment;}
	}

	/// <summary>
	/// Runs Init on load, so the handlers are registered before messages and events are handled.
	/// </summary>
	[InitOnLoadMethod]
	static void _InitOnLoadMethod()
	{
		Singleton<HomeSceneManager>.instance.Init();
	}

	/// <summary>
	/// Wires four server message types and eleven events to handlers of this class; the query
	/// events are answered by the handlers that only act inside a home scene.
	/// </summary>
	public void Init(){
		MainLogic.MessageDispatcher.RegisterMessageHandler<MsgResponseEnterScene>((ushort)MessageType.MSGTYPE_RESP_ENTERSCENE, OnMsgResponseEnterScene);
		MainLogic.MessageDispatcher.RegisterMessageHandler<MsgPlaceFitment>((ushort)MessageType.MSGTYPE_PLACE_FITMENT, OnMsgPlaceFitment);
		MainLogic.MessageDispatcher.RegisterMessageHandler<MsgUnPlaceFitment>((ushort)MessageType.MSGTYPE_UNPLACE_FITMENT, OnMsgUnPlaceFitment);
		MainLogic.MessageDispatcher.RegisterMessageHandler<MsgSyncHomeData>((ushort)MessageType.MSGTYPE_SYNC_HOMEDATA, OnMsgSyncHomeData);
		EventManager.RegisterEventHandler<E_SwitchSceneStart>(OnEnterScene);
		EventManager.RegisterEventHandler<E_StartEdit>(OnStartEdit);
		EventManager.RegisterEventHandler<E_EndEdit>(OnEndEdit);
		EventManager.RegisterEventHandler<E_GetCameraScaleRange>(OnCheckScaleRange);
		EventManager.RegisterEventHandler<E_CollectSelectObjectMask>(OnCollectSelectObjectMask);
		EventManager.RegisterEventHandler<E_CheckCanMoveOn>(OnCheckCanMoveOn);
		EventManager.RegisterEventHandler<E_CheckEnterSceneComplete>(OnCheckEnterSceneComplete);
		EventManager.RegisterEventHandler<E_CheckCanEquipItem>(OnCheckCanEquipItem);
		EventManager.RegisterEventHandler<E_CheckEnableMoveRigidbody>(OnEnableMoveRigidbody);
		EventManager.RegisterEventHandler<E_CheckEnableControlMoveRigidbody>(OnEnableControlMoveRigidbody);
		EventManager.RegisterEventHandler<E_OnClickVideoFitment>(OnClickVideoFitmentItem);//点击视频家具
	}

	/// <summary>
	/// Only scene classes of type 3 lead to a scene change; ids missing from the table and other
	/// types return early.
	/// </summary>
	void OnMsgResponseEnterScene(MsgResponseEnterScene retMsg){
		Table_SceneClass table = Table_SceneClass.getById (retMsg.sceneClassId);
		if (table == null || table.Type != 3) {
			return;
		}

		GameSceneManager.instance.ChangeScene (retMsg.sceneId, retMsg.enterPos, retMsg.sceneResPath);
	}

	/// <summary>
	/// A known item id is moved. It is put under its new parent fitment, or, if it had a parent and
	/// now has none, lifted out of the nested fitments; then its local position, rotation and data
	/// are replaced. An unknown id becomes a new logic object that is registered, started, parented
	/// and placed, and E_PutFitmentInHome is raised for it.
	/// </summary>
	void OnMsgPlaceFitment(MsgPlaceFitment a){
		LogicObject logicObj;
		if (_AllFitmentObjects.TryGetValue (a.fitmentItemId, out logicObj)) {
			if (a.fitmentData.parentItemId != 0) {
				LogicObject logic = GetFitment (a.fitmentData.parentItemId);
				if (logic != null) {
					logicObj.gameObjectTransform.parent = logic.gameObjectTransform;
				}
			} else if(logicObj.GetComponent<Fitment>().parentItemId!=0){
				Transform parent = logicObj.gameObjectTransform.parent;
				while (parent.GetComponent<FitmentGfx> () != null) {
					parent = parent.parent;
				}
				logicObj.gameObjectTransform.parent = parent;
			}
			if (a.fitmentData.parentItemId != 0) {
				LogicObject logic = GetFitment (a.fitmentData.parentItemId);
				if (logic != null) {
					logicObj.gameObjectTransform.parent = logic.gameObjectTransform;
				}
			}
			// Position and rotation are set after parenting because they are local to the new
			// parent.
			logicObj.gameObjectTransform.localPosition = a.fitmentData.pos.value;
			logicObj.gameObjectTransform.localRotation = Quaternion.Euler (HomeUtils.GetRotateAngle (a.fitmentData.rotateAngle));
			logicObj.GetComponent<Fitment> ().SetFitmentData (a.fitmentData);
		} else {
			logicObj = new LogicObject (a.fitmentData.fitmentId, 0);
			logicObj.AddComponent<Fitment> (new Fitment (a.fitmentItemId, a.fitmentData.fitmentId, a.fitmentData));
			// The editable component is added before Start, but OnEnterEditMode is called on its
			// gfx only after Start below.
			if (HomeEditManager.instance.IsEditingMode) {
				logicObj.AddComponent<EditableObject> ();
			}
			_AllFitmentObjects.Add (a.fitmentItemId, logicObj);
			logicObj.Start (null);
			if (a.fitmentData.parentItemId != 0) {
				LogicObject logic = GetFitment (a.fitmentData.parentItemId);
				if (logic != null) {
					logicObj.gameObjectTransform.parent = logic.gameObjectTransform;
				}
			}
			logicObj.gameObjectTransform.localPosition = a.fitmentData.pos.value;
			logicObj.gameObjectTransform.localRotation = Quaternion.Euler (HomeUtils.GetRotateAngle (a.fitmentData.rotateAngle));
			if (HomeEditManager.instance.IsEditingMode) {
				logicObj.GetComponent<EditableObject> ().gfx.OnEnterEditMode ();
			}
			EventManager.DispatchEvent (new E_PutFitmentInHome (a.fitmentItemId,a.homeId));
		}
	}

	/// <summary>
	/// Removes every tracked fitment whose transform lies under the removed one. That includes the
	/// removed fitment itself, since IsChildOf is true for a transform and itself. Keys are
	/// gathered first because the dictionary cannot change while it is enumerated.
	/// </summary>
	void OnMsgUnPlaceFitment(MsgUnPlaceFitment a){
		LogicObject logicObj;
		if (_AllFitmentObjects.TryGetValue (a.fitmentItemId, out logicObj)) {
			List<long> _lstRemove = new List<long> ();
			foreach (var item in _AllFitmentObjects) {
				if (item.Value.gameObjectTransform.IsChildOf (logicObj.gameObjectTransform)) {
					_lstRemove.Add (item.Key);
				}
			}
			foreach (var key in _lstRemove) {
				_AllFitmentObjects[key].Destroy ();
				_AllFitmentObjects.Remove (key);
			}
			_AllFitmentObjects.Remove (a.fitmentItemId);
		}
		// The removal event is raised even when the id was not tracked.
		EventManager.DispatchEvent (new E_RemoveFitmentFromHome (a.fitmentItemId));
	}

	void OnMsgSyncHomeData(MsgSyncHomeData a){
		CreateAllFitments (a.homeData);
	}

	/// <summary>
	/// Step 1 of the scene switch is ignored; on any other step all fitments and the house object
	/// are destroyed and forgotten.
	/// </summary>
	void OnEnterScene(E_SwitchSceneStart a){
		if (a.step == 1) {
			return;
		}
		foreach (var item in _AllFitmentObjects.Values) {
			item.Destroy ();
		}
		_AllFitmentObjects.Clear ();
		if (_houseFitment != null) {
			_houseFitment.Destroy ();
			_houseFitment = null;
		}
	}

	/// <summary>
	/// Fitments created outside edit mode get an EditableObject here and are started on their own,
	/// so every tracked fitment enters edit mode.
	/// </summary>
	void OnStartEdit(E_StartEdit a){
		foreach (var item in _AllFitmentObjects.Values) {
			EditableObject comp = item.GetComponent<EditableObject> ();
			if (comp == null) {
				comp = item.AddComponent<EditableObject> ();
				LogicObject.Start (comp);
			}
			comp.gfx.OnEnterEditMode ();
		}
	}

	/// <summary>
	/// Leaves edit mode through each fitment's EditableObjectGfx; the components stay attached for
	/// the next edit.
	/// </summary>
	void OnEndEdit(E_EndEdit a){
		foreach (var item in _AllFitmentObjects.Values) {
			item.GetGameComponent<EditableObjectGfx> ().OnLeaveEditMode ();
		}
	}
}

/*
 * Builds a home's objects from sync data and offers lookups and bulk operations over the tracked
 * fitments. CreateAllFitments counts each object it starts and gives them one shared callback.
 * When the count returns to zero, that callback raises the scene-complete event and rebuilds the
 * nav mesh. Parents are linked only after every fitment is in the dictionary.
 */
using System;
using FrameWork.Event;
using hcore;
using UnityEngine;

public partial class HomeSceneManager {
	public void CreateAllFitments(HomeData homeData){
		int fitmentcount = 0;
		Action callback = () => {
			// The count is raised for every object before any can finish, as callbacks come
			// later; a home with no house and no fitments calls this once itself.
			if(--fitmentcount==0){
				EventManager.DispatchEvent(new E_EnterSceneComplete());
				DynamicNavMeshManager.instance.RebuildNavMesh();
			}
		};
		// Home type 1 also gets a house object with item id 0 and no fitment data.
		if (homeData.homeType == 1) {
			fitmentcount++;
			_houseFitment = new LogicObject (homeData.homeFitmentId, 0);
			_houseFitment.AddComponent<Fitment> (new Fitment (0,homeData.homeFitmentId,null));
			_houseFitment.Start (callback);
		}
		foreach (var fitment in homeData.fitmentData) {
			fitmentcount++;
			LogicObject logicObj = new LogicObject (fitment.Value.fitmentId, 0);
			logicObj.AddComponent<Fitment> (new Fitment (fitment.Key,fitment.Value.fitmentId,fitment.Value));
			logicObj.transform.Position = fitment.Value.pos;
			logicObj.transform.Angle = new Vector3f(HomeUtils.GetRotateAngle(fitment.Value.rotateAngle));
			_AllFitmentObjects.Add (fitment.Key, logicObj);
			logicObj.Start (callback);
		}
		if (fitmentcount == 0) {
			fitmentcount++;
			callback ();
		}
		// Parenting runs after every fitment is registered, so a child can find a parent listed
		// after it; an id with no tracked parent leaves the child where it is.
		foreach (var item in _AllFitmentObjects) {
			Fitment fitment = item.Value.GetComponent<Fitment> ();
			if (fitment.parentItemId != 0) {
				LogicObject logic = GetFitment (fitment.parentItemId);
				if (logic != null) {
					Expand.SetParent (item.Value.gameObjectTransform, logic.gameObjectTransform);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public LogicObject GetFitment(long fitmentItemId)
	{
		LogicObject fitment;
		_AllFitmentObjects.TryGetValue (fitmentItemId, out fitment);
		return fitment;
	}

	public void ShowAllFitments(bool show){
		foreach (var item in _AllFitmentObjects) {
			item.Value.gameObject.SetActive (show);
		}
	}

	/// <summary>
	/// Counts fitments that have a T component on their own object or on any descendant; a fitment
	/// parented under another is also found through that ancestor.
	/// </summary>
	public int GetFitmentCountByComponent<T>() {
		int count = 0;
		foreach (var item in _AllFitmentObjects) {
			if (item.Value.gameObject.GetComponentInChildren<T>() != null) {
				count++;
			}
		}
		return count;
	}
}

/*
 * Answers shared query events with home-scene rules. Each handler changes its event only while
 * IsInHomeScene is true, so outside a home the event keeps the values it already held.
 */
using System.Collections.Generic;
using FrameWork.Event;
using UnityEngine;

public partial class HomeSceneManager {
	void OnCollectSelectObjectMask(E_CollectSelectObjectMask a){
		if(IsInHomeScene){
			// ORs in the bit for FitmentGfx.FitmentLayer and keeps any layers already set.
			a.mask |= 1<<FitmentGfx.FitmentLayer;
		}
	}

	void OnCheckScaleRange(E_GetCameraScaleRange a){
		if (IsInHomeScene) {
			// Only step 1 of the range query is changed, capping the camera scale at 4.5.
			if (a.step == 1) {
				a.scaleMax = 4.5f;
			}
		}
	}

	void OnCheckCanMoveOn(E_CheckCanMoveOn a) { 
		if(IsInHomeScene) {
			// Searches up from the hit object for its fitment; objects outside a fitment leave
			// canMoveOn unchanged.
			FitmentGfx fitment = a.obj.GetComponentInParent<FitmentGfx>();
			if (fitment == null) {
				return;
			}
			if (fitment.TableFitment.TypeId == 0) {//地板
				a.canMoveOn = true;
			}
		}
	}

	void OnCheckEnterSceneComplete(E_CheckEnterSceneComplete a){//场景建筑加载好之前，不让原来场景进入加载后的流程
		if(IsInHomeScene) {
			a.completed = false;
		}
	}

	/// <summary>
	/// Inside a home the rigidbody move check is turned off, while the control-driven move check
	/// below is turned on.
	/// </summary>
	void OnEnableMoveRigidbody(E_CheckEnableMoveRigidbody a){
		if(IsInHomeScene) {
			a.enable = false;
		}
	}

	void OnEnableControlMoveRigidbody(E_CheckEnableControlMoveRigidbody a){
		if(IsInHomeScene) {
				a.enable = true;
        }
    }

	void OnCheckCanEquipItem(E_CheckCanEquipItem a){
		if (IsInHomeScene) {
			// Item ids missing from the vehicle table leave the answer unchanged; vehicles not
			// usable in rooms are refused, with a notice only when the caller asks for one.
			Table_Vehicle vTable = Table_Vehicle.getById (a.itemId);
			if (vTable == null) {
				return;
			}
			if(!vTable.IsCanUseInRoom){
				if (a.notice) {
					Utils.CenterNotice("#528");
				}
				a.can = false;
			}
		}
	}

	void OnClickVideoFitmentItem(E_OnClickVideoFitment evt){
		if (IsInHomeScene) {
			FitmentGfx gfx = evt.fitment.gfx;
			// A fitment that already has a video offers a menu to pick another or play it full
			// screen; without a video, choosing one opens directly. In both cases the chosen media
			// is stored on the fitment item through RolePackage.
			if (gfx.videoUuid != 0) {
				List<PopMenuItemInfo> items = new List<PopMenuItemInfo> ();
				items.Add(new PopMenuItemInfo (StrDictionaryId.str_home_choose_video, () => {
					EventManager.DispatchEvent (new E_ChooseVideo (media => {
						RolePackage.Instance.setFitmentVideo (evt.fitmentItem.ItemUuid, media.ownerUuid, media.uuid, media.path);
					}));
				}));
				items.Add(new PopMenuItemInfo (StrDictionaryId.str_home_video_full_screen, () => {
					EventManager.DispatchEvent (new E_ShowMediaByUuid (gfx.videoUuid));
				}));
				EventManager.DispatchEvent ( new E_ShowPopMenu(new Vector3(0,200,0),items,2,false) );
			} else {
				EventManager.DispatchEvent (new E_ChooseVideo (media => {
					RolePackage.Instance.setFitmentVideo (evt.fitmentItem.ItemUuid, media.ownerUuid, media.uuid, media.path);
				}));
			}
		}
	}
}

/*
 * Touch manager for the screen that bridges NGUI's UICamera drag events and FingerGestures
 * gestures into TouchManager's callbacks. Awake keeps the object alive across scenes, subscribes
 * the static drag forwarders, and installs a global touch filter. The filter is meant to keep
 * single-finger touches on UI elements from also becoming gestures. The tap, pinch and drag
 * handlers send each gesture either to the general callbacks or to the "Single" variants,
 * depending on EnableSingleTouch.
 */
using UnityEngine;


/// <summary>
/// APP屏幕相关的触摸管理
/// </summary>
public class TouchManagerImp : TouchManager
{
	//-----------------------------------	
	void Awake()
	{
		DontDestroyOnLoad (gameObject);
		
		UICamera.onDragStart += OnDragStart;
		UICamera.onDrag += OnDragUpdate;
		UICamera.onDragEnd += OnDragEnd;

		// The filter returns false when exactly one finger is down and UICamera.Raycast hits
		// something at this touch's position. With two or more fingers down it returns true even
		// over UI.
		FingerGestures.GlobalTouchFilter = delegate(int fingerIndex, Vector2 position)
		{
			int touchCount = 0;
			// Every finger that is down is counted, wherever it stands in the index order.
			for(int i = 0;i < FingerGestures.Instance.InputProvider.MaxSimultaneousFingers; ++ i)
			{
				bool isDown;
				Vector2 fingerPosition;
				FingerGestures.Instance.InputProvider.GetInputState(i, out isDown, out fingerPosition);
				if(!isDown)
				{
					continue;
				}

				touchCount ++;
			}

			if(touchCount == 1 && UICamera.Raycast((Vector3)position))
			{
				return false;
			}
			return true;
		};
	}
	
	//-----------------------------------	
#region touch events

	void OnTap(TapGesture gesture)
	{
		// A one-finger tap goes to On_Tap or On_TapSingle, and a two-finger tap to the double-tap
		// pair. Only one of each pair fires, chosen by EnableSingleTouch.
		if(gesture.Fingers.Count == 1)
		{
            if (!EnableSingleTouch && On_Tap != null)
			{
				On_Tap((Vector3)gesture.Position);
			}
			if(EnableSingleTouch && On_TapSingle != null)
			{
				On_TapSingle((Vector3)gesture.Position);
			}
		}
		if(gesture.Fingers.Count == 2)
		{
            if (!EnableSingleTouch && On_DoubleTap != null)
			{
				On_DoubleTap();
			}
			if(EnableSingleTouch && On_DoubleTapSingle != null)
			{
				On_DoubleTapSingle();
			}
		}
	}

	void OnPinch(PinchGesture gesture)
	{
		if(!EnableSingleTouch && On_Pinch != null)
		{
			On_Pinch(gesture.State, gesture.Delta);
		}

		if(EnableSingleTouch)
		{
			// In single mode only the first registered pinch handler is called; the rest of the
			// list is ignored.
			if(On_PinchSingle.Count > 0)
			{
				On_PinchSingle[0](gesture.State, gesture.Delta);
			}
		}
	}
		
	void OnDrag(DragGesture gesture)
	{
		if(!EnableSingleTouch && On_Drag != null)
		{
			On_Drag(gesture.State, gesture.DeltaMove);
		}
		
		if(EnableSingleTouch)
		{
			// In single mode only the first registered drag handler receives the drag, as with
			// pinch.
			if(On_DragSingle.Count > 0)
			{
				On_DragSingle[0](gesture.State, gesture.DeltaMove);
			}
		}
	}

	//-----------------------------------	
	static void OnDragStart(GameObject obj)
	{
		if (OnUIDragStart != null)
		{
			OnUIDragStart(obj);
		}
	}

	static void OnDragUpdate(GameObject obj, Vector2 delta)
	{
		if (OnUIDragUpdate != null)
		{
			OnUIDragUpdate(obj, delta);
		}
    }

    static void OnDragEnd(GameObject obj)
	{
		if (OnUIDragEnd != null)
		{
			OnUIDragEnd(obj);
		}
	}
#endregion
}

/*
 * Timed progress bar opened by E_ShowProgressBar and closed by E_HideProgressBar. OnShowImp takes
 * the start time, duration and direction from the event. Update then fills the bar (type 0) or
 * drains it (type 1) in step with elapsed time and moves the head sprite to the fill edge. On
 * completion the bar disables itself, runs the event's finish action and hides.
 */
using UnityEngine;
using System;

/// <summary>
/// 进度条
/// </summary>
public class ProgressBarUIBehavior : UIBehavior
{
	public UISprite	m_Progress;						// 进度条
	public GameObject m_ProgressHead;				// 头部特效
	public UILabel m_TextLabel;

	float uiOpenTime;								// UI打开时间
	float progressTime;								// 进度条总时间
	System.Action  mDelProgressOver;
	/// <summary>
	/// Stays -1 until a valid show sets it; Update animates only types 0 and 1.
	/// </summary>
	int progressType = -1;
	
	
	[InitOnLoad]
    static void Init()
    {
		// 显示进度条
		EventManager.RegisterEventHandler<E_ShowProgressBar>((evt) =>
		{
			Show(evt);
		});
		
		// 关闭进度条
		EventManager.RegisterEventHandler<E_HideProgressBar>((evt) =>
		{
			HideUI<ProgressBarUIBehavior>(false);
		});
	}

	void Update()
	{
		if (enabled == false)
			return;

		if (progressTime <= 0)
			return;

		if (progressType == 0)
		{
			// Fill is elapsed time over total time, e.g. 1.5 s into a 3 s bar gives 0.5, and the
			// head sits at that fraction of the sprite width.
			m_Progress.fillAmount = (Time.time - uiOpenTime) / progressTime;
			m_ProgressHead.transform.localPosition = new Vector3(m_Progress.fillAmount * m_Progress.width, 0, 0);
			if (m_Progress.fillAmount >= 1)
			{
				// Disabling first stops further Update calls, so the finish action runs only once.
				enabled = false;
				if (mDelProgressOver != null)
				{
					mDelProgressOver();
				}
				Hide();
			}
		}
		else if (progressType == 1)
		{
			// Draining mirrors filling, e.g. 1.5 s into a 3 s bar gives 1 - 0.5 = 0.5.
			m_Progress.fillAmount = 1- (Time.time - uiOpenTime) / progressTime;
			m_ProgressHead.transform.localPosition = new Vector3(m_Progress.fillAmount * m_Progress.width, 0, 0);
			if (m_Progress.fillAmount <= 0)
			{
				enabled = false;
				if (mDelProgressOver != null)
				{
					mDelProgressOver();
				}
				Hide();
			}
		}
		
		
	}

	public static void Show(E_ShowProgressBar evt)
	{
		ShowUIImp<ProgressBarUIBehavior>(evt);
	}

	protected override void OnShowImp(params object[] args)
	{
		E_ShowProgressBar evt = args[0] as E_ShowProgressBar;
		if (evt == null)
		{
			return;
		}
		// A duration of zero or less leaves the earlier state and enabled flag as they were.
		if (evt._ProgressTime <= 0)
		{
			return;
		}

		progressType = evt._ProgressType;
		progressTime = evt._ProgressTime;
		uiOpenTime = Time.time;
		m_TextLabel.text = evt._ProgressText;
        if (progressType == 0)
        {
            m_Progress.fillAmount = 0;
            m_ProgressHead.transform.localPosition = Vector3.zero;
        }
        else if (progressType == 1)
        {
            m_Progress.fillAmount = 1;
            m_ProgressHead.transform.localPosition = new Vector3(m_Progress.width, 0, 0);
        }

        enabled = true;
        mDelProgressOver = evt._delProgressOver;
	}

}

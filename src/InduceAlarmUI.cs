/*
 * Highlights a named UI element to draw the player to it. StartAlarm finds the element, attaches
 * or re-enables this component and stores the callback. The component then pulses the element's
 * scale and colour with ping-pong tweens until it is clicked or EndAlarm is called. If the element
 * is missing but its parent holds a UITable or UIGrid, the request is queued instead. Stopping
 * restores the original scale and colour and disables any collider the component added. When asked
 * to finish, it also calls the callback with the UI name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InduceAlarmUI : MonoBehaviour
{
	public class waitGridInfo
	{
		public string uiName;
		public string desc;
		public OnFinishAlarmHandler handle;
	}

	/// <summary>
	/// Static queue of requests for table or grid children that did not exist yet; code here only
	/// adds to it.
	/// </summary>
	public static List<waitGridInfo> listWaitGridAlarmUI = new List<waitGridInfo>();

	public delegate void OnFinishAlarmHandler(string uiName);
	private event OnFinishAlarmHandler onFinishAlarm;

	public static void StartAlarm(string uiName, string helpDescription, OnFinishAlarmHandler handle = null, float x = 0, float y = 0)
	{
		GameObject ui = Singleton<UIMng>.Instance.FindUI(uiName);

		if (ui == null)
		{
			// Drops the last path segment; for example, "Root/List/Item" becomes "Root/List".
			string uiFolderPath = uiName.Replace("/" + uiName.Split('/')[uiName.Split('/').Length - 1], string.Empty);
			ui = Singleton<UIMng>.Instance.FindUI(uiFolderPath);

			if (ui == null)
				return;

			if (ui.GetComponent<UITable>() != null || ui.GetComponent<UIGrid>() != null)
			{
				waitGridInfo info = new waitGridInfo();

				info.uiName = uiName;
				info.desc = helpDescription;
				info.handle = handle;

				listWaitGridAlarmUI.Add(info);
			}

			return;
		}

		InduceAlarmUI induc = ui.GetComponent<InduceAlarmUI>();
		if (induc == null)
		{
			// AddComponent runs OnEnable before the first Update, so only the flag is set there;
			// the tweens start running when Update creates them.
			induc = ui.AddComponent<InduceAlarmUI>();
		}
		else
		{
			// If the component had been disabled, re-enabling it runs OnEnable, which turns the
			// alarm back on.
			induc.enabled = true;
		}

		induc.uiName = uiName;
		induc.onFinishAlarm = handle;
		induc.helpDescription = helpDescription;

		induc.margin.x = x;
		induc.margin.y = y;
	}

	public static void EndAlarm(string uiName)
	{
		GameObject ui = Singleton<UIMng>.Instance.FindUI(uiName);

		if (ui == null)
			return;

		InduceAlarmUI induc = ui.GetComponent<InduceAlarmUI>();
		if (induc != null)
		{
			induc.EnableAlarm(false, false, true);
			induc.onFinishAlarm = null;
		}
	}

	private bool mEnableAlarm = false;

	public float duration = 1.0f;

	private Vector3 origScale = Vector3.one;
	public float targetScale = 1.1f;

	private Color origColor = Color.white;
	
	//깜빡이는 효과 색
	public Color targetColor = Color.red;

	public Vector2 margin = Vector2.zero;

	TweenScale ts;
	TweenColor tc;

	Collider col;
	private bool addCol = false;

	private UISprite spriteBase;
	private UIButton buttonBase;

	private bool init = false;

	public string uiName;
	public string helpDescription;

	void Start()
	{

	}

	void OnDisable()
	{
	}

	void OnEnable()
	{
		EnableAlarm(true);
	}

	/// <summary>
	/// An active alarm is stopped on destroy, and the callback runs only if one is set.
	/// </summary>
	void OnDestroy()
	{
		if (mEnableAlarm)
		{
			EnableAlarm(false, false, onFinishAlarm == null ? false : true);
		}
	}

	void Update()
	{
		// Runs once. Tweens, original colour and collider are captured here, so EnableAlarm does
		// nothing visible until then.
		if (!init)
		{
			init = true;

			origScale = transform.localScale;
			// Only x and y are scaled. With targetScale 1.1, an original scale of (2,2,1) pulses
			// toward (2.2,2.2,1).
			ts = TweenScale.Begin(gameObject, duration, Vector3.Scale(origScale, new Vector3(targetScale, targetScale, 1)));
			ts.method = UITweener.Method.EaseInOut;
			ts.style = UITweener.Style.PingPong;

			tc = TweenColor.Begin(gameObject, duration, targetColor);
			tc.method = UITweener.Method.EaseInOut;
			tc.style = UITweener.Style.PingPong;

			spriteBase = GetComponent<UISprite>();
			buttonBase = GetComponent<UIButton>();

			if (spriteBase)
			{
				origColor = spriteBase.color;
			}

			// When both a button and a sprite exist, the button's default colour is what gets
			// restored.
			if (buttonBase)
			{
				origColor = buttonBase.defaultColor;
			}

			col = GetComponent<Collider>();

			if (col == null)
			{
				col = NGUITools.AddWidgetCollider(gameObject);
				addCol = true;
			}
		}
	}

	void OnClick()
	{
		EnableAlarm(false, false, true);
	}

	void EnableAlarm(bool bEnable, bool immidate = false, bool finishAlarm = false)
	{
		// Calls that repeat the current state return at once, so the callback fires at most once
		// per on-off cycle.
		if (mEnableAlarm == bEnable)
			return;

		mEnableAlarm = bEnable;

		if (!init)
			return;

		if (bEnable)
		{
			ts.enabled = true;
			tc.enabled = true;
			if (addCol)
				col.enabled = true;
		}
		else
		{
			ts.scale = origScale;
			tc.color = origColor;
			ts.enabled = false;
			tc.enabled = false;
			if (addCol)
				col.enabled = false;

			if (buttonBase)
			{
				buttonBase.UpdateColor(false, true);
			}

			if (spriteBase)
			{
				spriteBase.color = origColor;
			}

			if (finishAlarm)
			{
				if (onFinishAlarm != null)
				{
					onFinishAlarm(uiName);
				}
			}
		}

		// Disabling stops Update; enabling the component later goes through OnEnable again.
		this.enabled = bEnable;
	}
}

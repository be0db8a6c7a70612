/*
 * Shows the result panel after an enchant attempt, with one branch for success and one for
 * failure. Awake caches the child widgets, records the enchant-count label's starting scale and
 * position, and loads the effect prefabs and the fail sound. Success or Fail then activates the
 * panel and one of its two sub-panels, and IconSet draws the item icon. On success, two coroutines
 * add timed effects: ShowEnchantEffect spawns the glow effects after 0.3 s, and ShowEnchantCount
 * reveals the animated "+N" label after 0.5 s. The effect4 instance is kept in a field so that
 * OnClose can destroy it.
 */
using System.Collections;
using UnityEngine;

public class EnchantResultUI2 : MonoBehaviour
{
	// 성공 Object
	GameObject mSuccess;

	// 실패 Object
	GameObject mFail;

	// 강화된 아이콘 Object
	UILabel mIconEnchantCount;

	// 강화된 아이콘 뒷 배경
	UISprite mEnchantBG;

	// 아이콘 Object
	UISprite mItemIcon;

	// 아이템 아이콘 테두리 배경
	UISlicedSprite mItemIconBG;

	// 아이템 아이콘 테두리 Top
	UISlicedSprite mItemIconUp;

	// 강화 성공시 , 강화된 수치 ( 다음 강화 레벨 )
	UILabel mValueCountNext;

	// 강화 성공시 , 강화된 수치 ( 기존 강화 레벨)
	UILabel mValuetCountPre;

	// 강화 실패시 , 추가된 강화석 확률
	UILabel mNextEnchantPoint;

	// UI 가 열릴시 위치/스케일은 settingScale text 값에 따라 다를 수 있기 때문에 Back up 해서 저장해 두자.
	Vector3 mOrgEnchantCountScale;
	/// <summary>
	/// IconSet puts these saved values back before each display, because ShowEnchantCount moves the
	/// label left and tweens its scale. Without that reset, each success in a row would shift the
	/// label further.
	/// </summary>
	Vector3 mOrgEnchantCountPos;

	// 강화 Effect
	GameObject mEffect1;
	GameObject mEffect2;

	// 강화 실패시 사운드
	AudioClip mFailAudio;

	// Glow Effect
	GameObject mEffect3;
	GameObject mEffect4;
	/// <summary>
	/// Only this effect instance is tracked. The effect1, effect2 and effect3 instances are
	/// parented to this panel and no reference to them is kept.
	/// </summary>
	GameObject mEffect4Obj;

	public static string _MY_NAME = "EnchantResultUI";
	static EnchantResultUI2 m_Instance = null;
	public static bool _IS_INSTANCED { get { return m_Instance != null; } }
	/// <summary>
	/// m_Instance is only set in Awake. The getter therefore returns non-null only once a loaded
	/// object has run Awake, and otherwise it returns null even after asking UIMng to load the UI.
	/// </summary>
	public static EnchantResultUI2 Instance
	{
		get
		{
			if (m_Instance == null && Singleton<UIMng>.Instance != null) Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			return m_Instance;
		}
	}


	void Awake()
	{
		m_Instance = this;

		mSuccess = SundriesFunc.FindChildObject(this.gameObject, "Success");
		mFail = SundriesFunc.FindChildObject(this.gameObject, "Fail");

		mIconEnchantCount = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "IconEnchantCount");
		mEnchantBG = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "EnchantBack");
		mItemIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "ItemIcon");
		mItemIconBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "ItemIconBG");
		mItemIconUp = SundriesFunc.GetComponentInChildren<UISlicedSprite>(this.gameObject, "ItemIconUp");

		mValueCountNext = SundriesFunc.GetComponentInChildren<UILabel>(mSuccess, "ValueNextLabel");
		mValuetCountPre = SundriesFunc.GetComponentInChildren<UILabel>(mSuccess, "ValuePreLabel");

		mNextEnchantPoint = SundriesFunc.GetComponentInChildren<UILabel>(mFail, "NextEnchantPoint");

		// Captured in Awake, before IconSet or ShowEnchantCount has changed the label's pivot,
		// position or scale.
		mOrgEnchantCountScale = mIconEnchantCount.transform.localScale;
		mOrgEnchantCountPos = mIconEnchantCount.transform.localPosition;

		mEffect1 = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect03_prefab");
		mEffect2 = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select/village_select_effect02_prefab");
		mFailAudio = Singleton<EtResMng>.Instance.Load<AudioClip>("Sound/UI/UI_Item_Fail");
		mEffect3 = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_07/dungeon_ui_glow_07_01_prefab");
		mEffect4 = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_particle/dungeon_particle_02/dungeon_particle_02_01_prefab");

	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	void OnClose()
	{
		if(mEffect4Obj != null ) Destroy(mEffect4Obj);
		mEffect4Obj = null;
		gameObject.SetActiveRecursively(false);
	}


	void IconSet(DnItem item, bool isSuccess)
	{
		// For a positive count the label is reset to its right pivot and saved transform. A
		// success blanks the text and lets ShowEnchantCount fill it 0.5 s later, while a failure
		// shows it at once, e.g. EnchantCount 3 gives "+3".
		if (item.EnchantCount > 0)
		{
			mIconEnchantCount.pivot = UIWidget.Pivot.Right;
			mIconEnchantCount.transform.localPosition = mOrgEnchantCountPos;
			mIconEnchantCount.transform.localScale = mOrgEnchantCountScale;

			if (isSuccess)
			{
				mIconEnchantCount.text = string.Empty;
				StartCoroutine(ShowEnchantCount(string.Format("+{0}", item.EnchantCount)));
			}
			else mIconEnchantCount.text = string.Format("+{0}", item.EnchantCount);

			mEnchantBG.enabled = true;

		}
		else
		{
			mIconEnchantCount.text = string.Empty;
			mEnchantBG.enabled = false;
		}

		mItemIcon.atlas = DnGUITools.GetUIAtlas(item.m_szAtlasName);
		mItemIcon.spriteName = item.m_IconName;

		// Costume items get fixed frame and background sprites, and all other types pick both
		// sprites by item grade.
		if (item.m_ItemType == DnItem.ItemType._Costume)
		{
			mItemIconUp.spriteName = "Item_ListIcon_06";
			mItemIconBG.spriteName = "Item_ListBox_Costume";
		}
		else
		{
			mItemIconUp.spriteName = DnGameAttribute.GetItemGradeColorSprite(item.m_ItemGrade);
			mItemIconBG.spriteName = DnGameAttribute.GetItemGradeBGColorSprite(item.m_ItemGrade);
		}
	}


	// 강화 성공시에..
	public void Success(DnItem item, int nValuePre)
	{
		gameObject.SetActiveRecursively(true);
		mSuccess.SetActiveRecursively(true);
		mFail.SetActiveRecursively(false);

		IconSet(item, true);

		// The whole panel pops from zero to full scale over 0.1 s.
		TweenScale tScale = TweenScale.Begin(gameObject, 0.1f, Vector3.one);
		tScale.from = Vector3.zero;

		// effect 1
		GameObject kObj = SundriesFunc.Instantiate(mEffect1);
		SundriesFunc.ChangeLayer(kObj, "gui");
		kObj.transform.parent = transform;
		kObj.transform.localPosition = Vector3.zero;

		// effect 2
		StartCoroutine(ShowEnchantEffect());

		// For gems, both value labels come from GetGemInfo and the gem table rather than from
		// nValuePre. The current level is EnchantCount and the previous one is EnchantCount - 1,
		// e.g. 5 and 4.
		if (item.m_ItemType == DnItem.ItemType._Gem)
		{
			string strEffect = string.Empty;
			int nValue = 0;
			// 강화석 현재 값
			Task<SocketTask>.Instance.GetGemInfo(item.m_nClassID, item.EnchantCount, ref strEffect, ref nValue);
			THgem itemTable = Singleton<DnTableMng>.Instance.GetItem<THgem>(item.m_nClassID);
			mValueCountNext.text = DnStateEffect.MakeEffectString(itemTable._Effect, (DnStateEffect.ValueType)itemTable._EffectValueType, nValue);

			// 강화석 이전 값 
			Task<SocketTask>.Instance.GetGemInfo(item.m_nClassID, item.EnchantCount - 1, ref strEffect, ref nValue);
			mValuetCountPre.text = DnStateEffect.MakeEffectString(itemTable._Effect, (DnStateEffect.ValueType)itemTable._EffectValueType, nValue);
		}
		else
		{
			string str = string.Empty;
			// A positive attackValue selects the attack label and value, and anything else falls
			// back to defenceValue. The previous-level text uses the caller's nValuePre in both
			// cases.
			if (item.attackValue > 0)
			{
				str = Singleton<UIStringMng>.Instance.GetString(3221);
				mValueCountNext.text = string.Format("{0} {1}", str, item.attackValue);
				mValuetCountPre.text = string.Format("{0} {1}", str, nValuePre);
			}
			else
			{
				str = Singleton<UIStringMng>.Instance.GetString(4717);
				mValueCountNext.text = string.Format("{0} {1}", str, item.defenceValue);
				mValuetCountPre.text = string.Format("{0} {1}", str, nValuePre);
			}
		}
	}


	// 강화 실패시에..
	public void Fail(DnItem item)
	{
		gameObject.SetActiveRecursively(true);
		mSuccess.SetActiveRecursively(false);
		mFail.SetActiveRecursively(true);

		IconSet(item, false);

		// Integer division truncates the value, so an EnchantPoint of 250 is shown as "+2%".
		int ncnt = item.EnchantPoint / 100;

		mNextEnchantPoint.text = string.Format("+{0}%", ncnt);

		Singleton<EtSoundMng>.Instance.PlaySound2D(mFailAudio);
	}

	IEnumerator ShowEnchantEffect()
	{
		yield return new WaitForSeconds(0.3f);

		// effect3
		GameObject kObj = SundriesFunc.Instantiate(mEffect3);
		SundriesFunc.ChangeLayer(kObj, "gui");
		kObj.transform.parent = transform;
		kObj.transform.localPosition = Vector3.zero;
		// The fixed local scale and rotation are applied after parenting, so they are relative to
		// this panel.
		kObj.transform.localScale = new Vector3(515.0f, 1.0f, 515.0f);
		kObj.transform.localRotation = Quaternion.Euler(new Vector3(90, 180, 0));

		// effect4
		mEffect4Obj = SundriesFunc.Instantiate(mEffect4);
		SundriesFunc.ChangeLayer(mEffect4Obj, "gui");
		mEffect4Obj.transform.parent = transform;
		// The instance is stored in mEffect4Obj so OnClose can destroy it. It is offset 150 units
		// along negative local z from the panel centre.
		mEffect4Obj.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
	}

	IEnumerator ShowEnchantCount(string str)
	{
		yield return new WaitForSeconds(0.5f);
		mIconEnchantCount.text = str;
		mIconEnchantCount.pivot = UIWidget.Pivot.Center;
		Vector3 vPos = mIconEnchantCount.transform.localPosition;
		// Switching the pivot from Right to Center would move the text right by half its width, so
		// the position is shifted left by half of scale.x × relativeSize.x. For example, a scale
		// of 20 and a relative width of 1.5 give a width of 30 and a shift of 15.
		vPos.x -= mIconEnchantCount.transform.localScale.x * mIconEnchantCount.relativeSize.x / 2;
		mIconEnchantCount.transform.localPosition = vPos;

		TweenScale tScale = TweenScale.Begin(mIconEnchantCount.gameObject, 0.1f, mOrgEnchantCountScale);
		// The label pops from four times its original scale back down to it over 0.1 s.
		tScale.from = mOrgEnchantCountScale * 4.0f;

		GameObject kObj = SundriesFunc.Instantiate(mEffect2);
		SundriesFunc.ChangeLayer(kObj, "gui");
		kObj.transform.parent = transform;
		// The effect is placed at the label's shifted position, so this step must come after the
		// pivot adjustment.
		kObj.transform.localPosition = mIconEnchantCount.transform.localPosition;
	}

}

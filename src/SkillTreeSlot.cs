/*
 * One slot on the skill-tree screen that shows the skill the local actor holds in slot mSlotIndex.
 * Init applies locked or unlocked visuals only to slots above 0, then refreshes the icon.
 * ActivateSkillSlot turns click messages on or off and adds or removes a glow on active slots;
 * PlaySkillSlotEffect plays a different glow only on slot 0. Both glow prefabs are static, loaded
 * by the first Awake and shared by every slot.
 */
using UnityEngine;
using DN;
using Rio;

public class SkillTreeSlot : MonoBehaviour
{
	// scene.
	private UISprite mSkillIcon = null;
	private UISprite mSlotBG = null;
	private UISprite mSlotBG2 = null;
	private UILabel mLevelLimit = null;
	private UIButtonMessage mButtonMessage = null;
	/// <summary>
	/// The GetSlotSkill lookup uses this value directly.
	/// </summary>
	public int mSlotIndex = -1;						// -1:잠김, 0:passive, 1~3:active

	// effect.
	static private GameObject sDefaultSkillEffect	= null;
	static private GameObject sActiveSkillEffect	= null;
	private GameObject mEquipEffect			= null;

	void Awake()
	{
		mSkillIcon = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "SkillIcon");
		mSlotBG = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "SlotBG");
		mSlotBG2 = SundriesFunc.GetComponentInChildren<UISprite>(this.gameObject, "SlotBG2");

		mLevelLimit = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "LevelLimit");

		// get selected.
		mButtonMessage = this.gameObject.GetComponent<UIButtonMessage>();
		// Clicks stay off until ActivateSkillSlot(true) enables the message component.
		mButtonMessage.enabled = false;

		// Loaded only while null, so later slots reuse the prefabs loaded by the first one.
		if (sActiveSkillEffect == null)
		{
			sActiveSkillEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_04_01_prefab");
		}

		if (sDefaultSkillEffect == null)
		{
			sDefaultSkillEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_ui_glow/dungeon_ui_glow_04_02_prefab");
		}
	}

	public void Init(bool enable, int levelLimit)
	{
		// Only slots above 0 change background and limit text; slots 0 and -1 go straight to the
		// icon refresh.
		if (mSlotIndex > 0)
		{
			if (enable == true)
			{
				mSlotBG.enabled	= true;
				mSlotBG2.enabled = true;
				mLevelLimit.enabled	= false;
				mLevelLimit.text = string.Empty;

				mSlotBG.color = new Color(1f, 1f, 1f);
				mSlotBG2.color = new Color(1f, 1f, 1f);
			}
			else
			{
				mSlotBG.enabled	= true;
				mSlotBG2.enabled = true;
				mLevelLimit.enabled	= true;
				mLevelLimit.text = SkillTreeItem.MakeLevelLimitString(levelLimit);

				// A locked slot is tinted to 0.7 grey and shows the level limit text, while an
				// unlocked slot is drawn at full white with no text.
				mSlotBG.color = new Color(0.7f, 0.7f, 0.7f);
				mSlotBG2.color = new Color(0.7f, 0.7f, 0.7f);
			}
		}

		UpdateSkillSlot();
	}

	void OnDestroy()
	{
		// Destroying any slot clears the shared prefabs, so the next Awake loads them again.
		sDefaultSkillEffect = null;
		sActiveSkillEffect = null;

		SkillTreeUI.DestroyUIEffect(ref mEquipEffect);
	}

	/// <summary>
	/// 현재 보유한 스킬 슬롯 상태로 아이콘을 맞춥니다.
	/// </summary>
	public void UpdateSkillSlot()
	{
		if (DnActor.s_LocalActor == null)
			return;

		// When no skill is in the slot, the icon is hidden and the second background is shown in
		// its place.
		DnSkill skill = DnActor.s_LocalActor.SkillUser.GetSlotSkill(mSlotIndex);

		if (skill != null)
		{
			mSkillIcon.enabled = true;

			SundriesFunc.ChangeSpriteIcon(mSkillIcon, skill.iconName, 0, true);

			SetVisibleSkillBG2(false);
		}
		else
		{
			SetVisibleSkillBG2(true);
			mSkillIcon.enabled = false;
		}
	}
	
	public void ActivateSkillSlot(bool active)
	{
		mButtonMessage.enabled = active;

		if(active == true)
		{
			if (mSlotIndex > 0)
			{
				// The glow is attached to this slot, and its handle is kept so the inactive branch
				// can destroy it.
				mEquipEffect = SkillTreeUI.CreateUIEffect(
										this.gameObject,
										sActiveSkillEffect,
										new Vector3(0f, 0f, -5f),
										new Vector3(160f, 160f, 160f)
										);
			}
		}
		else
		{
			if (mSlotIndex > 0)
			{
				SkillTreeUI.DestroyUIEffect(ref mEquipEffect);
			}
		}
	}
	
	public void PlaySkillSlotEffect()
	{
		// Only the passive slot, index 0, plays this effect; other indices do nothing.
		if(mSlotIndex == 0)
		{
			Debug.Log("PlaySkillSlotEffect");

			mEquipEffect = SkillTreeUI.CreateUIEffect(
									this.gameObject,
									sDefaultSkillEffect,
									new Vector3(0f, 0f, -5f),
									new Vector3(256f, 256f, 256f)
									);
		}
	}
	
	private void SetVisibleSkillBG2(bool visible)
	{
		if(mSlotBG2 != null)
		{
			mSlotBG2.enabled = visible;
		}
	}

	public int GetSlotIndex()
	{
		return mSlotIndex;
	}
}

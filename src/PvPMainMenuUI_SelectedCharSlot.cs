/*
 * A single slot in the PvP menu that shows the character picked for one tag-match position. Init
 * clears the slot, then reads this slot's character unique ID from PvPTask and, if an actor with
 * that ID is found, fills the slot through SetActor. SetState always stores the state and calls
 * Disp, which redraws the button, info labels and render view from state and actor. OnSelect on a
 * FULL slot asks for removal, and on an EMPTY slot opens a character picker whose callback asks to
 * add the pick. Both requests go through myManager with a 1-based slot number.
 */
using UnityEngine;
using AssetBundles;

public class PvPMainMenuUI_SelectedCharSlot : MonoBehaviour
{
	public enum State
	{
		EMPTY = 0,
		FULL
	}

	public PvPMainMenuUI myManager;

	public int slotIndex;

	public ButtonUI BTN_CharacterSelect;

	public GameObject CharInfoParent;

	public UILabel LBL_Level;

	public UILabel LBL_AttackPower;

	public UISprite SPR_LeaderIcon;

	public UILabel LBL_CharacterNickName;

	public UISprite SPR_ArrowIcon;

	public RenderTextureVeiw CharacterView;

	public PvPMainMenuUI_SelectedCharSlot.State state
	{
		get;
		private set;
	}

	public DnActor actor
	{
		get;
		private set;
	}

	private void Awake()
	{
	}

	/// <summary>
	/// Only touches the render view when an actor is assigned, so an empty slot's view stays
	/// hidden.
	/// </summary>
	private void OnEnable()
	{
		if (this.actor != null)
		{
			this.CharacterView.SetActive(true);
		}
	}

	private void OnDisable()
	{
		if (this.actor != null)
		{
			this.CharacterView.SetActive(false);
		}
	}

	public void Init()
	{
		this.Reset();
		// An ID of 0 means nothing is assigned. An ID that matches no actor also leaves the slot
		// EMPTY from Reset.
		if (Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[this.slotIndex] != 0L)
		{
			DnActor dnActor = CSmartList<DnActor>.FindFromUniqueID(Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[this.slotIndex]);
			if (dnActor != null)
			{
				this.SetActor(dnActor);
			}
		}
	}

	public void SetActor(DnActor getActor)
	{
		// A null actor is ignored, leaving both state and actor unchanged.
		if (getActor == null)
		{
			return;
		}
		this.actor = getActor;
		this.SetState(PvPMainMenuUI_SelectedCharSlot.State.FULL);
	}

	public void Reset()
	{
		// Disp runs inside SetState, so the EMPTY branch draws before actor is cleared; that
		// branch does not read actor.
		this.SetState(PvPMainMenuUI_SelectedCharSlot.State.EMPTY);
		this.actor = null;
		this.CharacterView.SetActive(false);
		this.SPR_ArrowIcon.enabled = true;
	}

	public void SetState(PvPMainMenuUI_SelectedCharSlot.State getState)
	{
		this.state = getState;
		this.Disp();
	}

	public void Disp()
	{
		if (this.state == PvPMainMenuUI_SelectedCharSlot.State.EMPTY)
		{
			this.BTN_CharacterSelect.SetImg(BTN_COLOR.GREEN);
			this.BTN_CharacterSelect.SetLabel(Singleton<UIStringMng>.Instance.GetString(11207));
			this.CharInfoParent.SetActive(false);
		}
		else if (this.state == PvPMainMenuUI_SelectedCharSlot.State.FULL)
		{
			// A FULL state with no actor returns before touching any widget, keeping whatever was
			// drawn before.
			if (this.actor == null)
			{
				return;
			}
			this.BTN_CharacterSelect.SetLabel(Singleton<UIStringMng>.Instance.GetString(11207));
			// The leader icon is shown only when this slot holds the local player's own actor.
			bool enabled = this.actor.UniqueID == DnActor.s_LocalActor.UniqueID;
			this.SPR_LeaderIcon.enabled = enabled;
			this.BTN_CharacterSelect.SetActive(true);
			this.BTN_CharacterSelect.SetImg(BTN_COLOR.RED);
			this.BTN_CharacterSelect.SetLabel(Singleton<UIStringMng>.Instance.GetString(11156));
			this.CharInfoParent.SetActive(true);
			this.LBL_CharacterNickName.text = this.actor.CharNickName;
			this.LBL_Level.text = this.actor.State.Level.ToString();
			// Groups digits, so a BattlePoint of 1234567 shows as "1,234,567" in a culture that
			// uses commas.
			this.LBL_AttackPower.text = string.Format("{0:#,0}", this.actor.BattlePoint);
			this.SPR_ArrowIcon.enabled = false;
			this.CharacterView.SetActive(true);
			this.CharacterView.SetRenderTarget(this.actor.gameObject, null);
		}
	}

	private void OnSelect()
	{
		if (this.state == PvPMainMenuUI_SelectedCharSlot.State.FULL)
		{
			// The manager expects 1-based slot numbers, so slotIndex 0 is sent as 1.
			this.OnUnSelectedCharacter((byte)(this.slotIndex + 1));
		}
		else
		{
			PvPCharSelectPopUI pvPCharSelectPopUI = MonoSingleton<UIManager>.instance.OpenUI(UIList.PvPCharSelectPopUI) as PvPCharSelectPopUI;
			pvPCharSelectPopUI.SetDelegate(new PvPCharSelectPopUI.SelectCharacterDelegate(this.OnSelectedCharacter));
		}
	}

	private void OnSelectedCharacter(CharDragItem item)
	{
		this.OnReqChar_PVPAddChar(item.actor.UniqueID, (byte)(this.slotIndex + 1));
	}

	private void OnUnSelectedCharacter(byte index)
	{
		// A character ID of 0 asks to clear this slot, matching Init treating 0 as empty.
		this.OnReqChar_PVPAddChar(0L, (byte)(this.slotIndex + 1));
	}

	public void OnReqChar_PVPAddChar(long characterUniqueID, byte index)
	{
		this.myManager.OnReqChar_PVPAddChar(characterUniqueID, index);
	}
}

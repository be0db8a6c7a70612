/*
 * Runs a three-slot tag-team selection panel. Open wraps each character in the player's list,
 * saving its local transform, moving it to the "gui" layer and shifting it along x. It then clears
 * every slot and refills the slots from the unique IDs stored in PvPTask. SetActor shows a chosen
 * actor in a slot's character view, and the query methods read mSelectedActorList by slot or by
 * actor. UnInit puts back each wrapped actor's saved transform and layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class TagInfoUI : MonoBehaviour	
{
	/// <summary>
	/// Holds one actor plus the local position, rotation and scale captured in SetActor. IsInit is
	/// true only from a successful SetActor until RestoreDefault.
	/// </summary>
	private class DnTagActorInfo
	{
		private bool			init				= false;
		private DnActor			actor				= null;
		private Vector3			pos					= Vector3.zero;
		private Quaternion		rot					= Quaternion.identity;
		private Vector3			scale				= Vector3.zero;
		
		public Vector3 Pos
		{
			get { return pos; }
		}
		
		public DnActor Actor
		{
			get { return actor; }
		}
		
		public string ActorDesc
		{
			// Builds text such as "Lv.30 " followed by the class name, so actor must be set.
			get { return "Lv." + actor.State.Level + " " + DnGameAttribute.ActorType2String((DnActorState.ActorType)actor.State.ClassID); }
		}
		
		/// <summary>
		/// Gives the actor's position in the player's character list by unique ID, or -1 when there
		/// is no actor or no match.
		/// </summary>
		public int ActorIndex
		{
			get
			{
				if (null == actor)
					return -1;
				
				for (int i = 0; i < Task<PlayerTask>.Instance.listCharacters.Count; ++i)
				{
					if (actor.UniqueID == Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique)
						return i;
				}
				return -1;
			}
		}
		
		public bool IsInit
		{
			get { return init; }
		}
		
		public void SetActor(DnActor kActor)
		{
			// Unity's object test makes this false for null or destroyed actors, and then init is
			// false.
			if (kActor)
			{
				init		= true;
				actor		= kActor;
				pos			= actor.trans.localPosition;
				rot			= actor.trans.localRotation;
				scale		= actor.trans.localScale;
				SundriesFunc.ChangeLayer(actor.gameObject, "gui");
			}
			else
				init		= false;
		}

		public void SetPos(Vector3 pos)
		{
			if (actor)
				actor.trans.localPosition = pos;
		}
		
		public void RestoreDefault()
		{
			if (actor)
			{
				init						= false;
				actor.trans.localPosition	= pos;
				actor.trans.localRotation	= rot;
				actor.trans.localScale		= scale;
				// The local actor is left in the "gui" layer and only other actors go back to
				// "player".
				if (actor.UniqueID != DnActor.s_LocalActor.UniqueID)
					SundriesFunc.ChangeLayer(actor.gameObject, "player");
			}
		}
	}	

	/// <summary>
	/// Per-slot widgets, each array fixed at three entries and filled in Awake.
	/// </summary>
	private UILabel[] 						mCharIndex						= new UILabel[3];
	private UILabel[]						mCharInfo						= new UILabel[3];
	private UILabel[]						mCharBackgroundLabel			= new UILabel[3];
	private CharInfoCharacterView[]			mCharView						= new CharInfoCharacterView[3];
	
	private UISprite[]						mCharBackground1				= new UISprite[3];
	private UISprite[]						mCharBackground2				= new UISprite[3];
	private UISprite[]						mCharBackground3				= new UISprite[3];

	private List<DnTagActorInfo>			mActorList						= new List<DnTagActorInfo>();
	/// <summary>
	/// Each entry is either a shared reference to an mActorList entry or an empty placeholder whose
	/// IsInit is false.
	/// </summary>
	private DnTagActorInfo[]				mSelectedActorList				= new DnTagActorInfo[PvPUtil.PVP_TAG_MEMBER_COUNT];
	
	/// <summary>
	/// Finds "SelectCharacter1", "SelectCharacter2" and so on. It fills every slot with a
	/// placeholder so the queries never read a null entry, then shows every slot as unselected.
	/// </summary>
	private void Awake()
	{
		GameObject[] kCharGO			= new GameObject[PvPUtil.PVP_TAG_MEMBER_COUNT];
		for (int i = 0; i < PvPUtil.PVP_TAG_MEMBER_COUNT; ++i)
		{
			kCharGO[i]					= SundriesFunc.FindChildObject(gameObject, "SelectCharacter" + (i + 1));
			
			mCharIndex[i]				= SundriesFunc.GetComponentInChildren<UILabel>(kCharGO[i], "Label_CharIndex");
			mCharInfo[i]				= SundriesFunc.GetComponentInChildren<UILabel>(kCharGO[i], "Label_Info");
			mCharBackgroundLabel[i] 	= SundriesFunc.GetComponentInChildren<UILabel>(kCharGO[i], "Label_Select");
			mCharView[i]				= SundriesFunc.GetComponentInChildren<CharInfoCharacterView>(kCharGO[i], "CharacterView");
			mCharView[i].InitWithTextureSize(136, 184, 35.0f);
			mSelectedActorList[i] 		= new DnTagActorInfo();			
			
			mCharBackground1[i]			= SundriesFunc.GetComponentInChildren<UISprite>(kCharGO[i], "BackBoard1");
			mCharBackground2[i]			= SundriesFunc.GetComponentInChildren<UISprite>(kCharGO[i], "BackBoard2");
			mCharBackground3[i]			= SundriesFunc.GetComponentInChildren<UISprite>(kCharGO[i], "BackBoard3");

			SelectCharacter(i, false);
		}
	}
	
	/// <summary>
	/// mSelectedActorList points at these same objects, so once RestoreDefault clears init,
	/// GetRegisteredCharacterCount returns 0.
	/// </summary>
	public void UnInit()
	{
		for (int i = 0; i < mActorList.Count; ++i)
		{
			mActorList[i].RestoreDefault();
		}
		mActorList.Clear();
	}
	
	private void InitActorList()
	{
		// The old entries are dropped without RestoreDefault, so if UnInit was not called, the
		// transforms captured next already include the earlier offset.
		mActorList.Clear();
		for (int i = 0; i < Task<PlayerTask>.Instance.listCharacters.Count; ++i)
		{
			DnTagActorInfo kActor		= new DnTagActorInfo();
			kActor.SetActor(CSmartList<DnActor>.FindFromUniqueID(Task<PlayerTask>.Instance.listCharacters[i].CharacterUnique));
			Vector3 pos					= kActor.Pos;
			// Spreads characters apart, so the character at list index 2 moves 200 units right of
			// its saved local x.
			pos							= new Vector3(pos.x + (i * 100), pos.y, pos.z);
			kActor.SetPos(pos);
			mActorList.Add(kActor);
		}
	}
	
	/// <summary>
	/// Matches by UniqueID, skips entries without an actor and returns null when nothing matches.
	/// kActor must not be null.
	/// </summary>
	private DnTagActorInfo GetActorFromList(DnActor kActor)
	{
		for (int i = 0; i < mActorList.Count; ++i)
		{
			if (mActorList[i].Actor != null && mActorList[i].Actor.UniqueID == kActor.UniqueID)
				return mActorList[i];
		}
		return null;
	}

	/// <summary>
	/// Passing false does nothing. No close handling happens here.
	/// </summary>
	public void Open(bool IsOpen)
	{
		if (IsOpen == false)
			return;

		InitActorList();

		for (int i = 0; i < PvPUtil.PVP_TAG_MEMBER_COUNT; ++i)
		{
			SelectCharacter(i, false);	
		}

		LoadSavedCharacters();
	}

	/// <summary>
	/// When Selected is true, it shows the index, info and view widgets, hides "Label_Select" and
	/// shows BackBoard2. BackBoard1 and BackBoard3 stay visible and only swap sprites. A negative
	/// Index is not checked.
	/// </summary>
	private void SelectCharacter(int Index, bool Selected)
	{
		if (Index >= 3)
		{
			Debug.LogError("TagInfoUI's Index is over 3 !!!");
			return;
		}

		mCharIndex[Index]				.gameObject.SetActiveRecursively(Selected);
		mCharInfo[Index]				.gameObject.SetActiveRecursively(Selected);
		mCharBackgroundLabel[Index]		.gameObject.SetActiveRecursively(!Selected);
		mCharView[Index]				.gameObject.SetActiveRecursively(Selected);

		mCharBackground1[Index]			.gameObject.active = true;
		mCharBackground2[Index]			.gameObject.active = Selected;
		mCharBackground3[Index]			.gameObject.active = true;

		string SelectedSpriteBG1 = "common_WinBase_07";
		string SelectedSpriteBG3 = "Pvp_Tag_Number_T";

		if (!Selected)
		{
			SelectedSpriteBG1 = "common_WinBase_06";
			SelectedSpriteBG3 = "Pvp_Tag_Number_N";
		}

		mCharBackground1[Index].spriteName = SelectedSpriteBG1;
		mCharBackground3[Index].spriteName = SelectedSpriteBG3;

	}

	/// <summary>
	/// For each slot, it looks for a wrapped actor whose ID equals the stored ID. A stored 0 marks
	/// an empty slot and never matches.
	/// </summary>
	private void LoadSavedCharacters()
	{
		for(int SelectIndex = 0; SelectIndex < (int)PvPUtil.PVP_TAG_MEMBER_COUNT; ++SelectIndex)
		{
			for (int ActorListIndex = 0; ActorListIndex < mActorList.Count; ++ActorListIndex)
			{
				if (mActorList[ActorListIndex].IsInit)
				{
					if ( Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[SelectIndex] != 0 &&
							Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[SelectIndex] == mActorList[ActorListIndex].Actor.UniqueID)
					{
						mSelectedActorList[SelectIndex] = mActorList[ActorListIndex];

						SetActor(SelectIndex, mSelectedActorList[SelectIndex].Actor);
					}
				}
			}
		}
		
		// Logs every stored ID, including zeros.
		for (int i = 0; i < Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs.Length; ++i)
		{
			Debug.Log("LoadSavedCharacters : playerTagMatchCharacterUniqueIDs[" + i + "] = " + Task<PvPTask>.Instance.playerTagMatchCharacterUniqueIDs[i]);
		}
	}
	
	/// <summary>
	/// Passing null replaces the slot with a fresh placeholder and shows it unselected.
	/// </summary>
	public void SetActor(int Index, DnActor kActor)
	{
		if (Index >= 3)
		{
			Debug.LogError("TagInfoUI's Index is over 3 !!!");
			return;
		}
		
		if (null == kActor)
		{
			mSelectedActorList[Index] = new DnTagActorInfo();
			
			SelectCharacter(Index, false);
			return;
		}

		// The slot is switched to its selected look before the lookup. If the lookup fails, the
		// slot shows as selected but mSelectedActorList is left unchanged.
		SelectCharacter(Index, true);
		     
		DnTagActorInfo kActorInfo		= GetActorFromList(kActor);
		if (null == kActorInfo)
		{
			Debug.LogError("GetActorFromList return null !!!");
			return;
		}
		
		mCharView[Index].SetActor(kActorInfo.Actor);

		mCharInfo[Index].text			= kActorInfo.ActorDesc;
		// Shows a 1-based position, so list index 0 shows "1" and an ActorIndex of -1 shows "0".
		mCharIndex[Index].text			= (kActorInfo.ActorIndex + 1).ToString();
		
		mCharView[Index].SetCameraPosLookAtOffset(new Vector3(2.0f, 1.1f, -1.0f), new Vector3(0.0f, 0.5f, 0.0f));
		
		mSelectedActorList[Index]		= kActorInfo;
	}
	
	/// <summary>
	/// Counts the slots whose info is initialised. Placeholders and restored entries are not
	/// counted.
	/// </summary>
	public int GetRegisteredCharacterCount()
	{
		int ret							= 0;
		for (int i = 0; i < PvPUtil.PVP_TAG_MEMBER_COUNT; ++i)
		{
			if (mSelectedActorList[i] != null &&
				mSelectedActorList[i].IsInit == true)
				++ret;
		}
		return ret;
	}
	
	/// <summary>
	/// A null actor returns 0, the same value as slot 0. An actor with no slot returns -1.
	/// </summary>
	public int GetRegisteredCharacterIndex(DnActor kActor)
	{
		if (null == kActor)
		{
			Debug.LogError("GetRegisteredCharacterIndex's kActor is null !!!");
			return 0;
		}
			
		for (int i = 0; i < PvPUtil.PVP_TAG_MEMBER_COUNT; ++i)
		{
			if (mSelectedActorList[i] != null &&
				mSelectedActorList[i].IsInit == true &&
				mSelectedActorList[i].Actor.UniqueID == kActor.UniqueID)
				return i;
		}
		return -1;
	}
	
	public DnActor GetRegisteredCharacterActor(int Index)
	{
		if (Index < 0 || Index >= PvPUtil.PVP_TAG_MEMBER_COUNT)
		{
			Debug.LogError("GetRegisteredCharacterActor's Index is not valid !!!");
			return null;
		}

		// Relies on Awake having filled every slot with a non-null entry.
		if (mSelectedActorList[Index].IsInit == true)
			return mSelectedActorList[Index].Actor;
		else
			return null;
	}
	
	public bool CheckRegisteredCharacterByIndex(int Index)
	{
		if (Index < 0 || Index >= 3)
		{
			Debug.LogError("CheckRegisteredCharacterIndex's Index is not valid !!!");
			return false;
		}
			
		if (mSelectedActorList[Index].IsInit == true)
			return true;

		return false;
	}
	
	/// <summary>
	/// Each pass makes the same call, so the result is just whether
	/// GetRegisteredCharacterIndex(kActor) differs from -1.
	/// </summary>
	public bool CheckRegisteredCharacterByActor(DnActor kActor)
	{
		if (null == kActor)
		{
			Debug.LogError("GetRegisteredCharacterIndex's kActor is null !!!");
			return false;
		}
		
		for (int i = 0; i < PvPUtil.PVP_TAG_MEMBER_COUNT; ++i)
		{
			if (GetRegisteredCharacterIndex(kActor) != -1)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true only when both slots hold actors and their unique IDs differ. An out-of-range
	/// index logs an error and yields null, so the result is false.
	/// </summary>
	public bool CheckSwapRegisteredCharacter(int oldIdx, int newIdx)
	{
		DnActor oldSelectedActor = GetRegisteredCharacterActor(oldIdx);
		DnActor newSelectedActor = GetRegisteredCharacterActor(newIdx);
		
		if(oldSelectedActor != null &&
			newSelectedActor != null &&
			 oldSelectedActor.UniqueID != newSelectedActor.UniqueID)
			 return true;

		return false;
	}
}

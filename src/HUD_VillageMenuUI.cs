/*
 * Runs the village's slide-out menu. OnUpdateButtonHidden builds one button for each uihidden
 * table row that the current village level unlocks, and wires it by type name to an OnClick
 * handler on this object. Most handlers open their screen and then toggle the menu closed through
 * OnClickOpen. A TweenPosition slides the panel, and the static onOpenUIE event fires when an
 * opening slide finishes. Start builds the buttons and toggles the menu open.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Map;

public class HUD_VillageMenuUI : MonoBehaviour 
{
	private UITable					mTable;
	private GameObject				mVillageItemObj;

	private bool					mbShow = false;
	private TweenPosition			mtpAni;

	/// <summary>
	/// Starts at 1 so values match the _Type column of the uihidden table; the names become the
	/// OnClick handler names.
	/// </summary>
	public enum VILLAGEBUTTON_TYPE
	{
		Deco = 1,
		Cast,
		Event,
		Farm,
		Gacha,
		Exchange,
		PVP,
	}

	/// <summary>
	/// Set by Awake to the most recently awakened menu.
	/// </summary>
	public static HUD_VillageMenuUI Instance = null;
	
	public delegate void OnOpenUIHandler();
	
	public static event OnOpenUIHandler onOpenUIE;

	void Awake()
	{
		Instance = this;

		mTable = SundriesFunc.GetComponent<UITable>(gameObject);
		mVillageItemObj = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/HUD_VillageMenuItem" );
		mtpAni = SundriesFunc.GetComponent<TweenPosition>(gameObject);
	}
	
	void Start () 
	{
		OnUpdateButtonHidden();
		OnClickOpen();
	}

	void Update () 
	{
		// Outside both farm cameras a shown menu is closed at once, so it stays open only in farm
		// view.
		if( !DnCamera.IsActive<DnFarmCamera>() && !DnCamera.IsActive<DnFarmFreeCamera>() && mbShow)
			OnClickOpen();
	}

	void OnClickCast()
	{
		DnStructureBase BaseObject = DnStructureBase.Find(DnStructureBase.StructureType.House, DnStructureBase.HouseType.Smith, -1);
		// Unity's bool conversion treats a missing or destroyed structure as false.
		if (false == (bool)BaseObject)
		{
			return;
		}

		// A smith at level 0 does nothing and leaves the menu open.
		if (0 == BaseObject.level)
		{
			return;
		}

		// Opens the inventory and cast screens together, and only when the cast screen is not
		// already active.
		if (null != CastUI.Instance && false == DnGUITools.IsActive(CastUI.Instance.gameObject))
		{
			CharacterUI.Instance.Open( CharacterUI.Type._Inventory, DnActor.s_LocalActor, false, false, true );
			CastUI.Instance.Open();
		}

		OnClickOpen();
	}
	
	void OnClickFarm()
	{
		DnStructureBase BaseObject = DnStructureBase.Find(DnStructureBase.StructureType.House, DnStructureBase.HouseType.Farm, -1);

		if (false == (bool)BaseObject)
		{
			return;
		}

		foreach( DnNourishBase NourishObject in BaseObject.NourishChild )
		{
			// Opens the farm UI for every child that is built, idle and whose PossibleGrowElement
			// is NONE.
			if(	Grow_Element.NONE == NourishObject.PossibleGrowElement && 
				0 < NourishObject.level && 
				DnNourishBase.FSM.IDLE == NourishObject.state )
			{
				NourishObject.OpenFarmBaseUI();
			}
		}
		OnClickOpen();
	}
	
	void OnClickEvent()
	{
		OnClickOpen();
	}

	void OnClickExchange()
	{
		if( null != ExchangeUI.Instance )
			ExchangeUI.Instance.Open();

		OnClickOpen();
	}

	void OnClickGacha()
	{
		GachaStoreUI.Instance.OpenUI( true );

		OnClickOpen();
	}

	void OnClickDeco()
	{
		DnStructureBase BaseObject = DnStructureBase.Find(DnStructureBase.StructureType.House, DnStructureBase.HouseType.JobCenter, -1);
		if (null != BaseObject)
			FarmBaseUI.Instance.OpenUI(BaseObject, DnStructureBase.TabGroupType.Deco);

		OnClickOpen();
	}

	public void OnUpdateButtonHidden()
	{
		// Clears earlier buttons first, so repeated calls rebuild the list instead of duplicating
		// it.
		DnGUITools.ClearChildren(mTable.gameObject);

		EtTable theuihidden = Singleton<DnTableMng>.Instance.GetTable("uihidden");

		IEnumerable<ITableHeader> existingItems = theuihidden.GetItemList();
		foreach (THuihidden theItem in existingItems) 
		{
			if( ( int )Task<VillageTask>.Instance.VillageLevel < theItem._VillageLevel )
				continue;

			// PVP rows are never shown here, whatever the level.
			if( ( int )VILLAGEBUTTON_TYPE.PVP == theItem._Type )
				continue;

			GameObject objPermutationUI = DnGUITools.AddChildItem(mTable.gameObject, mVillageItemObj, null);
			if( null == objPermutationUI ) 
				continue;

			UIButtonMessage buttonmessage = SundriesFunc.GetComponent<UIButtonMessage>(objPermutationUI);
			if( null == buttonmessage )
				continue;

			buttonmessage.target = gameObject;
			// Example: _Type 2 maps to Cast, so a press calls OnClickCast on this object.
			buttonmessage.functionName = string.Format("OnClick{0}", (VILLAGEBUTTON_TYPE)theItem._Type);

			HUD_VillageMenuItem menuitem = SundriesFunc.GetComponent<HUD_VillageMenuItem>(objPermutationUI);
			if( null == menuitem)
				continue;

			menuitem.name = ((HUD_VillageMenuUI.VILLAGEBUTTON_TYPE)theItem._Type).ToString();
			menuitem.SetDate((HUD_VillageMenuUI.VILLAGEBUTTON_TYPE)theItem._Type);

			Vector3 pos = objPermutationUI.transform.localPosition;
			// Places each button at z -40 in local space.
			pos.z = -40f;
			objPermutationUI.transform.localPosition = pos;
		}

		// Asks the table to lay out the new children.
		mTable.repositionNow = true;
	}

	void OnClickOpen()
	{
		// Toggles the menu, so calling it while open closes it and plays the slide back.
		mbShow = !mbShow;
		mtpAni.Play(mbShow);
	}

	void OnPositionAniFinished(UITweener tween)
	{
		// A factor of 0 means the closing slide finished, so the event fires only after an opening
		// slide.
		if(0.0f >= tween.tweenFactor )
			return;

		if (onOpenUIE != null)
			onOpenUIE();
	}

	public void SetActiveMenu(bool myVillag)
	{
		GameObject root = SundriesFunc.FindChildObject(gameObject, "root");
		if (null != root)
		{
			DnGUITools.SetActiveEnabled(root, myVillag, true, myVillag);
		}
	}

	public bool IsOpen()
	{
		return mbShow;
	}

	public void Open( bool bShow )
	{
		// Unlike OnClickOpen, this sets the state outright and plays the slide even if the menu is
		// already in that state.
		mbShow = bShow;
		mtpAni.Play(mbShow);
	}
}

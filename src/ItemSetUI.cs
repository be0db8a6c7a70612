/*
 * Builds the two-tab item set panel. Init chooses between two kinds of set. A costume set fills
 * only the right tab, with its back, mask and hat parts. An item set fills the left tab with one
 * block per bonus tier and the right tab with its weapon and armour parts. Each panel is stacked
 * top-down from prefab instances, and mLeftSize or mRightSize keeps the running negative y offset
 * that the tab handlers later turn into the background height. InitLeftInfo must run before
 * InitRightInfo, because the right panel's title reads the set count and maximum it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSetUI : MonoBehaviour
{

	GameObject	mLeftInfo;
	GameObject	mRightInfo;

	DnItem		mItem;

	UICheckbox mLeftBtn;
	UICheckbox mRightBtn;

	GameObject mLeftEntityPref;
	GameObject mRightEntityPref;

	UISlicedSprite		mBG;	// 배경
	UISlicedSprite		mBG_Frame;	// 배경 테투리
	UILabel				mSetNameLabel;		// 세트 이름

	/// <summary>
	/// Running y offset for the next entity, 0 or negative; each entity moves it down by its height
	/// plus a gap of 10.
	/// </summary>
	float mLeftSize;
	float mRightSize;

	int mSetCount;				// 셋트의 갯수
	int mMaxSetCount;			// 셋트의 최고 갯수

	void Awake()
	{
		mLeftInfo = SundriesFunc.FindChildObject(gameObject, "LeftInfo");
		mRightInfo = SundriesFunc.FindChildObject(gameObject, "RightInfo");
		mLeftBtn = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "_LeftBtn", false);
		mRightBtn = SundriesFunc.GetComponentInChildren<UICheckbox>(gameObject, "_RightBtn", false);

		mBG = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "BG", false);
		mBG_Frame = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "BG_Frame", false);
		mSetNameLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SetNameLabel", false);

		mLeftEntityPref		= Singleton<EtResMng>.Instance.Load<GameObject>("UI/ItemSetLeftInfoEntity", false);
		mRightEntityPref	= Singleton<EtResMng>.Instance.Load<GameObject>("UI/ItemSetLeftInfoEntity2", false);
	}

	public void Init(DnItem kItem)
	{
		mItem = kItem;

		// A null item or a set ID of 0 hides the whole panel and returns with the earlier contents
		// left in place.
		if(mItem == null || mItem.m_SetId == 0)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}

		//	코스튬 셋트 정보
		if( kItem.CheckCostumeSet() == true )
		{
			THcostumeset stCostumeSetItem = Singleton<DnTableMng>.Instance.GetItem<THcostumeset>( mItem.m_SetId, false );
			if( stCostumeSetItem != null )
			{
				mSetCount = DnActor.s_LocalActor.PartsBody.CostumeSet.GetEquipedCostumeItemCount( kItem );
				// Costume sets show a fixed maximum of 3, matching the back, mask and hat parts
				// that InitRightCostumeSetInfo checks.
				mMaxSetCount = 3;

				InitRightCostumeSetInfo( stCostumeSetItem );
			}

			// Only the right tab has content for a costume set, so the left checkbox is disabled
			// and the right one is checked, even when the costume table row is missing.
			mLeftBtn.enabled = false;
			mRightBtn.StartCheck(true);
		}
		else
		{
			THitemset kItemSetT = Singleton<DnTableMng>.Instance.GetItem<THitemset>(mItem.m_SetId, false);
			if (kItemSetT == null )
			{
				// Returns without filling either panel or checking either tab.
				Debug.LogError("Not Find ItemSet : " + mItem.m_SetId);
				return;
			}

			InitLeftInfo(kItemSetT);
			InitRightInfo(kItemSetT);

			mLeftBtn.enabled = true;
			mLeftBtn.StartCheck(true);
		}
	}

	//	코스튬 셋트 정보 
	void InitRightCostumeSetInfo( THcostumeset kCostumeSetItem )
	{
		mSetNameLabel.text = string.Format( "{0} ({1}/{2})", Singleton<UIStringMng>.Instance.GetString( kCostumeSetItem._Name ),  mSetCount, mMaxSetCount );
		DnGUITools.ClearChildren(mRightInfo);
		mRightSize = 0;

		if( kCostumeSetItem._CostumeSet_Back != 0 )
		{
			THitem stCostumeSetParts = Singleton<DnTableMng>.Instance.GetItem<THitem>( kCostumeSetItem._CostumeSet_Back, false );
			DnParts kEquipBack = DnActor.s_LocalActor.PartsBody.GetParts( DnItem.ItemSubType._Back );
			// A part counts as worn only when the equipped part's class ID equals the set's part
			// ID; an empty slot counts as not worn.
			bool bEquipSetItem = kEquipBack != null ? kEquipBack.m_nClassID == kCostumeSetItem._CostumeSet_Back : false;

			// Costume rows pass dungeon ID 0, so their rows take no clicks.
			mRightSize -= AddRightEntity( Singleton<UIStringMng>.Instance.GetString( stCostumeSetParts._Name ), bEquipSetItem, mRightSize, 0 ) + 10;
		}

		if( kCostumeSetItem._CostumeSet_Mask != 0 )
		{
			THitem stCostumeSetParts = Singleton<DnTableMng>.Instance.GetItem<THitem>( kCostumeSetItem._CostumeSet_Mask, false );
			DnParts kEquipMask = DnActor.s_LocalActor.PartsBody.GetParts( DnItem.ItemSubType._Mask );
			bool bEquipSetItem = kEquipMask != null ? kEquipMask.m_nClassID == kCostumeSetItem._CostumeSet_Mask : false;

			mRightSize -= AddRightEntity( Singleton<UIStringMng>.Instance.GetString( stCostumeSetParts._Name ), bEquipSetItem, mRightSize, 0 ) + 10;
		}

		if( kCostumeSetItem._CostumeSet_Hat != 0 )
		{
			THitem stCostumeSetParts = Singleton<DnTableMng>.Instance.GetItem<THitem>( kCostumeSetItem._CostumeSet_Hat, false );
			DnParts kEquipHat = DnActor.s_LocalActor.PartsBody.GetParts( DnItem.ItemSubType._Hat );
			bool bEquipSetItem = kEquipHat != null ? kEquipHat.m_nClassID == kCostumeSetItem._CostumeSet_Hat : false;

			mRightSize -= AddRightEntity( Singleton<UIStringMng>.Instance.GetString( stCostumeSetParts._Name ), bEquipSetItem, mRightSize, 0 ) + 10;
		}
	}

	void InitLeftInfo(THitemset kItemSetT)
	{
		DnGUITools.ClearChildren(mLeftInfo);

		// mMaxSetCount starts at 1 and grows by one for each defined tier, so tiers 2, 3 and 4
		// give 4. A tier is enabled once the equipped count reaches its number; for example, 3
		// pieces enable tiers 2 and 3 but not 4.
		mSetCount = MAItemSet.GetItemSetCount(DnActor.s_LocalActor.PartsBody, kItemSetT.TableID);
		mLeftSize = 0;
		mMaxSetCount = 1;

		if(kItemSetT._Piece2 != 0)
		{
			mLeftSize -= AddLeftEntity(2, kItemSetT._Piece2, mLeftSize, (2 <= mSetCount)) + 10;
			++mMaxSetCount;
		}
		if(kItemSetT._Piece3 != 0)
		{
			mLeftSize -= AddLeftEntity(3, kItemSetT._Piece3, mLeftSize, (3 <= mSetCount)) + 10;
			++mMaxSetCount;
		}
		if(kItemSetT._Piece4 != 0) 
		{
			mLeftSize -= AddLeftEntity(4, kItemSetT._Piece4, mLeftSize, (4 <= mSetCount)) + 10;
			++mMaxSetCount;
		}
		if(kItemSetT._Piece5 != 0) 
		{
			mLeftSize -= AddLeftEntity(5, kItemSetT._Piece5, mLeftSize, (5 <= mSetCount)) + 10;
			++mMaxSetCount;
		}
		if(kItemSetT._Piece6 != 0) 
		{
			mLeftSize -= AddLeftEntity(6, kItemSetT._Piece6, mLeftSize, (6 <= mSetCount)) + 10;
			++mMaxSetCount;
		}
	}

	float AddLeftEntity(int nIndex, int effectId, float fHeight, bool bEnable)
	{
		GameObject kObj = NGUITools.AddChild(mLeftInfo, mLeftEntityPref);

		kObj.transform.localScale = Vector3.one;
		// Places the tier block at the current offset passed in as fHeight.
		kObj.transform.localPosition = new Vector3(0, fHeight, 0);
		
		float fTotalHeight = 0;
		ItemSetEntityUI kComponent = SundriesFunc.GetComponent<ItemSetEntityUI>(kObj);
		kComponent.InitSetNum(nIndex, bEnable);

		List<string> sName = GetEffectStr(effectId);
		// InitEffect returns the block's cumulative height, so the last call's value is the height
		// of the whole block; with no effect strings it stays 0.
		for(int i = 0 ; i < sName.Count ; i++)
			fTotalHeight = kComponent.InitEffect(i, sName[i], bEnable);

		return fTotalHeight;
	}

	List<string> GetEffectStr(int nStateResultId)
	{
		List<string> sStrList = new List<string>();
		// Each stateresult row with a matching _StateResultID becomes one line. A missing result
		// logs an error and returns an empty list, leaving the tier with only its header.
		List<ITableHeader> kTHList = Singleton<DnTableMng>.Instance.Value2ItemList<int>("stateresult", "_StateResultID", nStateResultId, false, false);
		if(kTHList == null)
		{
			Debug.LogError("Not Find THstateresult ItemSet : " + nStateResultId);
			return sStrList;
		}

		foreach(THstateresult kStateT in kTHList)
		{
			string str = DnStateEffect.MakeEffectString(kStateT._Effect, (DnStateEffect.ValueType)kStateT._EffectValueType, (int)kStateT._EffectValue1, false, false, false);
			sStrList.Add(str);
		}

		return sStrList;
	}

	void InitRightInfo(THitemset kItemSetT)
	{
		mSetNameLabel.text = string.Format("{0} ({1}/{2})", Singleton<UIStringMng>.Instance.GetString(kItemSetT._Name), mSetCount, mMaxSetCount);
		DnGUITools.ClearChildren(mRightInfo);
		mRightSize = 0;

		List<string> sNameList = new List<string>();
		List<bool> bEnableList = new List<bool>();
		List<int> lstDungeonID = new List<int>();
		// -1 stands for no equipped weapon; a weapon counts as equipped when its class ID equals
		// the set's weapon type.
		int nEquipTool = DnActor.s_LocalActor.Weapon != null ? DnActor.s_LocalActor.Weapon.m_nClassID : -1;

		// Up to three weapon names are collected into parallel lists and drawn as one multi-name
		// row, with the dungeon of the first listed weapon.
		if(kItemSetT._WeaponType1 != 0)
		{
			THitem kTool = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._WeaponType1, false);
			sNameList.Add(Singleton<UIStringMng>.Instance.GetString(kTool._Name));
			bEnableList.Add(nEquipTool == kItemSetT._WeaponType1);
			lstDungeonID.Add(kItemSetT._DungeonID1);
		}
		if(kItemSetT._WeaponType2 != 0)
		{
			THitem kTool = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._WeaponType2, false);
			sNameList.Add(Singleton<UIStringMng>.Instance.GetString(kTool._Name));
			bEnableList.Add(nEquipTool == kItemSetT._WeaponType2);
			lstDungeonID.Add(kItemSetT._DungeonID2);
		}
		if(kItemSetT._WeaponType3 != 0)
		{
			THitem kTool = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._WeaponType3, false);
			sNameList.Add(Singleton<UIStringMng>.Instance.GetString(kTool._Name));
			bEnableList.Add(nEquipTool == kItemSetT._WeaponType3);
			lstDungeonID.Add(kItemSetT._DungeonID3);
		}
		if(kItemSetT._DungeonID1 != 0)
		{
			if(kItemSetT._DungeonID1 != kItemSetT._DungeonID2 || kItemSetT._DungeonID1 != kItemSetT._DungeonID2)
				Debug.LogError("ERROR : ItemSetTable :" + mSetNameLabel.text + "에 다른 아이템의 아이디가 들어오면 에러!!");
		}

		mRightSize -= AddRightEntity(sNameList, bEnableList, mRightSize, lstDungeonID) + 10;
		// Each armour piece and accessory gets its own row with its own dungeon ID, from
		// _DungeonID4 to _DungeonID8.
		if(kItemSetT._Helmet != 0)
		{
			THitem kHelmet = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._Helmet, false);
			DnParts kEquipHelmet = DnActor.s_LocalActor.PartsBody.GetParts(DnItem.ItemSubType._Helmet);
			bool bEquip = kEquipHelmet != null ? kEquipHelmet.m_nClassID == kItemSetT._Helmet : false;
			mRightSize -= AddRightEntity(Singleton<UIStringMng>.Instance.GetString(kHelmet._Name), bEquip, mRightSize, kItemSetT._DungeonID4) + 10;
		}
		if(kItemSetT._Armor != 0)
		{
			THitem kArmor = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._Armor, false);
			DnParts kEquipArmor = DnActor.s_LocalActor.PartsBody.GetParts(DnItem.ItemSubType._Armor);
			bool bEquip = kEquipArmor != null ? kEquipArmor.m_nClassID == kItemSetT._Armor : false;
			mRightSize -= AddRightEntity(Singleton<UIStringMng>.Instance.GetString(kArmor._Name), bEquip, mRightSize, kItemSetT._DungeonID5) + 10;
		}
		if(kItemSetT._Gloves != 0)
		{
			THitem kGloves = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._Gloves, false);
			DnParts kEquipGloves = DnActor.s_LocalActor.PartsBody.GetParts(DnItem.ItemSubType._Gloves);
			bool bEquip = kEquipGloves != null ? kEquipGloves.m_nClassID == kItemSetT._Gloves : false;
			mRightSize -= AddRightEntity(Singleton<UIStringMng>.Instance.GetString(kGloves._Name), bEquip, mRightSize, kItemSetT._DungeonID6) + 10;
		}
		if(kItemSetT._Ring != 0)
		{
			THitem kRing = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._Ring, false);
			// Rings and necklaces are read through GetAcc, which returns an item rather than a
			// part; the class ID comparison is the same.
			DnItem kEquipRing = DnActor.s_LocalActor.PartsBody.GetAcc(DnItem.ItemSubType._Ring);
			bool bEquip = kEquipRing != null ? kEquipRing.m_nClassID == kItemSetT._Ring : false;
			mRightSize -= AddRightEntity(Singleton<UIStringMng>.Instance.GetString(kRing._Name), bEquip, mRightSize, kItemSetT._DungeonID7) + 10;
		}
		if(kItemSetT._Necklace != 0)
		{
			THitem kNecklace = Singleton<DnTableMng>.Instance.GetItem<THitem>(kItemSetT._Necklace, false);
			DnItem kEquipNeck = DnActor.s_LocalActor.PartsBody.GetAcc(DnItem.ItemSubType._Necklace);
			bool bEquip = kEquipNeck != null ? kEquipNeck.m_nClassID == kItemSetT._Necklace : false;
			mRightSize -= AddRightEntity(Singleton<UIStringMng>.Instance.GetString(kNecklace._Name), bEquip, mRightSize, kItemSetT._DungeonID8) + 10;
		}
	}

	/// <summary>
	/// Both overloads place one prefab row at fHeight under the right panel and return the height
	/// from InitName; a dungeon ID of 0 makes the row unclickable.
	/// </summary>
	float AddRightEntity(string sName, bool bEnableName, float fHeight, int nDungeonID = 0)
	{
		GameObject kObj = NGUITools.AddChild(mRightInfo, mRightEntityPref);

		kObj.transform.localScale = Vector3.one;
		kObj.transform.localPosition = new Vector3(0, fHeight, 0);

		ItemSetEntity2UI kComponent = SundriesFunc.GetComponent<ItemSetEntity2UI>(kObj);
		return kComponent.InitName(sName, bEnableName, nDungeonID);
	}
	float AddRightEntity(List<string> sName, List<bool> bEnableName, float fHeight, List<int> lstDungeonID)
	{
		GameObject kObj = NGUITools.AddChild(mRightInfo, mRightEntityPref);

		kObj.transform.localScale = Vector3.one;
		kObj.transform.localPosition = new Vector3(0, fHeight, 0);
		
		ItemSetEntity2UI kComponent = SundriesFunc.GetComponent<ItemSetEntity2UI>(kObj);
		return kComponent.InitName(sName, bEnableName, lstDungeonID);
	}


	void OnLeftBtn(bool bCheck)
	{
		// UICheckbox.current is the tab that was toggled; its sprite switches between the _01 and
		// _02 images.
		UISlicedSprite pSprite = UICheckbox.current.GetComponentInChildren<UISlicedSprite>();
		if(bCheck == true)
		{
			pSprite.spriteName = "Set_Tap_L_02";
			
			mLeftInfo.SetActiveRecursively(true);
			mRightInfo.SetActiveRecursively(false);

			mSetNameLabel.gameObject.SetActiveRecursively(false);

			//	3.8.xx. 배경 UI Resizing
			Vector3		kScale = mBG.transform.localScale;
			// Sizes the background and frame to the left stack plus 70; for example, an mLeftSize
			// of -110 gives 180.
			kScale.y = -mLeftSize + 70;

			mBG.transform.localScale = kScale;
			mBG_Frame.transform.localScale = kScale;
		}
		else
			pSprite.spriteName = "Set_Tap_L_01";
	}

	void OnRightBtn(bool bCheck)
	{

		UISlicedSprite pSprite = UICheckbox.current.GetComponentInChildren<UISlicedSprite>();
		if(bCheck == true)
		{
			pSprite.spriteName = "Set_Tap_R_02";

			mLeftInfo.SetActiveRecursively(false);
			mRightInfo.SetActiveRecursively(true);

			mSetNameLabel.gameObject.SetActiveRecursively(true);

			//	3.8.xx. 배경 UI Resizing
			Vector3		kScale = mBG.transform.localScale;
			// The right panel also shows the set name, so its stack gets 76 of padding instead of
			// 70.
			kScale.y = -mRightSize + 76;

			mBG.transform.localScale = kScale;
			mBG_Frame.transform.localScale = kScale;
		}
		else
			pSprite.spriteName = "Set_Tap_R_01";        
	}
}

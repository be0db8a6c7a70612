/*
 * Shows one item's details in an NGUI panel and compares its stats and option effects against a
 * second, equipped item. SetItem is the entry point: it stores both items and fills the name,
 * grade, icon and up to two stat slots through OnRefreshItemInfo. It then builds the option text,
 * sets up the equip and unequip buttons, and resizes the panel around that text. The resize starts
 * from base scales and positions captured once in Awake into mlistChangeCtrl, so repeated SetItem
 * calls never compound. Update scrolls an overlong name back and forth, and while enabled the
 * panel also redraws on the "Refresh Item Info" message.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ItemDetailInfo : MonoBehaviour
{
    /// <summary>
    /// Item being shown; null until SetItem runs.
    /// </summary>
    private DnItem mItem;
    /// <summary>
    /// Item this one is compared against; when null, no diff labels or arrows are produced.
    /// </summary>
    private DnItem mEquipItem;
	private UISprite mIcon;
	private UISlicedSprite mIconBack;
	private UILabel mName;
	private UILabel mClass;
	private UILabel mRank_Type;
	/// <summary>
	/// Two stat slots; index 0 is filled first, and index 1 only when a second stat applies.
	/// </summary>
	private UILabel[] mValue = new UILabel[2];
	private UILabel[] mValueDiff = new UILabel[2];
	private UISprite[] mDmgIcon = new UISprite[2];
	private UISprite[] mDefIcon = new UISprite[2];
	private UILabel mAffixText;
	/// <summary>
	/// Each format takes an already formatted magnitude as {0}. The option variants wrap it in
	/// parentheses for the option text, and the main variants follow a stat number. Up and down
	/// differ only in markup and arrow.
	/// </summary>
	private readonly string upValueOptionStr = " ( [A1360A]▲{0}[-] )";
	private readonly string downValueOptionStr = " ( [0A4C86]▼{0}[-] )";
	private readonly string upValueMainStr = " [A1360A]▲{0}[-]";
	private readonly string downValueMainStr = " [0A4C86]▼{0}[-]";
	private UISprite mNewIcon;
	/// <summary>
	/// When true, SetItem hides the equip button whatever the item type.
	/// </summary>
	public bool lookOnly = false;
	
	private UIImageButton mEquipButton;
	private Vector3 vEquipBtnBasePos;
	private UIImageButton mUnEquipButton;
	
	private UIDraggablePanel nameDraggablePanel;
	
	/// <summary>
	/// Drives the name scroll; values outside 0..1 are clamped before use, which creates a hold at
	/// each end.
	/// </summary>
	private float nameScrollDelta    = 0.0f;
	private bool  reverse 			 = false;
	private bool  changedNameScroll  = false;


	private enum AlterType
	{
		None,
		ScalePlus,
		ScaleMinus,
		PositionPlus,
		PositionMinus
	}

	/// <summary>
	/// One transform whose y is recomputed by RefreshSize. vBase is the value captured in Awake,
	/// and eAlterType chooses whether scale or position changes and whether the amount is
	/// subtracted or added.
	/// </summary>
	private class AlterCtrl
	{
		public Transform ftTarget;
		public AlterType eAlterType;
		public Vector3 vBase;

		public AlterCtrl(Transform Target, AlterType eType, Vector3 vValue)
		{
			ftTarget = Target;
			eAlterType = eType;
			vBase = vValue;
		}
	}

	/// <summary>
	/// Filled only in Awake, so RefreshSize always works from the original values.
	/// </summary>
	private List<AlterCtrl> mlistChangeCtrl = new List<AlterCtrl>();

    void Awake()
    {
        mName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Item_Name");
		mClass = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Class_Name");
		mRank_Type = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Rank_Type");
        mAffixText = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "AffixText");

		// Icons start hidden; OnRefreshItemInfo hides the labels per item later.
		for (int i = 0; i < 2; ++i)
		{
			mValue[i] = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Value" + (i + 1));
			mValueDiff[i] = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Value_Diff" + (i + 1));
			mDmgIcon[i] = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "DamageIcon" + (i + 1));
			mDefIcon[i] = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "DefenceIcon" + (i + 1));

			if (mDmgIcon[i])
				mDmgIcon[i].enabled = false;
			if (mDefIcon[i])
				mDefIcon[i].enabled = false;
		}
		
		mNewIcon		= SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "NewIcon");
        mEquipButton	= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Equip");
		if (null != mEquipButton)
		{
			vEquipBtnBasePos = mEquipButton.transform.localPosition;
			// The label is read from the button object itself, not from a child; SetItem writes
			// the button caption into it.
			lblEquipBtnName = SundriesFunc.GetComponent<UILabel>(mEquipButton.gameObject);
		}
        
		mItem = null;
		mEquipItem = null;
		
		
		if (mClass)
		{
			// Kept so that a class label tinted for a mismatched class can be restored when a
			// matching item is shown.
			mClassTextColor = mClass.color;
		}
		
		mIcon			= SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Icon");

		mIconBack = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "IconBack");
		if (null != mIconBack)
		{
			mIconBack.color = DnGameAttribute.fontColor[(int)UILabel.Effect.None];
		}
        
        mUnEquipButton = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "UnEquipButton");

        // mName is dereferenced here without a check, so it must have been found.
        nameDraggablePanel = NGUITools.FindInParents<UIDraggablePanel>(mName.gameObject);
		
		UISprite kBG = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SlicedSprite (bg)");
		if (null != kBG)
		{
			// The background's original height is the reference that RefreshSize subtracts the
			// text height from.
			mfBaseTextBGScaleY = kBG.transform.localScale.y;
        }

        if (kBG != null)
        {
            mlistChangeCtrl.Add(new AlterCtrl(kBG.transform, AlterType.ScaleMinus, kBG.transform.localScale));
        }

        UISprite kLine = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SlicedSprite (line)");
        if (kLine != null)
        {
            mlistChangeCtrl.Add(new AlterCtrl(kLine.transform, AlterType.ScaleMinus, kLine.transform.localScale));
        }
        
		UISprite kWin = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SlicedSprite (win)");
		if (null != kWin)
		{
			mlistChangeCtrl.Add(new AlterCtrl(kWin.transform, AlterType.ScaleMinus, kWin.transform.localScale));
		}
		
		UISprite kWinBG = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SlicedSprite (win_bg)");
		if (null != kWinBG)
		{
			mlistChangeCtrl.Add(new AlterCtrl(kWinBG.transform, AlterType.ScaleMinus, kWinBG.transform.localScale));
		}

        // The root moves up by the same amount the ScaleMinus targets shrink.
        Transform kPosRoot = SundriesFunc.GetComponentInChildren<Transform>(gameObject, "UpdatePosRoot");
        if (null != kPosRoot)
        {
            mlistChangeCtrl.Add(new AlterCtrl(kPosRoot, AlterType.PositionPlus, kPosRoot.localPosition));
        }
	}
    
	/// <summary>
	/// Requires a non-null item and existing mClass, mAffixText and mRank_Type. The option text
	/// must be written before RefreshSize, because RefreshSize measures it.
	/// </summary>
	public void SetItem(DnItem item, DnItem equipItem)
	{
		mItem = item;
		mEquipItem = equipItem;

		List<DnActorState.ActorType> permitClass =  DnItem.GetPermitClass(mItem.m_nClassID);
		
		// The class label appears only when exactly one class may use the item. It takes the
		// level-limit colors when that class differs from the local actor's.
		if (permitClass.Count == 1)
		{
			mClass.enabled = true;
			mClass.text = DnGameAttribute.ActorType2String( permitClass[0] );
			
			if (DnActor.s_LocalActor.State.actorType != permitClass[0])
			{
				mClass.color = DnGameAttribute.fontColor_LevelLimit;
				mClass.effectStyle = UILabel.Effect.Outline;
				mClass.effectColor = DnGameAttribute.fontColor_LevelLimit_Outline;
			}
			else
			{
				mClass.color = mClassTextColor;
				mClass.effectStyle = UILabel.Effect.None;
			}
		}
		else
			mClass.enabled = false;
		
		OnRefreshItemInfo();
		CalcDiffOptionDescription(mItem, mEquipItem);
		
		if (mEquipButton)
		{
			// Default caption; the usable non-equipment types below overwrite it with a different
			// string.
			lblEquipBtnName.text = Singleton<UIStringMng>.Instance.GetString(4659);
			
			bool isEquipComponent = false;
			// Equipment gets the button only if the local actor's class is permitted. Among the
			// other types only the four listed get it; every other type hides the button.
			if( DnItem.IsEquipItem( mItem.m_ItemType ) )
			{
				if( DnItem.CheckPermitClass( mItem.m_nClassID, DnActor.s_LocalActor.State.actorType ) )
					isEquipComponent = true;
			}
			else
			{
				switch(mItem.m_ItemType)
				{
				case DnItem.ItemType._RandomBox:
				case DnItem.ItemType._CharacterColor:
				case DnItem.ItemType._ItemColor:
				case DnItem.ItemType._GoblinEgg:
					lblEquipBtnName.text = Singleton<UIStringMng>.Instance.GetString(4657);
					isEquipComponent = true;
					break;
				}
			}
			if( lookOnly == true )
				mEquipButton.gameObject.SetActiveRecursively( false );
			else
				mEquipButton.gameObject.SetActiveRecursively( isEquipComponent );
		}
		
		if (mNewIcon != null)
		{
			mNewIcon.enabled = false;
			// The new marker shows only while the inventory still flags this item's unique ID as
			// new.
			if (Task<PlayerTask>.Instance.Inventory.IsNewItem(mItem.UniqueID))
			{
				mNewIcon.enabled = true;
			}
		}

        if (mUnEquipButton)
        {
            UILabel kBtnNameLabel = SundriesFunc.GetComponentInChildren<UILabel>(mUnEquipButton.gameObject, null);

            // The button can be clicked only when the slot UI shows the local actor. For any other
            // actor the caption changes and the collider is turned off, so clicks do nothing.
            if (CharacterItemSlotUI.Instance.GetCurrentActor() == DnActor.s_LocalActor)
            {
                if (kBtnNameLabel)
                {
                    kBtnNameLabel.text = Singleton<UIStringMng>.Instance.GetString(6456);
                }

                mUnEquipButton.collider.enabled = true;
            }
            else
            {
                if (kBtnNameLabel)
                {
                    kBtnNameLabel.text = Singleton<UIStringMng>.Instance.GetString(6177);
                }

                mUnEquipButton.collider.enabled = false;
            }
        }

		RefreshSize();
		RefreshBtnPosition();
	}

	/// <summary>
	/// Without an equipped item the option descriptions are joined with newlines. With one, each
	/// property of the item is matched by state against the equipped item's properties, and matched
	/// lines get an arrow plus the size of the difference. Expects optionDesc to hold an entry for
	/// every index of PropertyList.
	/// </summary>
	private void CalcDiffOptionDescription(DnItem item, DnItem equipItem)
	{
		Debug.LogWarning(string.Format( "{0} {1}", item.name, item.m_nClassID ));
		StringBuilder strResult = new StringBuilder();

		if( equipItem == null )
		{
			foreach (var desc in item.optionDesc)
			{
				if (strResult.Length == 0)
				{
					strResult.Append(desc);
				}
				else
				{
					strResult.Append("\n");
					strResult.Append(desc);
				}
			}
		} else
		{
			for (int i = 0; i < item.stateEffectPropertyGroup.PropertyList.Count; ++i)
			{
				DnStateEffect.Property itemProperty =
					item.stateEffectPropertyGroup.PropertyList[i];

				// 현재 장착 중인 아이템 중 itemProperty와 동일한 state 효과가 있는지 검사
				DnStateEffect.Property equipProperty =
					equipItem.stateEffectPropertyGroup.PropertyList.Find(delegate(DnStateEffect.Property p) { return p.state == itemProperty.state; });

				if (equipProperty != null)
				{
					if (strResult.Length == 0)
					{
						strResult.Append(item.optionDesc[i]);
					}
					else
					{
						strResult.Append("\n");
						strResult.Append(item.optionDesc[i]);
					}

					// Example: item value1 15.0 against equipped 10.0 passes 5 and appends the up
					// format; 10.0 against 15.0 passes -5 and uses the down format. The cast to
					// int truncates fractional differences.
					string valueString = DnStateEffect.MakeEffectString(
						itemProperty.state,
						itemProperty.valueInfo.valueType,
						(int)(itemProperty.valueInfo.value1 - equipProperty.valueInfo.value1),
						true, false, false);

					// Differences within ±0.001 append no arrow, so equal values show only the
					// plain description.
					if (itemProperty.valueInfo.value1 - equipProperty.valueInfo.value1 > 0.001f)	// itemProperty가 더 큰 경우
					{
						strResult.Append(string.Format(upValueOptionStr, valueString));
					}
					else if (itemProperty.valueInfo.value1 - equipProperty.valueInfo.value1 < -0.001f)	// equipProperty가 더 큰 경우
					{
						strResult.Append(string.Format(downValueOptionStr, valueString));
					}
				}
				else	// 동일한 state 효과가 없다면 그냥 설명만 뿌림
				{
					if (strResult.Length == 0)
					{
						strResult.Append(item.optionDesc[i]);
					}
					else
					{
						strResult.Append("\n");
						strResult.Append(item.optionDesc[i]);
					}
				}
			}
		}

		// If nothing was produced, as for an item with no options, the item's general description
		// is shown instead.
		if (strResult.Length == 0)
		{
			strResult.Append(item.m_szItemDesc);
		}

		mAffixText.text = strResult.ToString();
	}

	private float mfBaseTextBGScaleY;
	private Color mClassTextColor;
	/// <summary>
	/// mfCalcText is how far the background shrinks: its base height minus the text height and a 10
	/// unit margin. Example: base 200, with relativeSize.y 3 at scale 20, gives 60, so the shrink
	/// is 200 - 70 = 130. The background ends at 70 and the position root rises by 130. With empty
	/// text the shrink is the full base height.
	/// </summary>
	private void RefreshSize()
	{
		float mfCalcText = 0.0f;
		if (string.IsNullOrEmpty(mAffixText.text))
		{
			mfCalcText = mfBaseTextBGScaleY;
        }
		else
		{
            Vector2 kSize = mAffixText.relativeSize;

			mfCalcText = mfBaseTextBGScaleY - (kSize.y * mAffixText.transform.localScale.y + 10f);
		}

		Vector3 vCalcPos;
		float vCalcY = 0.0f;
		foreach (AlterCtrl kInfo in mlistChangeCtrl)
		{
			if (kInfo.eAlterType == AlterType.ScaleMinus || kInfo.eAlterType == AlterType.PositionMinus)
				vCalcY = kInfo.vBase.y - mfCalcText;
			else
				vCalcY = kInfo.vBase.y + mfCalcText;

			vCalcPos = new Vector3(kInfo.vBase.x, vCalcY, kInfo.vBase.z);
			switch (kInfo.eAlterType)
			{
			case AlterType.ScalePlus:
			case AlterType.ScaleMinus:
				kInfo.ftTarget.localScale = vCalcPos;
				break;
			case AlterType.PositionPlus:
			case AlterType.PositionMinus:
				kInfo.ftTarget.localPosition = vCalcPos;
				break;
			}
		}

		// The collider is refitted to the resized widgets, and the old z center is written back
		// onto the result.
		BoxCollider kColl = SundriesFunc.GetComponent<BoxCollider>(gameObject);
		if (null != kColl)
		{
			float fZ = kColl.center.z;
			BoxCollider kNewColl = NGUITools.AddWidgetCollider(gameObject);
			kNewColl.center = new Vector3(kNewColl.center.x, kNewColl.center.y, fZ);
		}
    }

	private void RefreshBtnPosition()
	{
		if (null == mEquipButton)
			return;

		// The button returns to its Awake position only while it is active.
		if (DnGUITools.IsActive(mEquipButton.gameObject))
		{
			mEquipButton.transform.localPosition = vEquipBtnBasePos;
		}
	}
	
	private void Update()
    {
        if (nameDraggablePanel != null && mName != null)
        {
            // Scrolls only when the name's rendered width exceeds the clip width of its panel.
            if ((mName.transform.localScale.x * mName.relativeSize.x) > nameDraggablePanel.panel.clipRange.z)
            {
                if (false == reverse)
                {
                    // At 0.8 per second the delta climbs from 0; the drag holds at 1 while the
                    // delta goes from 1.0 to 1.5 (about 0.6 s). It then restarts from 1.0 downward
                    // and holds at 0 between 0 and -0.5 in the same way.
                    nameScrollDelta += Time.deltaTime * 0.8f;
                    
                    if (nameScrollDelta >= 1.5f)
                    {
                        reverse = true;
                        nameScrollDelta = 1.0f;
                    }
                }
                else
                {
                    nameScrollDelta -= Time.deltaTime * 0.8f;
                    if (nameScrollDelta <= -0.5f)
                    {
                        reverse = false;
                        nameScrollDelta = 0.0f;
                    }
                }


                nameDraggablePanel.SetDragAmount(Mathf.Clamp01(nameScrollDelta), 0f, false);

                changedNameScroll = true;
            }
            else
            {
                // The reset happens once after the name fits, rather than calling SetDragAmount
                // every frame.
                if (changedNameScroll == true)
                {
                    nameDraggablePanel.SetDragAmount(0f, 0f, false);

                    changedNameScroll = false;
                }
            }
        }
    }
	
	public void OnEnchantItem()
	{
        if (mItem == null)
            return;
	}
	/// <summary>
	/// Also handles the "Refresh Item Info" message, so it returns quietly before SetItem has run.
	/// </summary>
	void OnRefreshItemInfo()
	{
		if (mItem == null)
			return;
		
		mName.text = mItem.m_szItemName;
		mName.color = DnGameAttribute.GetItemGradeColor(mItem.m_ItemGrade);
		if (mIcon)
		{
			mIcon.atlas = DnGUITools.GetUIAtlas(mItem.m_szAtlasName);
			SundriesFunc.ChangeSpriteIcon(mIcon, mItem.m_IconName);
		}

		if (mIconBack)
		{
			mIconBack.color = DnGameAttribute.GetItemGradeColor(mItem.m_ItemGrade);
		}
		
		mRank_Type.enabled = true;
		mRank_Type.text = DnGameAttribute.ItemGrade2String(mItem.m_ItemGrade);
		mRank_Type.color = DnGameAttribute.GetItemGradeColor(mItem.m_ItemGrade);

		// All slots are cleared first so a previous item's stats never linger; non-equipment stops
		// here with no stats shown.
		for (int i = 0; i < 2; ++i)
		{
			mDmgIcon[i].enabled = false;
			mDefIcon[i].enabled = false;

			mValue[i].enabled = false;
			mValueDiff[i].enabled = false;
		}

		if (!DnItem.IsEquipItem(mItem.m_ItemType))
			return;

		int index = 0;
		switch (mItem.m_ItemType)
		{
			// Weapons list attack before defense, and other equipment lists defense first. A stat
			// gets a slot when either item has it, so defense 0 against an equipped 12 shows 0
			// with a down arrow and 12.
			case DnItem.ItemType._Weapon:
			{
				if (mItem.GetMeanAttackDamage() > 0 ||
					(mEquipItem && mEquipItem.GetMeanAttackDamage() > 0))
				{
					// 공격력
					SetAttackValue(index);
					SetAttackDiffValue(index);

					++index;
				}

				if (mItem.defenceValue > 0 ||
					(mEquipItem && mEquipItem.defenceValue > 0))
				{
					// 방어력
					SetDefenseValue(index);
					SetDefenseDiffValue(index);
				}
			} break;
			default:
			{
				// Non-weapon equipment whose type value is above 3 gets no stat slots.
				if ((byte)mItem.m_ItemType > 3)
					break;

				if (mItem.defenceValue > 0 ||
					(mEquipItem && mEquipItem.defenceValue > 0))
				{
					// 방어력
					SetDefenseValue(index);
					SetDefenseDiffValue(index);

					++index;
				}

				if (mItem.GetMeanAttackDamage() > 0 ||
					(mEquipItem && mEquipItem.GetMeanAttackDamage() > 0))
				{
					// 공격력
					SetAttackValue(index);
					SetAttackDiffValue(index);
				}
			} break;
		}
	}

	private void SetAttackValue(int index)
	{
		mValue[index].text = mItem.GetMeanAttackDamage().ToString();
		mDmgIcon[index].enabled = true;
		mValue[index].enabled = true;
	}

	private void SetDefenseValue(int index)
	{
		mValue[index].text = mItem.defenceValue.ToString();
		mDefIcon[index].enabled = true;
		mValue[index].enabled = true;
	}

	private void SetAttackDiffValue(int index)
	{
		// Nothing is shown without a compared item or when both values are equal.
		if (mEquipItem == null)
			return;

		int diff = mItem.GetMeanAttackDamage() - mEquipItem.GetMeanAttackDamage();
		if (diff == 0)
			return;

		SetDiffValue(index, diff);
	}

	private void SetDefenseDiffValue(int index)
	{
		if (mEquipItem == null)
			return;

		int diff = mItem.defenceValue - mEquipItem.defenceValue;
		if (diff == 0)
			return;

		SetDiffValue(index, diff);
	}

	/// <summary>
	/// Places the diff label just right of the value text while keeping its own y. A value at x 40
	/// with width 3 at scale 16 moves it to x 88. The sign picks the format and only the magnitude
	/// is shown, so -7 appears as the down arrow with 7.
	/// </summary>
	private void SetDiffValue(int index, int value)
	{
		mValueDiff[index].enabled = true;

		Vector3 position = mValue[index].transform.localPosition;
		position.x += mValue[index].relativeSize.x * mValue[index].transform.localScale.x;
		position.y = mValueDiff[index].transform.localPosition.y;
		mValueDiff[index].transform.localPosition = position;

		mValueDiff[index].text = string.Format((0 < value) ? upValueMainStr : downValueMainStr, System.Math.Abs(value));

		if (value == 0)
		{
			mValueDiff[index].text = string.Empty;
		}
	}

    void OnEnable()
    {
        // Registered here and removed in OnDisable, so a disabled panel gets no refresh or ranking
        // callbacks.
        EtMessenger.AddListener("Refresh Item Info", OnRefreshItemInfo);
        
        if (Task<SearchTask>.Instance != null)
            Task<SearchTask>.Instance.AddFunction(DnRanking.eSEARCH_MODE.ITEM, OnRecvItemRanking);
    }

    void OnDisable()
    {
        EtMessenger.RemoveListener("Refresh Item Info", OnRefreshItemInfo);

        if (Task<SearchTask>.Instance != null)
            Task<SearchTask>.Instance.RemoveFunction(DnRanking.eSEARCH_MODE.ITEM, OnRecvItemRanking);
    }

    void OnDestory()
    {
    }

    void OnRecvItemRanking(SearchInfo kInfo)
    {
    }

    void OnEquipItem() //장착
    {
        // Character colors go straight to the server with the local actor's and the item's unique
        // IDs. Default types, including the usable non-equipment ones, are broadcast as an equip
        // drag, and then the panel closes.
        switch(mItem.m_ItemType)
        {
            case DnItem.ItemType._CharacterColor:
                {
                    DnReqCharChangeColor kInfo = new DnReqCharChangeColor();
                    kInfo.m_nCharacterUnique = DnActor.s_LocalActor.UniqueID;
                    kInfo.m_nItemSerialID = mItem.UniqueID;
                    Singleton<PmNetworkManager>.Instance.SendWebPacketChar(DnProtocol.eSubCommand_Char.CHANGE_COLOR, kInfo);
                }
                break;
            case DnItem.ItemType._ItemColor:
                {
                }
                break;
            default:
                {
                    EtMessenger<DnItem>.Broadcast("EquipDragItem", mItem, MessengerMode.DONT_REQUIRE_LISTENER);
                    InventoryUI.Instance.OnHideItemDetailInfo();
                }
                break;
        }
    }

    private UILabel lblEquipBtnName;

    void OnButtonRanking()  
    {
        ItemRankingUI.Instance.OpenUI(mItem.UniqueID, mItem.m_ItemType);
    }

    void OnUnEquipItem()    
    {
        // Does nothing before SetItem; otherwise it hands the item to the local actor's
        // CmdChangeItem, with null as the first argument, and closes the panel.
        if (mItem == null)
            return;

        DnActor.s_LocalActor.CmdChangeItem(null, mItem);

        InventoryUI.Instance.OnHideItemDetailInfo();
    }
}

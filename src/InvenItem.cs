/*
 * Drives one inventory slot widget. SetItem binds a DnItem and sets the icon, the grade frames,
 * the enchant or stack label, the set, costume, rune and new markers, and an up/down arrow against
 * the local actor's equipped part; the current CharInfoUI.UI_TYPE decides whether the checkbox is
 * live. Selection arrives two ways: checkbox state changes go to OnSelectChange, and clicks go to
 * OnClick, which passes the slot to CharInfoUI or the breakup UI and shows the select mark
 * according to their answer. If UseCountMode is set before a stack of two or more is bound,
 * SetCount turns on count mode. In count mode each checkbox change adds one to a count shown as
 * selected/total, and ClickCountMinus or DecreaseCount take one away.
 */
using GameFramework;
using Network;
using UnityEngine;

public class InvenItem :  MonoBehaviour {
	public GameObject			countBg;
	public UILabel				countTxt;
	public GameObject			countBtn;

	/// <summary>
	/// Bound item, written by SetItem and read by SetEnchantItem, the count setter and the click
	/// handlers; a SetItem call with null leaves it as it was.
	/// </summary>
	DnItem			mItem;
	public UISprite		mIcon;
	public UISlicedSprite		mIconBack;
	public GameObject		mNewIcon;
	public UILabel			mEnchantLabel;
	public UISprite		mBackImage;	
    public UICheckbox mCheckBox;
	public UISprite		mImpassibleEquipIcon;
	public GameObject		mSelectIcon;
	public UISprite		mCostumeIcon;

	/// <summary>
	/// Mode given to the last SetItem call; it decides what OnSelectChange and OnClick do.
	/// </summary>
	CharInfoUI.UI_TYPE		mUIType;

	public UISprite		mMaxIcon;
	public UISprite		mSetIcon;
	public UISprite		mEnchantBG;
	public UISprite		mStateUpDownIcon;

	public UISprite		mRuneDeco;

	private bool _UseCountMode = false;
	public bool UseCountMode
	{
		get
		{
			return _UseCountMode;
		}
		set
		{
			_UseCountMode = value;
			// Goes through the setter, which does nothing while UseCountMode is false, no item
			// is bound or count mode is off, so the stored count is not reset in that case.
			selectedCount = 0;
		}
	}

	private bool _isCountMode = false;
	public bool isCountMode
	{
		get
		{
			return _isCountMode;
		}
	}

	private int _selectedCount = 0;
	/// <summary>
	/// Number of units picked from the stack; outside count mode it reads as 1, so a plain slot
	/// counts as one unit.
	/// </summary>
	public int selectedCount
	{
		get
		{
			if( isCountMode == false )
			{
				return 1;
			}

			return _selectedCount;
		}
		private set
		{
			if( UseCountMode == false || mItem == null || isCountMode == false )
			{
				return;
			}

			// Clamped only from above: a stack of 3 changed four times stays at 3/3, while
			// lowering past 1 lands at 0 or below and takes the branch below.
			_selectedCount = Mathf.Min( mItem.m_nCount, value );
			countTxt.text = _selectedCount + "/" + mItem.m_nCount;

			if( selectedCount <= 0 )
			{
				// Dropping to zero hides the count widgets, brings back the enchant or stack label
				// and clears the select mark, so the slot looks unselected.
				OffCount();
				mSelectIcon.gameObject.SetActive( false );
			}
			else
			{
				OnCount();
			}
		}
	}


	/// <summary>
	/// Acts only when UseCountMode is set and count mode is not already on, so once it is on, later
	/// SetItem calls do not re-check it; no item or a stack of one keeps count mode off.
	/// </summary>
	private void SetCount()
	{
		if (_isCountMode == true)
			return;

		if ( _UseCountMode == false )
			return;

		_isCountMode = true;
		if (mItem == null || mItem.m_nCount <= 1)
		{
			_isCountMode = false;
			OffCount();
		}
		else
		{
			// Through the setter this writes 0/N and, since 0 is not above 0, hides the count
			// widgets again, so a fresh stack shows only its size until its first unit is picked.
			selectedCount = 0;
		}
	}

	private void OnCount()
	{
		// The widgets only need switching on at the first unit, so later increments skip this.
		if ( countBg.activeSelf ) return;

		// The count text takes the place of the enchant or stack label, which OffCount restores
		// through SetEnchantItem.
		mEnchantLabel.gameObject.SetActive( false );
		countBg.SetActive(true);
		countTxt.gameObject.SetActive(true);
		countBtn.SetActive(true);
	}

	private void OffCount()
	{
		if ( _isCountMode == false ) return;

		countBg.SetActive(false);
		countTxt.gameObject.SetActive(false);
		countBtn.SetActive(false);

		// Restores the label that OnCount hid; this needs mItem to be bound.
		SetEnchantItem();
	}

	/// <summary>
	/// After the count is lowered, an open enchant screen gets this slot again so it can read the
	/// new selected count.
	/// </summary>
	private void ClickCountMinus()
	{
		selectedCount--;

		if( EnchantInfoUI.Instance.gameObject.activeSelf )
		{
			EnchantInfoUI.Instance.SetMatItem( this );
		}
	}



	public void DecreaseCount()
	{
		selectedCount--;
	}

	public string m_strSortName = "9999";

	void Start()
	{
        // NGUI checkbox wiring: state changes send OnSelectInvenItem to the CharInfoUI object, and
        // checkboxes under the same parent act as one radio group.
        mCheckBox.eventReceiver = CharInfoUI.Instance.gameObject;
        mCheckBox.functionName = "OnSelectInvenItem";
        mCheckBox.radioButtonRoot = this.transform.parent;

        mCheckBox.onStateChange = OnSelectChange;
	}

	public DnItem GetItem()
	{
		return mItem;
	}

	public void SetItem( DnItem item, CharInfoUI.UI_TYPE eUIType )
	{
		mUIType = eUIType;
		// Empty slot: every marker is hidden and the UICheckbox is removed from this GameObject,
		// while mItem and the count state are left unchanged.
		if( item == null )
		{			
			mIcon.gameObject.SetActiveRecursively( false );			
			mIconBack.gameObject.SetActiveRecursively( false );
			mEnchantLabel.gameObject.SetActiveRecursively( false );
			mImpassibleEquipIcon.gameObject.SetActiveRecursively( false );			
			mSelectIcon.gameObject.SetActiveRecursively( false );
			mCostumeIcon.gameObject.SetActiveRecursively( false );
			mMaxIcon.gameObject.SetActiveRecursively( false );
			SundriesFunc.RemoveComponent<UICheckbox>(gameObject);

			mSetIcon.gameObject.SetActiveRecursively( false );
			mStateUpDownIcon.gameObject.SetActiveRecursively( false );
			mEnchantBG.gameObject.SetActiveRecursively(false);

			mRuneDeco.gameObject.SetActiveRecursively(false);
			return;
		}

		mItem = item;

		mIcon.atlas = DnGUITools.GetUIAtlas( item.m_szAtlasName );
		mIcon.spriteName = item.m_IconName;

		if (item.m_ItemType == DnItem.ItemType._Costume)
			mCostumeIcon.gameObject.SetActiveRecursively(true);
		else
			mCostumeIcon.gameObject.SetActiveRecursively(false);

		mIconBack.spriteName = DnGameAttribute.GetItemGradeColorSprite( item.m_ItemGrade );
		mBackImage.spriteName = DnGameAttribute.GetItemGradeBGColorSprite( item.m_ItemGrade );

		// Sets the '+N' or stack-size label; the count logic at the end may replace it.
		SetEnchantItem();
		if (item.IsEnchantMax() == true)
			mMaxIcon.gameObject.SetActiveRecursively(true);
		else
			mMaxIcon.gameObject.SetActiveRecursively(false);

		if (item.m_SetId != 0)
			mSetIcon.gameObject.SetActiveRecursively(true);
		else
			mSetIcon.gameObject.SetActiveRecursively(false);

		// The arrow starts hidden and stays hidden when the class may not use the item, when
		// nothing is equipped in that part, or when the compared values are equal.
		mStateUpDownIcon.gameObject.SetActiveRecursively(false);

		// Compares with the local actor's item in the same part: attack when the equipped item has
		// any, defence only when its attack is 0. Example: equipped attack 100 against this item's
		// 120 shows Arrow_UP, and against 80 shows Arrow_Down.
		if (DnItem.CheckPermitClass(item.m_nClassID, DnActor.s_LocalActor.State.actorType) == true)
		{
			mImpassibleEquipIcon.gameObject.SetActiveRecursively(false);

			DnItem clientEuqipItem = DnActor.s_LocalActor.PartsBody.GetParts(mItem);
			if (clientEuqipItem != null)
			{
				if (clientEuqipItem.attackValue != 0)
				{
					if (clientEuqipItem.attackValue < mItem.attackValue)
					{
						mStateUpDownIcon.gameObject.SetActiveRecursively(true);
						mStateUpDownIcon.spriteName = "Arrow_UP";
					}
					else if (clientEuqipItem.attackValue > mItem.attackValue)
					{
						mStateUpDownIcon.gameObject.SetActiveRecursively(true);
						mStateUpDownIcon.spriteName = "Arrow_Down";
					}
				}
				else if (clientEuqipItem.defenceValue != 0)
				{
					if (clientEuqipItem.defenceValue < mItem.defenceValue)
					{
						mStateUpDownIcon.gameObject.SetActiveRecursively(true);
						mStateUpDownIcon.spriteName = "Arrow_UP";
					}
					else if (clientEuqipItem.defenceValue > mItem.defenceValue)
					{
						mStateUpDownIcon.gameObject.SetActiveRecursively(true);
						mStateUpDownIcon.spriteName = "Arrow_Down";
					}
				}
			}
		}
		else
		{
			mImpassibleEquipIcon.gameObject.SetActiveRecursively(true);
		}

		if (Task<PlayerTask>.Instance.Inventory.IsNewItem(mItem.UniqueID) == true)
		{
			mNewIcon.SetActiveRecursively(true);
		}
		else
		{
			mNewIcon.SetActiveRecursively(false);
		}

		// These modes select through the checkbox, so it is enabled and the class-restriction mark
		// is hidden.
		if (eUIType == CharInfoUI.UI_TYPE.UI_TYPE_UPGRADE ||
			eUIType == CharInfoUI.UI_TYPE.UI_TYPE_ENCHANT || 
			eUIType == CharInfoUI.UI_TYPE.UI_TYPE_EQUIP_GEM)
		{
			mImpassibleEquipIcon.gameObject.SetActiveRecursively(false);

            mCheckBox.enabled = true;
		}
		else if (eUIType == CharInfoUI.UI_TYPE.UI_TYPE_INVEN || 
			eUIType == CharInfoUI.UI_TYPE.UI_TYPE_DELETE || 
			eUIType == CharInfoUI.UI_TYPE.UI_TYPE_GEM_MIX ||
			eUIType == CharInfoUI.UI_TYPE.UI_TYPE_BREAKUP)
		{
            // These modes select through OnClick instead, so the checkbox is off; any other mode
            // leaves its enabled state as it was.
            mCheckBox.enabled = false;
		}

		if (item.m_ItemType == DnItem.ItemType._Rune ||
			item.m_ItemType == DnItem.ItemType._RuneRecipe)
		{
			// Rune icons get a fixed 60x60 scale and a decoration sprite: one shared sprite for
			// recipes, and for runes the sprite for the _RuneType in the table row.
			mIcon.transform.localScale = new Vector3(60f, 60f, 1f);
			mRuneDeco.gameObject.SetActiveRecursively(true);
			mRuneDeco.enabled = true;


			if (item.m_ItemType == DnItem.ItemType._RuneRecipe)
			{
				mRuneDeco.spriteName = DnGameAttribute.GetRuneRecipeDecoSpriteName();				
			}
			else
			{
				THrune tbItem = Singleton<DnTableMng>.Instance.GetItem<THrune>(item.m_nClassID, false);
				mRuneDeco.spriteName = DnGameAttribute.GetRuneTypeDecoSpriteName((DnItem.RunType)tbItem._RuneType);
			}
		}
		else
		{
			// Other items size the icon to the sprite's own pixel size and hide the rune
			// decoration.
			mIcon.MakePixelPerfect();
			mRuneDeco.gameObject.SetActiveRecursively(false);
			mRuneDeco.enabled = false;
		}

        // Runs after the costume and set icons above because it can override both.
        UpdateCostumeSetIcon(item);
		// Runs last because count mode reads the bound stack size and may rebuild the label set
		// earlier.
		SetCount();
	}

	private void SetEnchantItem()
	{
		// With no enchantment the label shows the stack size, or nothing for a single item; an
		// enchanted item shows +N over its background, so EnchantCount 7 gives '+7'.
		if( mItem.EnchantCount == 0 )
		{
			if( mItem.m_nCount <= 1 )
			{
				mEnchantLabel.gameObject.SetActive( false );
				mEnchantBG.gameObject.SetActive(false);
			}
			else
			{
				mEnchantLabel.gameObject.SetActive( true );
				mEnchantLabel.text = string.Format( "{0}", mItem.m_nCount );
				mEnchantLabel.color = Color.white;
				mEnchantLabel.effectColor = Color.black;
				mEnchantBG.gameObject.SetActive(false);
			}
			return;
		}

		mEnchantLabel.gameObject.SetActive( true );
		mEnchantLabel.text = string.Format( "+{0}", mItem.EnchantCount );
		mEnchantBG.gameObject.SetActive( true );
	}

	public void DisableItem()
	{
		// Turns off every Behaviour component on this GameObject, this InvenItem included; child
		// objects are not affected.
		System.Collections.Generic.List<Behaviour> listBehaviour = new System.Collections.Generic.List<Behaviour>();
		listBehaviour.AddRange( gameObject.GetComponents<Behaviour>() );
		foreach( Behaviour componentState in listBehaviour )
		{
			componentState.enabled = false;
		}
	}

    public void OnSelectChange(bool bCheck)
    {
		if (!mItem)
			return;

		// In count mode every checkbox change, checked or not, adds one unit and shows the select
		// mark.
		if (_isCountMode == true)
		{
			selectedCount++;

			mSelectIcon.gameObject.SetActive( true );
			return;
		}

        // Outside count mode the select mark follows the checkbox only in the checkbox modes; the
        // other modes set it in OnClick.
        if (bCheck)
        {
			if( mUIType == CharInfoUI.UI_TYPE.UI_TYPE_ENCHANT || 
				mUIType == CharInfoUI.UI_TYPE.UI_TYPE_UPGRADE ||
				mUIType == CharInfoUI.UI_TYPE.UI_TYPE_EQUIP_GEM)
			{
				mSelectIcon.gameObject.SetActive(true);
            }
            
        }
        else
        {
            if (mUIType == CharInfoUI.UI_TYPE.UI_TYPE_ENCHANT ||
                mUIType == CharInfoUI.UI_TYPE.UI_TYPE_UPGRADE ||
                mUIType == CharInfoUI.UI_TYPE.UI_TYPE_EQUIP_GEM)

            {
                mSelectIcon.gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// NGUI click: inventory and gem-mix modes pass the slot to CharInfoUI, while delete and
	/// breakup modes register or cancel it and show the result in the select mark. NOT_DELETE
	/// leaves the mark as it was, and checkbox modes do nothing here.
	/// </summary>
	void OnClick()
	{
		if ( mItem == null ) return;

		if ( mUIType == CharInfoUI.UI_TYPE.UI_TYPE_INVEN )
		{
			CharInfoUI.Instance.OnSelectItem( this );
		}
		else if( mUIType == CharInfoUI.UI_TYPE.UI_TYPE_DELETE)
		{
			CharInfoUI.DELETE_RESULT result = CharInfoUI.Instance.OnSelectDeleteItem( this );
			if (result == CharInfoUI.DELETE_RESULT.REGIST)
			{
				mSelectIcon.gameObject.SetActiveRecursively(true);
			}
			else if (result == CharInfoUI.DELETE_RESULT.CANCEL)
			{
				mSelectIcon.gameObject.SetActiveRecursively(false);
			}
			else if (result == CharInfoUI.DELETE_RESULT.NOT_DELETE)
			{
			}
		}
		else if( mUIType == CharInfoUI.UI_TYPE.UI_TYPE_GEM_MIX)
		{
			CharInfoUI.Instance.OnSelectItem( this );
		}
		else if( mUIType == CharInfoUI.UI_TYPE.UI_TYPE_BREAKUP)
		{
			CharInfoUI.DELETE_RESULT result = CraftInfoUI.Instance.GetBreakUpUI().OnSelectBreakUpItem( this );
			if( result == CharInfoUI.DELETE_RESULT.REGIST )
			{
				mSelectIcon.gameObject.SetActiveRecursively(true);
			}
			else if (result == CharInfoUI.DELETE_RESULT.CANCEL)
			{
				mSelectIcon.gameObject.SetActiveRecursively(false);
			}
		}
	}

	public void ShowSelectIcon( bool bShow = true )
	{
		mSelectIcon.gameObject.SetActiveRecursively( bShow );
	}

    /// <summary>
    /// Costume items get list icon 07 if they belong to any of the three named costume sets,
    /// otherwise icon 06, and in both cases the set icon is hidden. Every match gives the same
    /// result, so loop order and the integer keys do not matter; non-costume items are left
    /// unchanged.
    /// </summary>
    public void UpdateCostumeSetIcon(DnItem item)
    {
        System.Collections.Generic.Dictionary<int, string> dicFile = new System.Collections.Generic.Dictionary<int, string>();
        dicFile.Add(10, "_CostumeSet_Back");
        dicFile.Add(11, "_CostumeSet_Mask");
        dicFile.Add(12, "_CostumeSet_Hat");

        foreach (System.Collections.Generic.KeyValuePair<int, string> file in dicFile)
        {
            if (item.m_ItemType == DnItem.ItemType._Costume && item.CheckCostumeSet(file.Value))
            {
                mCostumeIcon.spriteName = "Item_ListIcon_07";
                mCostumeIcon.gameObject.SetActiveRecursively(true);
                mSetIcon.gameObject.SetActiveRecursively(false);
                return;
            }
        }

        if (item.m_ItemType == DnItem.ItemType._Costume)
        {
            mCostumeIcon.spriteName = "Item_ListIcon_06";
            mCostumeIcon.gameObject.SetActiveRecursively(true);
            mSetIcon.gameObject.SetActiveRecursively(false);
        }
    }
}

/*
 * Shows details for one table entry, either a farm element or a shop decoration or paint item,
 * with a button that grows it on a free farm slot or applies it to the house. Open stores the
 * table ID and tab group and shows or hides the panel, but it only fills the widgets once Start
 * has run; Start then replays the stored open. Awake caches the child widgets by name and sets the
 * static Instance. OnGrow acts on the stored ID according to the tab group and then closes the
 * panel.
 */
using UnityEngine;

public class ElementInfoUI : MonoBehaviour
{
	/// <summary>
	/// Static handle, assigned in Initialize when the panel awakens.
	/// </summary>
	public static ElementInfoUI Instance = null;

	/// <summary>
	/// Size of the message-label and icon arrays; Initialize looks up Message_1..Message_3 and
	/// icon_01..icon_03.
	/// </summary>
	private const int MAX_CTRL_COUNT = 3;

	private UILabel mLblElementName;
	private UILabel[] mLblElementMessage = new UILabel[MAX_CTRL_COUNT];
	private UISprite[] mIcon = new UISprite[MAX_CTRL_COUNT];

	private UISprite mSprIcon;

	private UIImageButton mimgbtnGrow;
	private UILabel mlblbtnTitle;

	/// <summary>
	/// Set only in Start; until then Open just records its arguments in the three fields below.
	/// </summary>
	bool mbStarted;
	bool mbOpen;
	int mnTableID;
	DnStructureBase.TabGroupType meTabGroupType;

	void Awake()
	{
		Initialize();
	}

	void Initialize()
	{
		Instance = this;

		mLblElementName = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, "Title", true );

		string strObjName = string.Empty;
		// The "{0:00}" format zero-pads, so i = 0 gives "icon_01", while the message names are
		// unpadded ("Message_1"); these lookups pass false and may yield null, which
		// SetDecoElement checks for.
		for( int i = 0; i < MAX_CTRL_COUNT; ++i )
		{
			strObjName = string.Format( "Message_{0}", i + 1, true );
			mLblElementMessage[i] = SundriesFunc.GetComponentInChildren< UILabel >( gameObject, strObjName, false );

			strObjName = string.Format( "icon_{0:00}", i + 1, true );
			mIcon[i] = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, strObjName, false );
		}

		mSprIcon = SundriesFunc.GetComponentInChildren< UISprite >( gameObject, "icon_Item", true );

		mimgbtnGrow = SundriesFunc.GetComponentInChildren< UIImageButton >( gameObject, "Button_Grow", true );
		// The caption label is taken from the button's own children, with no name filter.
		mlblbtnTitle = SundriesFunc.GetComponentInChildren< UILabel >( mimgbtnGrow.gameObject, null, false );
	}

	void Start()
	{
		mbStarted = true;

		if( mbOpen == true )
		{
			// mbStarted is already true here, so this Open call itself refreshes the button and
			// labels, and the two calls below run them a second time.
			Open( mbOpen, mnTableID, meTabGroupType );
			UpdateGrowBtnState();
			SetInfo();
		}		
	}

	/// <summary>
	/// Closing also overwrites the stored ID and tab group; the defaults are 0 and Farm.
	/// </summary>
	public void Open( bool bOpen, int nTableID = 0, DnStructureBase.TabGroupType eTabGroupType = DnStructureBase.TabGroupType.Farm )
	{
		DnGUITools.SetActive( gameObject, bOpen );

		mbOpen = bOpen;
		mnTableID = nTableID;
		meTabGroupType = eTabGroupType;

		if( mbStarted == false )
		{
			return;
		}

		if( bOpen == true )
		{
			UpdateGrowBtnState();
			SetInfo();
		}
	}

	void OnClose()
	{
		DnGUITools.SetActive( gameObject, false );
	}

	/// <summary>
	/// Farm asks the first nourish child in STATE.NONE to grow the stored ID, and requests nothing
	/// if none is idle; Deco applies the shop row by category. The lookup failures in Deco return
	/// before OnClose, so the panel stays open.
	/// </summary>
	void OnGrow()
	{
		switch( meTabGroupType )
		{
		case DnStructureBase.TabGroupType.Farm:
			{
				DnStructureBase eStructure = DnStructureBase.Find( DnStructureBase.StructureType.House, DnStructureBase.HouseType.Farm );
				foreach( DnNourishBase eNourishBase in eStructure.NourishChild )
				{
					if( eNourishBase.state == DnNourishBase.STATE.NONE )
					{
						eNourishBase.RequestGrow( mnTableID );
						break;
					}
				}				
			}
			break;
		case DnStructureBase.TabGroupType.Deco:
			{
				DnHouseBase eHouseBase = FarmBaseUI.Instance.mStructure as DnHouseBase;
				if( null == eHouseBase )
				{
					Debug.Log( "Failed!! FarmBaseUI.mStructure == null!!" );
					return;
				}

				THcashshop eTableInfo = Singleton< DnTableMng >.Instance.GetItem<THcashshop>( mnTableID );
				if( null == eTableInfo )
				{
					Debug.Log( "Failed!! Get Table Item == null!!" );
					return;
				}

				switch( ( DnShop_Common.Category )eTableInfo._Category )
				{
					case DnShop_Common.Category.Deco:
						// Deco items attach at the house's edit-mode index; Paint replaces paint
						// slot 0; any other category changes nothing, but the preview price is
						// still refreshed.
						eHouseBase.AttachDeco( false, eHouseBase.FindEditModeIndex(), eTableInfo._ItemID, true );
						break;

					case DnShop_Common.Category.Paint:
						eHouseBase.ChangePaint( 0, eTableInfo._ItemID );
						break;
				}

				HouseDecoButtonUI.Instance.UpdatePreviewPrice();
			}
			break;
		}

		OnClose();
	}

	/// <summary>
	/// Sets the button caption from the string table and fills the panel; an unknown tab group only
	/// logs a warning.
	/// </summary>
	void SetInfo()
	{
		switch( meTabGroupType )
		{
		case DnStructureBase.TabGroupType.Farm:
				mlblbtnTitle.text = Singleton< UIStringMng >.Instance.GetString( 6199 );
				SetFarmElement( mnTableID );
				break;

		case DnStructureBase.TabGroupType.Deco:
				mlblbtnTitle.text = Singleton< UIStringMng >.Instance.GetString( 6339 );
				SetDecoElement( mnTableID );
				break;

		default:
				Debug.LogWarning( string.Format( "Failed!! Tab Group Type!! TabGroupType : {0}", meTabGroupType.ToString() ) );
				break;
		}
	}

	void SetFarmElement( int nTableID )
	{
	}

	void SetDecoElement( int nTableID )
	{
		// Clears all three messages and hides the icons first, so nothing from the previously
		// shown item remains; only slot 0 is refilled below.
		for( int i = 0; i < MAX_CTRL_COUNT; ++i )
		{
			if( null != mLblElementMessage[i] )
			{
				mLblElementMessage[i].text = string.Empty;
			}

			if( null != mIcon[i] )
			{
				mIcon[i].enabled = false;
			}
		}

		THcashshop eInfo = Singleton< DnTableMng >.Instance.GetItem< THcashshop >( mnTableID );

		mLblElementName.text = Singleton<UIStringMng>.Instance.GetString( eInfo._Name );
		SundriesFunc.ChangeSpriteIcon( mSprIcon, eInfo._IconName, 0.0f, true );

		switch( ( DnShop_Common.Category )eInfo._Category )
		{
			case DnShop_Common.Category.Deco:
				{
					float fValue = 0.0f;

					// Collects npcstatus rows whose _NpcStatus equals _Attribute1 and uses the
					// first whose _Value equals _AttributeValue1; if none matches, the message
					// stays empty.
					System.Collections.Generic.List< ITableHeader > listTable = 
						Singleton< DnTableMng >.Instance.Value2ItemList< int >( "npcstatus", "_NpcStatus", eInfo._Attribute1 );
					if( null != listTable )
					{
						foreach( THnpcstatus eTableInfoInList in listTable )
						{
							if( eInfo._AttributeValue1 == eTableInfoInList._Value )
							{
								// A zero _Reference shows the complement: _Ratio 0.25 gives 75,
								// otherwise 25; the description string is a format whose {0}
								// receives the floored percentage.
								if( 0.0f == eTableInfoInList._Reference )
								{
									fValue = ( 1.0f - eTableInfoInList._Ratio ) * 100.0f;
								}
								else
								{
									fValue = eTableInfoInList._Ratio * 100.0f;
								}

								if( null != mLblElementMessage[0] )
								{
									mLblElementMessage[0].text = string.Format( Singleton< UIStringMng >.Instance.GetString( eInfo._Description ), Mathf.Floor( fValue ) );
								}
								break;
							}
						}
					}
				}
				break;

			case DnShop_Common.Category.Paint:
				if( null != mLblElementMessage[0] )
				{
					mLblElementMessage[0].text = Singleton< UIStringMng >.Instance.GetString( eInfo._Description );
				}
				break;
		}
	}

	void UpdateGrowBtnState()
	{
		switch( meTabGroupType )
		{	
		case DnStructureBase.TabGroupType.Farm:
		{
			// The button is enabled only when at least one nourish child is in STATE.NONE, the
			// same test OnGrow uses to pick a slot; Deco leaves the button unchanged.
			bool bAllBusy = true;
			DnStructureBase eStructure = DnStructureBase.Find( DnStructureBase.StructureType.House, DnStructureBase.HouseType.Farm );
			foreach( DnNourishBase eNourishBase in eStructure.NourishChild )
			{
				if( eNourishBase.state == DnNourishBase.STATE.NONE )
				{
					bAllBusy = false;
					break;
				}
			}
			mimgbtnGrow.enabled = !bAllBusy;
		}
			break;
			
		case DnStructureBase.TabGroupType.Deco:
			break;
		}
	}
}

using UnityEngine;

/// <summary>
/// One entry of GetInfoPopUI's list of where an item can be had: a shop, a gacha, a craft, a
/// dungeon region or a stage that drops it. The entry shows its name and, when clicked, hands
/// itself to the popup (parent), which acts on buttonTtype.
/// </summary>
public class GetInfoButton : MonoBehaviour
{
	public enum ButtonType
	{
		NONE,
		BLACK_MARKET,
		SPECIAL_GACHA,
		HEART_GACHA_CRAFT,
		HEART_GACHA_SKILLSTONE,
		COSTUME_NORMAL_GACHA,
		COSTUME_SP_GACHA,
		CACHA_GEM,
		CACHA_HEROSTONE,
		CACHA_SPECIAL_EQUIPMENT,
		MAKE_SETITEM,
		MAKE_GEM,
		MAKE_RUNE,
		MAKE_ETC,
		DUNGEON_DROP,
		DUNGEON_DROP_DISABLE,
		GREENJUNGLE,
		CATACOM,
		BLUEISLAND,
		YELLOWCAVE,
		GREENJUNGLE_ONBACK,
		CATACOM_ONBACK,
		BLUEISLAND_ONBACK,
		YELLOWCAVE_ONBACK,
	}

	public UILabel m_lblName;

	public ButtonType buttonTtype = ButtonType.NONE;
	public GetInfoPopUI parent;
	// The stage of a DUNGEON_DROP entry.
	public THdungeonset thDungeon;

	void Awake()
	{
		if( m_lblName == null )
			m_lblName = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, null, true );
	}

	/// <summary>
	/// A shop entry: the store category's name.
	/// </summary>
	public void SetMarket( THitemstorecategory cat )
	{
		buttonTtype = ButtonType.BLACK_MARKET;
		_SetName( cat != null ? _String( cat._SubName != 0 ? cat._SubName : cat._MainName ) : string.Empty );
	}

	/// <summary>
	/// A gacha entry: the kind of gacha is told by the random box item that it draws from; the
	/// name is the store category's.
	/// </summary>
	public void SetGacha( THitemstorecategory cat, THitem randomBox )
	{
		buttonTtype = ButtonType.SPECIAL_GACHA;
		if( randomBox != null )
		{
			switch( (DnItem.ItemType)(byte)randomBox._ItemType )
			{
			case DnItem.ItemType._Costume:
				buttonTtype = (DnItem.ItemGrade)randomBox._ItemGrade == DnItem.ItemGrade._Epic ? ButtonType.COSTUME_SP_GACHA : ButtonType.COSTUME_NORMAL_GACHA;
				break;
			case DnItem.ItemType._Material:
				buttonTtype = ButtonType.HEART_GACHA_CRAFT;
				break;
			case DnItem.ItemType._SkillStone:
			case DnItem.ItemType._EncantStone:
				buttonTtype = ButtonType.HEART_GACHA_SKILLSTONE;
				break;
			case DnItem.ItemType._Gem:
			case DnItem.ItemType._SpecialGem:
				buttonTtype = ButtonType.CACHA_GEM;
				break;
			}
		}

		string strName = cat != null ? _String( cat._SubName != 0 ? cat._SubName : cat._MainName ) : string.Empty;
		if( string.IsNullOrEmpty( strName ) && randomBox != null )
			strName = _String( randomBox._Name );
		_SetName( strName );
	}

	/// <summary>
	/// A craft entry: set items, gems, runes or other crafts, told by what the recipe makes.
	/// </summary>
	public void SetMakeItem( THcraftrecipe thCraft )
	{
		buttonTtype = ButtonType.MAKE_ETC;

		THitem result = thCraft != null ? Singleton<DnTableMng>.Instance.GetItem<THitem>( thCraft._Result_ItemID, false ) : null;
		if( result != null )
		{
			DnItem.ItemType eType = (DnItem.ItemType)(byte)result._ItemType;
			if( eType == DnItem.ItemType._Gem || eType == DnItem.ItemType._SpecialGem )
				buttonTtype = ButtonType.MAKE_GEM;
			else if( eType == DnItem.ItemType._Rune || eType == DnItem.ItemType._RuneRecipe || eType == DnItem.ItemType._RuneMaterial )
				buttonTtype = ButtonType.MAKE_RUNE;
			else if( result._SetID != 0 )
				buttonTtype = ButtonType.MAKE_SETITEM;
		}

		_SetName( result != null ? _String( result._Name ) : string.Empty );
	}

	/// <summary>
	/// A dungeon region (GREENJUNGLE, CATACOM, BLUEISLAND, YELLOWCAVE: themes 1 to 4) that opens
	/// into its stages.
	/// </summary>
	public void SetTheme( ButtonType eType )
	{
		buttonTtype = eType;
		_SetName( _ThemeName( eType ) );
	}

	/// <summary>
	/// The first entry of a region's stages, which leads back to the whole list.
	/// </summary>
	public void SetCloseStageList( ButtonType eBackType )
	{
		buttonTtype = eBackType;

		ButtonType eTheme = ButtonType.NONE;
		switch( eBackType )
		{
		case ButtonType.GREENJUNGLE_ONBACK:	eTheme = ButtonType.GREENJUNGLE;	break;
		case ButtonType.CATACOM_ONBACK:		eTheme = ButtonType.CATACOM;		break;
		case ButtonType.BLUEISLAND_ONBACK:	eTheme = ButtonType.BLUEISLAND;		break;
		case ButtonType.YELLOWCAVE_ONBACK:	eTheme = ButtonType.YELLOWCAVE;		break;
		}
		_SetName( "< " + _ThemeName( eTheme ) );
	}

	/// <summary>
	/// A stage that drops the item; one the player cannot enter yet is DUNGEON_DROP_DISABLE.
	/// </summary>
	public void SetDungeonDrop( THdungeonset thSet )
	{
		thDungeon = thSet;
		if( thSet == null )
		{
			buttonTtype = ButtonType.DUNGEON_DROP_DISABLE;
			_SetName( string.Empty );
			return;
		}

		bool bCanEnter = Task<DungeonTask>.Instance == null || Task<DungeonTask>.Instance.CanEnterStage( thSet.TableID );
		buttonTtype = bCanEnter ? ButtonType.DUNGEON_DROP : ButtonType.DUNGEON_DROP_DISABLE;
		_SetName( _String( thSet._Name ) );
	}

	/// <summary>
	/// Back to the pool: the entry forgets what it showed.
	/// </summary>
	public void RemoveData()
	{
		buttonTtype = ButtonType.NONE;
		thDungeon = null;
		_SetName( string.Empty );
	}

	// The entry's button (UIButtonMessage).
	void OnClick()
	{
		if( parent != null )
			parent.OnClickEvent( this );
	}

	void _SetName( string strName )
	{
		if( m_lblName != null )
			m_lblName.text = strName;
	}

	static string _String( int nID )
	{
		return nID != 0 ? Singleton<UIStringMng>.Instance.GetString( nID ) : string.Empty;
	}

	static string _ThemeName( ButtonType eTheme )
	{
		int nTheme = 0;
		switch( eTheme )
		{
		case ButtonType.GREENJUNGLE:	nTheme = 1;	break;
		case ButtonType.CATACOM:		nTheme = 2;	break;
		case ButtonType.BLUEISLAND:		nTheme = 3;	break;
		case ButtonType.YELLOWCAVE:		nTheme = 4;	break;
		}

		THtheme thTheme = nTheme > 0 ? Singleton<DnTableMng>.Instance.GetItem<THtheme>( nTheme, false ) : null;
		return thTheme != null ? _String( thTheme._Name ) : eTheme.ToString();
	}
}

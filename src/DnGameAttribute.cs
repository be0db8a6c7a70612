using System.Text;
using UnityEngine;

/// <summary>
/// Shared presentation data of the game (sprites, colours, sounds by type) and small helpers the
/// screens take from it. Initialize loads the sounds and effects that the screens share. The
/// sprite names are those of the game's atlases; the names of things come from the string table
/// where a table row names them (the class names from "charcreate"), else from the enum.
/// </summary>
public class DnGameAttribute : Singleton<DnGameAttribute>
{
	// The elements of a weapon's attack (THitem._WPElemental, the row id of the table "elemental").
	public enum ElementalType
	{
		NONE,
		FIRE,
		ICE,
		LIGHT,
		DARK,
	}

	// The screen to open once the player is back in the lobby from a dungeon.
	public enum Reserve_OpenUI
	{
		NONE,
		WorldMap,
		Raid,
		NestList,
		SelectParty,
		NextStage,
	}

	/// <summary>
	/// What the lobby opens on its return (the dungeon result screens set it); NONE once done.
	/// </summary>
	public static Reserve_OpenUI ReserveEnter_UI = Reserve_OpenUI.NONE;

	// The depth (z) of the top bar's gold and cash over the lobby.
	public const float HUD_GOLDCASH_DEPTH = -10f;

	// Where a friend's character stands in the friend screen's view.
	public static readonly Vector3 FRIEND_VIEW_POS = new Vector3( 0f, -150f, 300f );

	// The colour of a label's text by its effect (UILabel.Effect).
	public static readonly Color[] fontColor = { Color.white, new Color( 0.9f, 0.9f, 0.9f ), new Color( 1f, 0.95f, 0.8f ) };
	// The colour (and outline) of a requirement the player does not meet (level, class).
	public static readonly Color fontColor_LevelLimit = new Color( 1f, 0.25f, 0.25f );
	public static readonly Color fontColor_LevelLimit_Outline = new Color( 0.3f, 0f, 0f );

	// Item grades from the lowest (as DnItem's grade names go: normal, magic, rare, unique, epic, legend).
	static readonly Color[] s_GradeColor =
	{
		Color.white,
		new Color( 0.35f, 0.9f, 0.35f ),
		new Color( 0.3f, 0.6f, 1f ),
		new Color( 1f, 0.8f, 0.2f ),
		new Color( 0.75f, 0.35f, 1f ),
		new Color( 1f, 0.45f, 0.1f ),
	};
	static readonly string[] s_GradeName = { "Normal", "Magic", "Rare", "Unique", "Epic", "Legend" };

	// The sounds and effects the screens share.
	public AudioClip buttonTab;
	public AudioClip pvpCountDown;
	public AudioClip pvpFight;
	// The guide effects of the lobby: 2 gold, 3 stage star, 4 star, 7 ticket, 8 on the themes of the world map.
	public GameObject[] uiGuideEffect = new GameObject[0];
	// The view of one socket of an item's detail.
	public GameObject mSocketUIPref;

	const int GUIDE_EFFECT_COUNT = 12;

	private DnGameAttribute()
	{
	}

	public void Initialize()
	{
		EtResMng res = Singleton<EtResMng>.Instance;

		buttonTab = res.Load<AudioClip>( "Sound/UI/Button_Tab" );
		pvpCountDown = res.Load<AudioClip>( "Sound/UI/PvP_CountDown" );
		pvpFight = res.Load<AudioClip>( "Sound/UI/PvP_Fight" );

		uiGuideEffect = new GameObject[GUIDE_EFFECT_COUNT];
		for( int i = 0; i < GUIDE_EFFECT_COUNT; ++i )
			uiGuideEffect[i] = res.Load<GameObject>( string.Format( "Particle@/UI/ui_guide/ui_guide_{0:00}_prefab", i ) );

		mSocketUIPref = res.Load<GameObject>( "UI/ItemInfoSocketUI" );
	}

	// A key part for PlayerPrefs entries that belong to one account.
	public static string PlayerPrefsUniqueKey()
	{
		return Singleton<PmNetworkManager>.Instance.AccountUnique.ToString();
	}

	// ---------------------------------------------------------------------------------------
	// Classes

	/// <summary>
	/// The class's name: the string of its row of the table "charcreate" (_ActorID), else the
	/// enum's name.
	/// </summary>
	public static string ActorType2String( DnActorState.ActorType eType )
	{
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "charcreate" );
		if( table != null )
		{
			for( int i = 0; i < table.GetItemCount(); ++i )
			{
				THcharcreate row = table.Index2Item<THcharcreate>( i );
				if( row != null && row._ActorID == (int)eType && row._ActorName != 0 )
					return Singleton<UIStringMng>.Instance.GetString( row._ActorName );
			}
		}
		return eType.ToString();
	}

	// The class's portrait (square, round, the lobby's, and the newer screens').
	public static string ActorType2ImageString( DnActorState.ActorType eType )
	{
		return "Portrait_" + eType;
	}

	public static string ActorType2CircleImageString( DnActorState.ActorType eType )
	{
		return "Portrait_Circle_" + eType;
	}

	public static string ActorType2LobbyImageString( DnActorState.ActorType eType )
	{
		return "Lobby_Portrait_" + eType;
	}

	public static string ActorTypeImageStringNew( DnActorState.ActorType eType )
	{
		return "RE_Portrait_" + eType;
	}

	// The small class mark.
	public static string GetClassIconSpriteName( DnActorState.ActorType eType )
	{
		return "Class_Icon_" + eType;
	}

	/// <summary>
	/// The mark of how well the class suits the stage (a class recommendation, RECOMMAND,
	/// NOT_RECOMMAND or NONE, as DungeonTask tells it): up for recommended, down for not, none
	/// otherwise.
	/// </summary>
	public static void SetSprCondition( DungeonTask.eCLASSTYPE_RECOMMAND eCondition, UISprite spr )
	{
		if( spr == null )
			return;

		switch( eCondition )
		{
		case DungeonTask.eCLASSTYPE_RECOMMAND.RECOMMAND:
			spr.enabled = true;
			spr.spriteName = "Condition_Up";
			break;
		case DungeonTask.eCLASSTYPE_RECOMMAND.NOT_RECOMMAND:
			spr.enabled = true;
			spr.spriteName = "Condition_Down";
			break;
		default:
			spr.enabled = false;
			break;
		}
	}

	public static string SkillType2String( DnSkill.Type eType )
	{
		return eType.ToString().Replace( '_', ' ' );
	}

	// ---------------------------------------------------------------------------------------
	// Items

	static int _GradeIndex( DnItem.ItemGrade eGrade )
	{
		return Mathf.Clamp( (int)eGrade, 0, s_GradeName.Length - 1 );
	}

	public static Color GetItemGradeColor( DnItem.ItemGrade eGrade )
	{
		return s_GradeColor[_GradeIndex( eGrade )];
	}

	public static string ItemGrade2String( DnItem.ItemGrade eGrade )
	{
		return s_GradeName[_GradeIndex( eGrade )];
	}

	// The frame and the background of an item's icon in its grade's colour; the newer screens'
	// background has a small form.
	public static string GetItemGradeColorSprite( DnItem.ItemGrade eGrade )
	{
		return "Item_Frame_" + s_GradeName[_GradeIndex( eGrade )];
	}

	public static string GetItemGradeBGColorSprite( DnItem.ItemGrade eGrade )
	{
		return "Item_BG_" + s_GradeName[_GradeIndex( eGrade )];
	}

	public static string GetItemGradeColorNewSprite( DnItem.ItemGrade eGrade, bool bSmall )
	{
		return ( bSmall ? "RE_Item_BG_S_" : "RE_Item_BG_" ) + s_GradeName[_GradeIndex( eGrade )];
	}

	public static string GetRuneGradeColorSprite( DnItem.ItemGrade eGrade )
	{
		return "Rune_Frame_" + s_GradeName[_GradeIndex( eGrade )];
	}

	public static string GetRuneTypeDecoSpriteName( DnItem.RunType eType )
	{
		return "Rune_Deco_" + (int)eType;
	}

	public static string GetRuneRecipeDecoSpriteName()
	{
		return "Rune_Deco_Recipe";
	}

	public static string ItemType2String( DnItem.ItemType eType )
	{
		return eType.ToString().TrimStart( '_' );
	}

	public static string ItemSubType2String( DnItem.ItemSubType eSubType )
	{
		return eSubType.ToString().TrimStart( '_' );
	}

	/// <summary>
	/// The kind of an item: its sub type where it has one that names it (a gem's stone, a part's
	/// place), else its type.
	/// </summary>
	public static string GetItemTypeName( DnItem.ItemType eType, DnItem.ItemSubType eSubType )
	{
		return System.Enum.IsDefined( typeof( DnItem.ItemSubType ), eSubType ) && eSubType != 0 ? ItemSubType2String( eSubType ) : ItemType2String( eType );
	}

	// The icon of an item's kind where no item is named.
	public static string GetItemIconImgName( DnItem.ItemType eType, DnItem.ItemSubType eSubType )
	{
		return string.Format( "ItemType_{0}_{1}", eType.ToString().TrimStart( '_' ), (int)eSubType );
	}

	// The colour and the damage text of a weapon's element (the table "elemental", _DamageFontColor_PvE as "r;g;b;a").
	public static Color GetElementColorByItemInfoUI( ElementalType eType )
	{
		THelemental row = eType != ElementalType.NONE ? Singleton<DnTableMng>.Instance.GetItem<THelemental>( (int)eType, false ) : null;
		if( row != null )
		{
			string[] parts = row._DamageFontColor_PvE.Split( ';' );
			byte r, g, b, a;
			if( parts.Length == 4 && byte.TryParse( parts[0], out r ) && byte.TryParse( parts[1], out g ) && byte.TryParse( parts[2], out b ) && byte.TryParse( parts[3], out a ) )
				return new Color32( r, g, b, a );
		}

		switch( eType )
		{
		case ElementalType.FIRE:	return new Color( 1f, 0.4f, 0.2f );
		case ElementalType.ICE:		return new Color( 0.4f, 0.8f, 1f );
		case ElementalType.LIGHT:	return new Color( 1f, 1f, 0.5f );
		case ElementalType.DARK:	return new Color( 0.7f, 0.4f, 1f );
		}
		return Color.white;
	}

	// The item's element as DnItem keeps it, the number of the table.
	public static Color GetElementColorByItemInfoUI( int nElemental )
	{
		return GetElementColorByItemInfoUI( (ElementalType)nElemental );
	}

	public static string GetElementDamageText( int nElemental )
	{
		return GetElementDamageText( (ElementalType)nElemental );
	}

	public static string GetElementDamageText( ElementalType eType )
	{
		return eType == ElementalType.NONE ? string.Empty : eType.ToString().Substring( 0, 1 ) + eType.ToString().Substring( 1 ).ToLower();
	}

	// ---------------------------------------------------------------------------------------
	// Wealth

	// The icon of a kind of wealth (the atlas RE_Main), and its form on the shop's buttons.
	public static string GetWealthTypeIconName( WealthType eType )
	{
		return "Icon_" + eType;
	}

	public static string GetWealthTypeIconName2( WealthType eType )
	{
		return "Icon_" + eType + "_02";
	}

	public static string WealthType2String( WealthType eType )
	{
		return eType.ToString();
	}

	// The mark of a stage's special reward (THdungeonset._SpecialReward, an item id or 0).
	public static string GetSpacialRewardSpriteName( int nSpecialReward )
	{
		if( nSpecialReward == 0 )
			return string.Empty;

		THitem thItem = Singleton<DnTableMng>.Instance.GetItem<THitem>( nSpecialReward, false );
		return thItem != null ? thItem._IconName : "Icon_SpecialReward";
	}

	// ---------------------------------------------------------------------------------------
	// Buttons, colours, time

	public static void SetImgButtonSprite( UIImageButton imgBtn, BTN_COLOR eColor )
	{
		if( imgBtn == null )
			return;

		string strName = _ButtonSpriteName( eColor );
		ChangeImageButtonSprite( imgBtn, strName, strName, strName + "_P", _ButtonSpriteName( BTN_COLOR.GRAY ) );
	}

	public static void SetButtonSprite( UISprite spr, BTN_COLOR eColor )
	{
		if( spr != null )
			spr.spriteName = _ButtonSpriteName( eColor );
	}

	static string _ButtonSpriteName( BTN_COLOR eColor )
	{
		switch( eColor )
		{
		case BTN_COLOR.BLUE:	return "common_Button_Blue";
		case BTN_COLOR.RED:		return "common_Button_Red";
		case BTN_COLOR.GRAY:	return "common_Button_Gray";
		}
		return "common_Button_Green";
	}

	/// <summary>
	/// The image button's sprites for its states, and its sprite as it stands now.
	/// </summary>
	public static void ChangeImageButtonSprite( UIImageButton imgBtn, string strNormal, string strHover, string strPressed, string strDisabled )
	{
		if( imgBtn == null )
			return;

		imgBtn.normalSprite = strNormal;
		imgBtn.hoverSprite = strHover;
		imgBtn.pressedSprite = strPressed;
		imgBtn.disabledSprite = strDisabled;
		if( imgBtn.target != null )
			imgBtn.target.spriteName = imgBtn.isEnabled ? strNormal : strDisabled;
	}

	/// <summary>
	/// The colour as NGUI's colour mark in a label's text: "[rrggbb]".
	/// </summary>
	public static string ColorToString( Color color )
	{
		Color32 c = color;
		return string.Format( "[{0:x2}{1:x2}{2:x2}]", c.r, c.g, c.b );
	}

	/// <summary>
	/// The colour of a dungeon's level against the player's: white at the player's level (0),
	/// red above it, green below.
	/// </summary>
	public static Color DungeonLevelColor( int nLevelDiff )
	{
		if( nLevelDiff > 0 )
			return new Color( 1f, 0.3f, 0.3f );
		if( nLevelDiff < 0 )
			return new Color( 0.4f, 1f, 0.4f );
		return Color.white;
	}

	/// <summary>
	/// How long ago the time (DnDate seconds) was, in its largest unit, as the friend list tells
	/// it (hours 8887, minutes 8888, seconds 8889).
	/// </summary>
	public static string GetRemainingtime2String( int nTime )
	{
		int nDiff = Mathf.Max( 0, Singleton<PmNetworkManager>.Instance.NowDiffSeconds() - nTime );
		System.TimeSpan span = new System.TimeSpan( 0, 0, nDiff );

		StringBuilder sb = new StringBuilder();
		if( (int)span.TotalHours > 0 )
			sb.AppendFormat( "{0}{1}", (int)span.TotalHours, Singleton<UIStringMng>.Instance.GetString( 8887 ) );
		else if( span.Minutes > 0 )
			sb.AppendFormat( "{0}{1}", span.Minutes, Singleton<UIStringMng>.Instance.GetString( 8888 ) );
		else
			sb.AppendFormat( "{0}{1}", span.Seconds, Singleton<UIStringMng>.Instance.GetString( 8889 ) );
		return sb.ToString();
	}
}

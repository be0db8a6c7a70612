using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One item the game shows or holds: an object of its own made by Create from the item table's
/// row (m_nClassID) and what the server keeps of it (unique ID, seed, count, enchant, sockets and
/// gems). Its stats, options and enchant state are worked out from the tables here. A held item
/// (one made with bRegist) is found again by its unique ID (FindFromUniqueID).
/// </summary>
public class DnItem : MonoBehaviour
{
	// Kept as the item table's _ItemType numbers: 7 is the costume (GachaItem.cs), 16 the gem
	// (UpgradeInfoUI.cs), and the equipment (weapon, parts, accessory) is 1 to 3 (ItemDetailInfo.cs);
	// the other numbers are the order of this list.
	public enum ItemType : byte
	{
		_None			= 0,
		_Weapon			= 1,
		_Parts			= 2,
		_Accessory		= 3,
		_HumanBody		= 4,
		_Projectile		= 5,
		_Plant			= 6,
		_Costume		= 7,
		_Deco			= 8,
		_CharacterColor	= 9,
		_ItemColor		= 10,
		_Material		= 11,
		_EncantStone	= 12,
		_RandomBox		= 13,
		_GoblinEgg		= 14,
		_SkillStone		= 15,
		_Gem			= 16,
		_SpecialGem		= 17,
		_Rune			= 18,
		_RuneRecipe		= 19,
		_RuneMaterial	= 20,
		_Gold			= 21,
		_Cash			= 22,
		_Star			= 23,
		_Key			= 24,
	}

	// The item table's _ItemSubType. The worn ones are the index of their slot in the body's parts
	// list (back, mask and hat are 10 to 12: ItemSlotUI.cs, InvenItem.cs); the gems follow, each
	// named after the equipment it fits (ItemInfoSocketUI.cs); then the kinds that are not worn, which
	// the item screens name by their sub type too (ItemDetailInfoUI.cs).
	public enum ItemSubType
	{
		_Helmet		= 1,
		_Armor		= 2,
		_Gloves		= 3,
		_Ring		= 4,
		_Necklace	= 5,
		_Back		= 10,
		_Mask		= 11,
		_Hat		= 12,
		_Ruby		= 13,
		_Sapphire	= 14,
		_Diamond	= 15,
		_Topaz		= 16,
		_Amethyst	= 17,
		_Emerald	= 18,
		_EnchantStone	= 19,
		_Card		= 20,
		_Rune		= 21,
		_RunePlate	= 22,
		_Material	= 23,
		_Dye		= 24,
		_Box		= 25,
		_Plant		= 26,
		_Contract	= 27,
		_Gem		= 28,
	}

	// The grades from Normal to Legend, as the tables list them (THtreasureclassratevalue.cs); no
	// grade is -1, the empty slot's frame (ItemSlotUI.cs), and bit 0 of a grade mask
	// (ItemExchangePacket.cs).
	public enum ItemGrade
	{
		_INVALID	= -1,
		_Normal		= 0,
		_Magic		= 1,
		_Rare		= 2,
		_Unique		= 3,
		_Epic		= 4,
		_Legend		= 5,
		_UNIQUE		= _Unique,
	}

	// The rune item types as the store compares them with the table's _ItemType.
	public enum FigureType
	{
		EQUIP_RUNE	= ItemType._Rune,
		RUNE_RECIPE	= ItemType._RuneRecipe,
	}

	// The rune table's _RuneType.
	public enum RunType
	{
	}

	// The grade names of the affix table's value columns, in ItemGrade order.
	private static readonly string[] s_szGradeName = { "Normal", "Magic", "Rare", "Unique", "Epic", "Legend" };

	public int m_nClassID;
	public int m_nSeed;
	public int m_nCount = 1;
	public long UniqueID { get; private set; }

	public ItemType m_ItemType = ItemType._None;
	public ItemSubType m_ItemSubType;
	public ItemGrade m_ItemGrade = ItemGrade._INVALID;

	public string m_szItemName = string.Empty;
	public string m_szItemDesc = string.Empty;
	public string m_szAtlasName = string.Empty;
	public string m_IconName = string.Empty;
	public int m_SetId;

	public DnGameAttribute.ElementalType m_WPElemental;
	public int _WPElementalAtk;

	public int baseAttack;
	public int baseDefence;
	public int attackValue;
	public int defenceValue;

	public int sellPrice;
	public bool sellYN;
	public bool enchantMaterialYN;
	public bool upgradeMaterialYN;
	public int craftRecipeID;

	public int enchantType;
	public int EnchantCount { get; private set; }
	public short EnchantExp;
	public int EnchantExp4Mat;
	public int EnchantMaxCount;
	public int EnchantPoint;

	public int SocketCount;
	public int MaxSocketCount;
	public int nSocketUnlockCash;
	public List<DnItemNet.GemInfo> mSocketGemList = new List<DnItemNet.GemInfo>();

	// The options (affixes) as lines: the name with {0} where the value goes, the value, and both.
	// The fixed option is the one at m_nFixedOptionIndex (-1 when the item has none).
	public int m_nFixedOptionIndex = -1;
	public List<string> optionNameDesc = new List<string>();
	public List<string> optionValueDesc = new List<string>();
	public List<string> optionDesc = new List<string>();
	public DnStateEffectPropertyGroup stateEffectPropertyGroup;

	public int UseSocketCount
	{
		get { return mSocketGemList.Count; }
	}

	public int EmptySocketCount
	{
		get { return Mathf.Max( 0, SocketCount - mSocketGemList.Count ); }
	}

	protected virtual void OnDestroy()
	{
		if( UniqueID != 0 && CSmartList<DnItem>.FindFromUniqueID( UniqueID ) == this )
			CSmartList<DnItem>.Remove( UniqueID );
	}

	#region Create

	/// <summary>
	/// A new object holding the item, or null when the item table has no such row: a weapon is a
	/// DnWeapon and what is worn on the body (parts, costumes, hair) a DnParts. bRegist makes the
	/// item stand for the held one of its unique ID (FindFromUniqueID), unless a live item does
	/// already; bKeep keeps the object across scene loads.
	/// </summary>
	public static DnItem Create( int nClassID, int nSeed = 0, int nCount = 1, int nEnchant = 0, int nSocketCount = 0, long nUniqueID = 0, DnItemNet.GemInfo[] kGems = null, bool bRegist = false, bool bKeep = false )
	{
		THitem kResource = Singleton<DnTableMng>.Instance.GetItem<THitem>( nClassID, false );
		if( kResource == null )
		{
			Debug.LogWarning( "DnItem.Create : no item " + nClassID );
			return null;
		}

		switch( (ItemType)(byte)kResource._ItemType )
		{
		case ItemType._Weapon:
			return Create<DnWeapon>( kResource, nSeed, nCount, nEnchant, nSocketCount, nUniqueID, kGems, bRegist, bKeep );
		case ItemType._Parts:
		case ItemType._Costume:
		case ItemType._HumanBody:
			return Create<DnParts>( kResource, nSeed, nCount, nEnchant, nSocketCount, nUniqueID, kGems, bRegist, bKeep );
		}
		return Create<DnItem>( kResource, nSeed, nCount, nEnchant, nSocketCount, nUniqueID, kGems, bRegist, bKeep );
	}

	public static T Create<T>( int nClassID, int nSeed = 0, int nCount = 1, int nEnchant = 0, int nSocketCount = 0, long nUniqueID = 0, DnItemNet.GemInfo[] kGems = null, bool bRegist = false, bool bKeep = false ) where T : DnItem
	{
		THitem kResource = Singleton<DnTableMng>.Instance.GetItem<THitem>( nClassID, false );
		if( kResource == null )
		{
			Debug.LogWarning( "DnItem.Create : no item " + nClassID );
			return null;
		}
		return Create<T>( kResource, nSeed, nCount, nEnchant, nSocketCount, nUniqueID, kGems, bRegist, bKeep );
	}

	private static T Create<T>( THitem kResource, int nSeed, int nCount, int nEnchant, int nSocketCount, long nUniqueID, DnItemNet.GemInfo[] kGems, bool bRegist, bool bKeep ) where T : DnItem
	{
		// The object bears the item's name, which screens show (SuccessInfoPopUI's item_name).
		GameObject go = new GameObject( Singleton<UIStringMng>.Instance.GetString( kResource._Name ) );
		if( bKeep )
			DontDestroyOnLoad( go );

		T kItem = go.AddComponent<T>();
		kItem.SetResource( kResource, nSeed, nCount );
		kItem.SetNet( nUniqueID, nCount, nEnchant, nSocketCount, kGems, bRegist );
		return kItem;
	}

	public static DnItem Create( DnItemNet kNet, bool bRegist = false )
	{
		if( kNet == null )
			return null;
		DnItem kItem = Create( kNet.ItemID, kNet.Seed, kNet.Count, kNet.Enchant, kNet.SocketCount, kNet.SerialID, kNet.Gems, bRegist );
		if( kItem != null )
			kItem.EnchantExp = (short)kNet.EnchantExp;
		return kItem;
	}

	public static DnItem Create( DnItemNetSimple kNet, bool bRegist = false )
	{
		if( kNet == null )
			return null;
		return Create( kNet.ItemID, 0, kNet.Count, 0, 0, kNet.SerialID, null, bRegist );
	}

	public static DnItem FindFromUniqueID( long nUniqueID )
	{
		if( nUniqueID == 0 )
			return null;
		return CSmartList<DnItem>.FindFromUniqueID( nUniqueID );
	}

	#endregion

	#region Set

	private void SetResource( THitem kResource, int nSeed, int nCount )
	{
		m_nClassID = kResource.TableID;
		m_nSeed = nSeed;
		m_nCount = nCount;

		m_ItemType = (ItemType)(byte)kResource._ItemType;
		m_ItemSubType = (ItemSubType)kResource._ItemSubType;
		m_ItemGrade = (ItemGrade)kResource._ItemGrade;

		m_szItemName = Singleton<UIStringMng>.Instance.GetString( kResource._Name );
		m_szItemDesc = kResource._Description != 0 ? Singleton<UIStringMng>.Instance.GetString( kResource._Description ) : string.Empty;
		m_szAtlasName = kResource._AtlasName;
		m_IconName = kResource._IconName;
		m_SetId = kResource._SetID;

		m_WPElemental = (DnGameAttribute.ElementalType)kResource._WPElemental;
		_WPElementalAtk = kResource._WPElementalAtk;

		// The table gives each stat as a range; the item's is the middle of it.
		baseAttack = ( kResource._WpAtkMin + kResource._WpAtkMax ) / 2;
		baseDefence = ( kResource._DefenseMin + kResource._DefenseMax ) / 2;

		sellPrice = kResource._SellPrice;
		sellYN = kResource._SellYN;
		enchantMaterialYN = kResource._EnchantMaterialYN;
		upgradeMaterialYN = kResource._UpgradeResultYN;
		craftRecipeID = kResource._CraftRecipeID;

		enchantType = kResource._EnchantType;
		EnchantExp4Mat = kResource._EnchantExp;

		MaxSocketCount = kResource._MaxSocket;
		nSocketUnlockCash = kResource._SocketUnlockCash;

		// The highest enchant level the enchant table has for the item's grade and enchant type.
		EnchantMaxCount = 0;
		if( enchantType > 0 )
		{
			while( DnEnchantItem.GetEnchant( (int)m_ItemGrade, EnchantMaxCount + 1, enchantType ) != null )
				++EnchantMaxCount;
		}

		InitOption();
	}

	private void SetNet( long nUniqueID, int nCount, int nEnchant, int nSocketCount, DnItemNet.GemInfo[] kGems, bool bRegist )
	{
		m_nCount = nCount;
		SocketCount = nSocketCount;

		mSocketGemList.Clear();
		if( kGems != null )
			mSocketGemList.AddRange( kGems );

		UniqueID = nUniqueID;
		if( bRegist && nUniqueID != 0 && CSmartList<DnItem>.FindFromUniqueID( nUniqueID ) == null )
			CSmartList<DnItem>.Add( nUniqueID, this );

		Enchant( nEnchant );
	}

	/// <summary>
	/// Takes what the server now holds of the item (its count, enchant and its exp, sockets and gems).
	/// </summary>
	public void SetItemNet( DnItemNet kNet )
	{
		EnchantExp = (short)kNet.EnchantExp;
		SetNet( kNet.SerialID, kNet.Count, kNet.Enchant, kNet.SocketCount, kNet.Gems, true );
	}

	// The options from the item's affix row: the fixed affix first, then the random ones drawn
	// from the affix group by their frequency, each value between its grade's bounds. The seed
	// draws them, so an item with the same seed has the same options.
	private void InitOption()
	{
		m_nFixedOptionIndex = -1;
		optionNameDesc.Clear();
		optionValueDesc.Clear();
		optionDesc.Clear();
		stateEffectPropertyGroup = new DnStateEffectPropertyGroup( m_szItemName );

		THitemaffix kItemAffix = Singleton<DnTableMng>.Instance.GetItem<THitemaffix>( m_nClassID, false );
		if( kItemAffix == null )
			return;

		System.Random kRandom = new System.Random( m_nSeed );

		if( kItemAffix._FixedAffix1 != 0 )
		{
			THaffix kFixed = Singleton<DnTableMng>.Instance.GetItem<THaffix>( kItemAffix._FixedAffix1, false );
			if( kFixed != null )
			{
				m_nFixedOptionIndex = optionDesc.Count;
				AddOption( kFixed, kRandom );
			}
		}

		if( kItemAffix._RandomAffix == 0 || kItemAffix._RandomAffixCount <= 0 )
			return;

		List<ITableHeader> listAffix = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "affix", "_Group", kItemAffix._RandomAffix, false, false );
		for( int i = 0; i < kItemAffix._RandomAffixCount && listAffix != null; ++i )
		{
			int nTotal = 0;
			foreach( THaffix kAffix in listAffix )
				nTotal += Mathf.Max( 0, kAffix._Frequency );

			int nPick = 0;
			if( nTotal > 0 )
			{
				int nRoll = kRandom.Next( nTotal );
				for( ; nPick < listAffix.Count - 1; ++nPick )
				{
					nRoll -= Mathf.Max( 0, ( (THaffix)listAffix[nPick] )._Frequency );
					if( nRoll < 0 )
						break;
				}
			}

			AddOption( (THaffix)listAffix[nPick], kRandom );
			listAffix.RemoveAt( nPick );
		}
	}

	private void AddOption( THaffix kAffix, System.Random kRandom )
	{
		int nMin = 0, nMax = 0;
		GetAffixRange( kAffix, m_ItemGrade, ref nMin, ref nMax );
		int nValue = nMax > nMin ? kRandom.Next( nMin, nMax + 1 ) : nMin;

		THstateresult kState = new THstateresult();
		kState._Effect = kAffix._Property1;
		kState._EffectValueType = kAffix._ValueType1;
		kState._EffectValue1 = nValue;
		stateEffectPropertyGroup.PropertyList.Add( DnStateEffect.CreateProperty( kState, 0, 0 ) );

		string szName = kAffix._Property1 + " {0}";
		EtTable kTable = Singleton<DnTableMng>.Instance.GetTable( "stateeffect" );
		THstateeffect kEffect = kTable != null ? kTable.Value2Item<string>( "_Effect", kAffix._Property1 ) as THstateeffect : null;
		if( kEffect != null && kEffect._ItemAffixName != 0 )
			szName = Singleton<UIStringMng>.Instance.GetString( kEffect._ItemAffixName );
		if( !szName.Contains( "{0}" ) )
			szName += " {0}";

		string szValue = DnStateEffect.MakeEffectString( kAffix._Property1, (DnStateEffect.ValueType)kAffix._ValueType1, nValue );

		optionNameDesc.Add( szName );
		optionValueDesc.Add( szValue );
		optionDesc.Add( string.Format( szName, szValue ) );
	}

	private static void GetAffixRange( THaffix kAffix, ItemGrade eGrade, ref int nMin, ref int nMax )
	{
		int nGrade = Mathf.Clamp( (int)eGrade, 0, s_szGradeName.Length - 1 );
		Type kType = typeof(THaffix);
		nMin = (int)kType.GetField( string.Format( "_{0}_AffixMinValue", s_szGradeName[nGrade] ) ).GetValue( kAffix );
		nMax = (int)kType.GetField( string.Format( "_{0}_AffixMaxValue", s_szGradeName[nGrade] ) ).GetValue( kAffix );
	}

	#endregion

	#region Enchant

	/// <summary>
	/// Sets the enchant level and the attack and defence it gives.
	/// </summary>
	public void Enchant( int nEnchantCount )
	{
		EnchantCount = nEnchantCount;

		attackValue = baseAttack;
		defenceValue = baseDefence;
		if( EnchantCount > 0 && enchantType > 0 )
			DnEnchantItem.CalcSuccessValue( m_ItemGrade, EnchantCount, baseAttack, baseDefence, enchantType, ref attackValue, ref defenceValue );

		EnchantPointSet();
	}

	/// <summary>
	/// The bonus rate (ten-thousandths) of the next enchant level's row, none at the top level.
	/// </summary>
	public void EnchantPointSet()
	{
		THenchant kNext = IsEnchantMax() || enchantType <= 0 ? null : DnEnchantItem.GetEnchant( (int)m_ItemGrade, EnchantCount + 1, enchantType );
		EnchantPoint = kNext != null ? kNext._LuckyRate : 0;
	}

	public bool IsEnchantMax()
	{
		return EnchantMaxCount > 0 && EnchantCount >= EnchantMaxCount;
	}

	#endregion

	public int GetMeanAttackDamage()
	{
		return attackValue;
	}

	/// <summary>
	/// Whether the item is a piece of a costume set.
	/// </summary>
	public bool CheckCostumeSet()
	{
		return CheckCostumeSet( "_CostumeSet_Back" ) || CheckCostumeSet( "_CostumeSet_Mask" ) || CheckCostumeSet( "_CostumeSet_Hat" );
	}

	/// <summary>
	/// Whether the item is its costume set's piece in that column of the set table
	/// ("_CostumeSet_Back", "_CostumeSet_Mask" or "_CostumeSet_Hat").
	/// </summary>
	public bool CheckCostumeSet( string szSetColumn )
	{
		if( m_ItemType != ItemType._Costume || m_SetId == 0 )
			return false;

		THcostumeset kSet = Singleton<DnTableMng>.Instance.GetItem<THcostumeset>( m_SetId, false );
		if( kSet == null )
			return false;

		System.Reflection.FieldInfo kField = typeof(THcostumeset).GetField( szSetColumn );
		return kField != null && (int)kField.GetValue( kSet ) == m_nClassID;
	}

	#region Static

	public static bool IsEquipItem( ItemType eType )
	{
		switch( eType )
		{
		case ItemType._Weapon:
		case ItemType._Parts:
		case ItemType._Accessory:
		case ItemType._Costume:
			return true;
		}
		return false;
	}

	// The types that stand for the player's wealth rather than for a held item.
	public static bool IsWealth( ItemType eType )
	{
		switch( eType )
		{
		case ItemType._Gold:
		case ItemType._Cash:
		case ItemType._Star:
		case ItemType._Key:
			return true;
		}
		return false;
	}

	/// <summary>
	/// The classes that may use the item: the table's _Class lists them ("1;3"); an item that names
	/// none is for every class.
	/// </summary>
	public static List<DnActorState.ActorType> GetPermitClass( int nClassID )
	{
		List<DnActorState.ActorType> listClass = new List<DnActorState.ActorType>();
		THitem kResource = Singleton<DnTableMng>.Instance.GetItem<THitem>( nClassID, false );
		if( kResource != null && !string.IsNullOrEmpty( kResource._Class ) )
		{
			foreach( string szClass in kResource._Class.Split( ';' ) )
			{
				int nClass;
				if( int.TryParse( szClass.Trim(), out nClass ) && nClass > 0 && !listClass.Contains( (DnActorState.ActorType)nClass ) )
					listClass.Add( (DnActorState.ActorType)nClass );
			}
		}

		if( listClass.Count == 0 )
		{
			foreach( DnActorState.ActorType eType in Enum.GetValues( typeof(DnActorState.ActorType) ) )
			{
				if( eType != DnActorState.ActorType.NONE )
					listClass.Add( eType );
			}
		}
		return listClass;
	}

	public static bool CheckPermitClass( int nClassID, DnActorState.ActorType eActorType )
	{
		return GetPermitClass( nClassID ).Contains( eActorType );
	}

	public static string GetItemName( int nClassID )
	{
		THitem kResource = Singleton<DnTableMng>.Instance.GetItem<THitem>( nClassID, false );
		return kResource != null ? Singleton<UIStringMng>.Instance.GetString( kResource._Name ) : string.Empty;
	}

	public static string GetItemIconName( int nClassID )
	{
		THitem kResource = Singleton<DnTableMng>.Instance.GetItem<THitem>( nClassID, false );
		return kResource != null ? kResource._IconName : string.Empty;
	}

	public static string GetItemAtlasName( int nClassID )
	{
		THitem kResource = Singleton<DnTableMng>.Instance.GetItem<THitem>( nClassID, false );
		return kResource != null ? kResource._AtlasName : string.Empty;
	}

	/// <summary>
	/// The exchange's search tab of an item kind (DnProduct.eSEARCH_TYPE): weapons, then the parts
	/// by slot, the accessories and what is used up; NONE for the rest.
	/// </summary>
	public static int GetItemTabIndex( ItemType eType, ItemSubType eSubType )
	{
		switch( eType )
		{
		case ItemType._Weapon:
			return (int)DnProduct.eSEARCH_TYPE.WEAPON;
		case ItemType._Parts:
			switch( eSubType )
			{
			case ItemSubType._Helmet:	return (int)DnProduct.eSEARCH_TYPE.HELMET;
			case ItemSubType._Gloves:	return (int)DnProduct.eSEARCH_TYPE.GLOVES;
			}
			return (int)DnProduct.eSEARCH_TYPE.ARMOR;
		case ItemType._Accessory:
			return (int)DnProduct.eSEARCH_TYPE.ACCESSORY;
		case ItemType._Plant:
		case ItemType._Material:
		case ItemType._EncantStone:
		case ItemType._RandomBox:
		case ItemType._SkillStone:
		case ItemType._Gem:
		case ItemType._SpecialGem:
		case ItemType._RuneMaterial:
			return (int)DnProduct.eSEARCH_TYPE.CONSUMPTION;
		}
		return (int)DnProduct.eSEARCH_TYPE.NONE;
	}

	public static int GetItemTabIndex( DnItem kItem )
	{
		return GetItemTabIndex( kItem.m_ItemType, kItem.m_ItemSubType );
	}

	#endregion
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What an actor wears: its weapon, its accessories and the parts of its body (armour, costume,
/// hair), each part in the place of its sub type (DnItem.ItemSubType; the costume places of the
/// back, the mask and the hat are 10 to 12). A worn item lives under the actor.
/// </summary>
public class MAPartsBody : MonoBehaviour
{
	// The costume set that the worn back, mask and hat costumes make.
	public class MACostumeSet
	{
		private MAPartsBody m_kBody;

		public MACostumeSet( MAPartsBody kBody )
		{
			m_kBody = kBody;
		}

		// How many pieces of the item's costume set (its "costumeset" row) are worn.
		public int GetEquipedCostumeItemCount( DnItem kItem )
		{
			if( kItem == null )
				return 0;
			THcostumeset kSet = Singleton<DnTableMng>.Instance.GetItem<THcostumeset>( kItem.m_SetId, false );
			if( kSet == null )
				return 0;
			int nCount = 0;
			if( IsWorn( DnItem.ItemSubType._Back, kSet._CostumeSet_Back ) )
				++nCount;
			if( IsWorn( DnItem.ItemSubType._Mask, kSet._CostumeSet_Mask ) )
				++nCount;
			if( IsWorn( DnItem.ItemSubType._Hat, kSet._CostumeSet_Hat ) )
				++nCount;
			return nCount;
		}

		private bool IsWorn( DnItem.ItemSubType eSubType, int nItemID )
		{
			DnParts kParts = m_kBody.GetParts( eSubType );
			return nItemID != 0 && kParts != null && kParts.m_nClassID == nItemID;
		}
	}

	private const int PARTS_COUNT = 13;

	private DnItem m_kWeapon;
	private Dictionary<int, DnItem> m_dicParts = new Dictionary<int, DnItem>();
	private Dictionary<int, DnItem> m_dicAcc = new Dictionary<int, DnItem>();
	private MACostumeSet m_kCostumeSet;

	public MACostumeSet CostumeSet
	{
		get
		{
			if( m_kCostumeSet == null )
				m_kCostumeSet = new MACostumeSet( this );
			return m_kCostumeSet;
		}
	}

	// An item as the server names it.
	public static DnItemNet MakeItemNet( DnItem kItem )
	{
		DnItemNet kNet = new DnItemNet();
		kNet.SerialID = kItem.UniqueID;
		kNet.ItemID = kItem.m_nClassID;
		kNet.Count = (short)kItem.m_nCount;
		kNet.Seed = kItem.m_nSeed;
		kNet.Enchant = (byte)kItem.EnchantCount;
		kNet.SocketCount = (byte)kItem.SocketCount;
		kNet.Gems = kItem.mSocketGemList.ToArray();
		return kNet;
	}

	// Puts the item on in its place; the item worn there before is taken off (it leaves the actor).
	// bUpdateState recomputes the actor's values (hair and the like change none).
	public void EquipFromItem( DnItem kItem, bool bUpdateState )
	{
		if( kItem == null )
			return;

		DnItem kOld = GetParts( kItem );
		if( kOld == kItem )
			return;
		if( kItem is DnWeapon || kItem.m_ItemType == DnItem.ItemType._Weapon )
			m_kWeapon = kItem;
		else if( kItem.m_ItemType == DnItem.ItemType._Accessory )
			m_dicAcc[(int)kItem.m_ItemSubType] = kItem;
		else
			m_dicParts[(int)kItem.m_ItemSubType] = kItem;

		if( kOld != null )
			kOld.transform.parent = null;
		kItem.transform.parent = transform;
		kItem.transform.localPosition = Vector3.zero;
		kItem.transform.localRotation = Quaternion.identity;

		if( bUpdateState )
			UpdateState();
	}

	// Takes the worn item off (it leaves the actor, its object is kept); whether it was worn.
	public bool UnEquipItem( DnItem kItem, bool bUpdateState )
	{
		if( !IsEquipItem( kItem ) )
			return false;
		if( m_kWeapon == kItem )
			m_kWeapon = null;
		RemoveValue( m_dicParts, kItem );
		RemoveValue( m_dicAcc, kItem );
		kItem.transform.parent = null;
		if( bUpdateState )
			UpdateState();
		return true;
	}

	private static void RemoveValue( Dictionary<int, DnItem> dic, DnItem kItem )
	{
		foreach( KeyValuePair<int, DnItem> pair in dic )
		{
			if( pair.Value == kItem )
			{
				dic.Remove( pair.Key );
				return;
			}
		}
	}

	private void UpdateState()
	{
		DnActorState kState = GetComponent<DnActorState>();
		if( kState != null )
			kState.UpdateState();
	}

	public DnWeapon GetWeapon()
	{
		return m_kWeapon as DnWeapon;
	}

	public DnParts GetParts( DnItem.ItemSubType eSubType )
	{
		DnItem kItem;
		m_dicParts.TryGetValue( (int)eSubType, out kItem );
		return kItem as DnParts;
	}

	public DnItem GetAcc( DnItem.ItemSubType eSubType )
	{
		DnItem kItem;
		m_dicAcc.TryGetValue( (int)eSubType, out kItem );
		return kItem;
	}

	// The item worn in the place that kItem would take (null when the place is free).
	public DnItem GetParts( DnItem kItem )
	{
		if( kItem == null )
			return null;
		DnItem kWorn;
		if( kItem is DnWeapon || kItem.m_ItemType == DnItem.ItemType._Weapon )
			return m_kWeapon;
		if( kItem.m_ItemType == DnItem.ItemType._Accessory )
			return m_dicAcc.TryGetValue( (int)kItem.m_ItemSubType, out kWorn ) ? kWorn : null;
		return m_dicParts.TryGetValue( (int)kItem.m_ItemSubType, out kWorn ) ? kWorn : null;
	}

	// The parts by place (DnItem.ItemSubType); bIncludeBody takes in the parts of the body itself
	// (hair and the like, DnItem.ItemType._HumanBody).
	public DnParts[] GetPartsList( bool bIncludeBody )
	{
		int nCount = PARTS_COUNT;
		foreach( int nIndex in m_dicParts.Keys )
			nCount = Mathf.Max( nCount, nIndex + 1 );
		DnParts[] parts = new DnParts[nCount];
		foreach( KeyValuePair<int, DnItem> pair in m_dicParts )
		{
			if( !bIncludeBody && pair.Value.m_ItemType == DnItem.ItemType._HumanBody )
				continue;
			parts[pair.Key] = pair.Value as DnParts;
		}
		return parts;
	}

	public bool IsEquipItem( DnItem kItem )
	{
		if( kItem == null )
			return false;
		foreach( DnItem kWorn in GetEquipItemList() )
		{
			if( kWorn == kItem || ( kItem.UniqueID != 0 && kWorn.UniqueID == kItem.UniqueID ) )
				return true;
		}
		return false;
	}

	// Every item worn.
	public List<DnItem> GetEquipItemList()
	{
		List<DnItem> list = new List<DnItem>();
		if( m_kWeapon != null )
			list.Add( m_kWeapon );
		foreach( DnItem kItem in m_dicAcc.Values )
		{
			if( kItem != null )
				list.Add( kItem );
		}
		foreach( DnItem kItem in m_dicParts.Values )
		{
			if( kItem != null )
				list.Add( kItem );
		}
		return list;
	}
}

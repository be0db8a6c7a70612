using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A house of the village, a row of the "house" table. It has up to five deco slots (the table's
/// parts 1 to 5: the group of decorations a slot takes and the dummy it hangs on) and paint slots
/// (the objects that _CustomColorName of its level names, ';' between slots). The shop of the
/// farm panel lets the player try decorations and paints on it: what is tried on (the preview) is
/// kept apart from what the house owns until it is bought, and ReSetDisposeCashItemPaintColor
/// throws it away.
/// </summary>
public class DnHouseBase : DnStructureBase
{
	/// <summary>
	/// One deco slot.
	/// </summary>
	public class DecoInfo
	{
		// The decorations of this group (THdeco._GroupID) fit the slot.
		public int groupID;
		public string dummyName = string.Empty;
		// The decoration the house owns in the slot, and one tried on it; 0 for none.
		public int decoID;
		public int previewDecoID;
		public Transform dummy;
		public GameObject goDeco;

		public int CurrentDecoID
		{
			get { return previewDecoID != 0 ? previewDecoID : decoID; }
		}
	}

	private const int MAX_PARTS = 5;
	private const float RAYCAST_DISTANCE = 100.0f;

	private THhouse m_thHouse;
	private List<DecoInfo> m_listDeco = new List<DecoInfo>();
	private int[] m_arrColorID = new int[DnResVillageStructureInfo.MAX_COLOR_NUM];

	private bool m_bEditMode = false;
	private int m_nEditGroupID = -1;

	// The paint tried on the house (a "color" row), 0 for none, and the paint slot it is on.
	public int nPreviewPaintColorTableID = 0;
	private int m_nPreviewPaintSlot = 0;

	public List<DecoInfo> DecoList
	{
		get { return m_listDeco; }
	}

	// The decorations tried on the house and not bought, slot by slot.
	public List<int> PreviewDecoTargetItemIDs
	{
		get
		{
			List<int> list = new List<int>();
			foreach( DecoInfo info in m_listDeco )
			{
				if( info.previewDecoID != 0 )
					list.Add( info.previewDecoID );
			}
			return list;
		}
	}

	// The name of the house at its level ("houseexp" _Name).
	public string Name
	{
		get
		{
			THhouseexp thExp = GetHouseExp( houseType, level );
			if( thExp == null )
				return houseType.ToString();
			return Singleton<UIStringMng>.Instance.GetString( thExp._Name );
		}
	}

	// The "houseexp" row of a house type at a level, or null.
	public static THhouseexp GetHouseExp( HouseType eHouseType, int nLevel )
	{
		List<ITableHeader> list = Singleton<DnTableMng>.Instance.Value2ItemList<int>( "houseexp", "_HouseType", (int)eHouseType, true, false );
		if( list == null )
			return null;
		foreach( THhouseexp row in list )
		{
			if( row._HouseLevel == nLevel )
				return row;
		}
		return null;
	}

	public override void Setup( DnResVillageStructureInfo.StructureNet kNet )
	{
		Type = StructureType.House;
		m_thHouse = Singleton<DnTableMng>.Instance.GetItem<THhouse>( kNet.m_nClassID, false );
		houseType = m_thHouse != null ? (HouseType)m_thHouse._HouseType : HouseType.None;

		base.Setup( kNet );

		for( int i = 0; i < m_listDeco.Count && i < kNet.m_nPartID.Length; ++i )
			AttachDeco( true, i, kNet.m_nPartID[i] );

		for( int i = 0; i < m_arrColorID.Length; ++i )
			m_arrColorID[i] = i < kNet.m_nColorID.Length ? kNet.m_nColorID[i] : 0;
		nPreviewPaintColorTableID = 0;
		ApplyPaint();
	}

	public override void SetLevel( byte nLevel )
	{
		base.SetLevel( nLevel );
		BuildDecoSlots();
		ApplyPaint();
	}

	protected override string GetObjectName( int nLevel )
	{
		return GetIndexedString( m_thHouse, "_ObjectName", Mathf.Clamp( nLevel, 0, MAX_LEVEL ) );
	}

	// Makes the deco slots of the row on the model of the level, keeping what they hold.
	private void BuildDecoSlots()
	{
		List<DecoInfo> listOld = m_listDeco;
		m_listDeco = new List<DecoInfo>();
		if( m_thHouse == null )
			return;

		int nCount = Mathf.Min( m_thHouse._PartsCount, MAX_PARTS );
		for( int i = 0; i < nCount; ++i )
		{
			DecoInfo info = new DecoInfo();
			int nPart = i + 1;
			info.groupID = GetPartsInt( nPart, "GroupID" );
			info.dummyName = GetPartsString( nPart, "DummyName" );

			GameObject goDummy = string.IsNullOrEmpty( info.dummyName ) ? null : SundriesFunc.FindChildObject( m_goModel, info.dummyName );
			if( goDummy == null )
			{
				goDummy = new GameObject( string.IsNullOrEmpty( info.dummyName ) ? "Parts" + nPart : info.dummyName );
				goDummy.transform.parent = m_goModel.transform;
				goDummy.transform.localPosition = Vector3.zero;
			}
			// The drop of a decoration finds its slot by this collider.
			if( goDummy.GetComponent<Collider>() == null )
				goDummy.AddComponent<BoxCollider>();
			info.dummy = goDummy.transform;

			if( i < listOld.Count )
			{
				info.decoID = listOld[i].decoID;
				info.previewDecoID = listOld[i].previewDecoID;
			}
			m_listDeco.Add( info );
			RefreshDecoObject( info );
		}
	}

	private string GetPartsString( int nPart, string szName )
	{
		System.Reflection.FieldInfo field = typeof(THhouse).GetField( "_Parts" + nPart + szName );
		if( field == null )
			return string.Empty;
		object value = field.GetValue( m_thHouse );
		return value != null ? value.ToString() : string.Empty;
	}

	private int GetPartsInt( int nPart, string szName )
	{
		int nValue;
		int.TryParse( GetPartsString( nPart, szName ), out nValue );
		return nValue;
	}

	/// <summary>
	/// Turns the deco edit mode on for the slots of a group, or off (the group is then -1).
	/// </summary>
	public void ToggleEditMode( bool bEdit, int nGroupID = -1 )
	{
		m_bEditMode = bEdit;
		m_nEditGroupID = bEdit ? nGroupID : -1;
	}

	/// <summary>
	/// The slot that the edit mode works on: the first empty slot of the edit group, else its first
	/// slot; -1 out of edit mode or when no slot takes the group.
	/// </summary>
	public int FindEditModeIndex()
	{
		if( !m_bEditMode )
			return -1;

		int nFirst = -1;
		for( int i = 0; i < m_listDeco.Count; ++i )
		{
			if( m_listDeco[i].groupID != m_nEditGroupID )
				continue;
			if( m_listDeco[i].CurrentDecoID == 0 )
				return i;
			if( nFirst == -1 )
				nFirst = i;
		}
		return nFirst;
	}

	// Whether the slot takes the decoration: its group fits and it does not hold it already. A paint
	// (a "color" row) goes on paint slot 0 whatever the slot, when the house does not have it there.
	public bool CanAddDeco( int nIndex, int nDecoID )
	{
		if( Singleton<DnTableMng>.Instance.GetItem<THcolor>( nDecoID, false ) != null )
			return m_arrColorID[0] != nDecoID;
		if( nIndex < 0 || nIndex >= m_listDeco.Count )
			return false;

		THdeco thDeco = Singleton<DnTableMng>.Instance.GetItem<THdeco>( nDecoID, false );
		if( thDeco == null )
			return false;

		DecoInfo info = m_listDeco[nIndex];
		return thDeco._GroupID == info.groupID && info.CurrentDecoID != nDecoID;
	}

	/// <summary>
	/// Puts a decoration in a slot: as the house's own (bOwned, from the server's info) or tried on.
	/// Trying on what the slot owns takes the trial off. bCheck first asks CanAddDeco.
	/// </summary>
	public bool AttachDeco( bool bOwned, int nIndex, int nDecoID, bool bCheck = false )
	{
		if( nIndex < 0 || nIndex >= m_listDeco.Count )
			return false;
		if( bCheck && !CanAddDeco( nIndex, nDecoID ) )
			return false;

		DecoInfo info = m_listDeco[nIndex];
		if( bOwned )
		{
			info.decoID = nDecoID;
			info.previewDecoID = 0;
		}
		else
		{
			info.previewDecoID = ( nDecoID == info.decoID ) ? 0 : nDecoID;
		}

		RefreshDecoObject( info );
		return true;
	}

	// Shows the decoration of the slot on its dummy.
	private void RefreshDecoObject( DecoInfo info )
	{
		if( info.goDeco != null )
		{
			Object.DestroyImmediate( info.goDeco );
			info.goDeco = null;
		}

		THdeco thDeco = info.CurrentDecoID == 0 ? null : Singleton<DnTableMng>.Instance.GetItem<THdeco>( info.CurrentDecoID, false );
		if( thDeco == null || info.dummy == null )
			return;

		GameObject goPrefab = string.IsNullOrEmpty( thDeco._ObjectName ) ? null : Singleton<EtResMng>.Instance.Load<GameObject>( thDeco._ObjectName );
		info.goDeco = goPrefab != null ? SundriesFunc.Instantiate( goPrefab ) : new GameObject( "Deco" + info.CurrentDecoID );
		info.goDeco.transform.parent = info.dummy;
		info.goDeco.transform.localPosition = Vector3.zero;
		info.goDeco.transform.localRotation = Quaternion.identity;

		if( !string.IsNullOrEmpty( thDeco._ActionName ) )
		{
			Animation animation = info.goDeco.GetComponentInChildren<Animation>();
			if( animation != null )
				animation.Play( thDeco._ActionName );
		}
	}

	/// <summary>
	/// Tries a paint (a "color" row) on a paint slot; trying on what the house owns takes the trial
	/// off.
	/// </summary>
	public void ChangePaint( int nSlot, int nColorID )
	{
		if( nSlot < 0 || nSlot >= m_arrColorID.Length )
			return;

		m_nPreviewPaintSlot = nSlot;
		nPreviewPaintColorTableID = ( nColorID == m_arrColorID[nSlot] ) ? 0 : nColorID;
		ApplyPaint();
	}

	// The paint of each slot as the house looks now: the one tried on, else the one it owns.
	public int[] GetPaintIDs()
	{
		int[] arrColorID = (int[])m_arrColorID.Clone();
		if( nPreviewPaintColorTableID != 0 )
			arrColorID[m_nPreviewPaintSlot] = nPreviewPaintColorTableID;
		return arrColorID;
	}

	/// <summary>
	/// Throws away what is tried on the house and not bought: the paint and the decorations.
	/// </summary>
	public void ReSetDisposeCashItemPaintColor()
	{
		nPreviewPaintColorTableID = 0;
		ApplyPaint();

		foreach( DecoInfo info in m_listDeco )
		{
			if( info.previewDecoID == 0 )
				continue;
			info.previewDecoID = 0;
			RefreshDecoObject( info );
		}
	}

	// Colours the objects of each paint slot with its paint: the trial, the owned one or the
	// default of the row.
	private void ApplyPaint()
	{
		if( m_thHouse == null || m_goModel == null )
			return;

		string[] szNames = GetIndexedString( m_thHouse, "_CustomColorName", Mathf.Clamp( level, 0, MAX_LEVEL ) ).Split( ';' );
		string[] szDefaults = m_thHouse._DefaultCustomColor.Split( ';' );
		for( int nSlot = 0; nSlot < szNames.Length && nSlot < m_arrColorID.Length; ++nSlot )
		{
			if( string.IsNullOrEmpty( szNames[nSlot] ) )
				continue;

			int nColorID = m_arrColorID[nSlot];
			if( nPreviewPaintColorTableID != 0 && m_nPreviewPaintSlot == nSlot )
				nColorID = nPreviewPaintColorTableID;
			if( nColorID == 0 && nSlot < szDefaults.Length )
				int.TryParse( szDefaults[nSlot], out nColorID );
			if( nColorID == 0 )
				continue;

			GameObject goTarget = SundriesFunc.FindChildObject( m_goModel, szNames[nSlot] );
			if( goTarget == null )
				continue;
			Color color = SundriesFunc.GetColor( nColorID );
			foreach( Renderer renderer in goTarget.GetComponentsInChildren<Renderer>( true ) )
				renderer.material.color = color;
		}
	}

	/// <summary>
	/// What the trials cost: the shop prices of the decorations and the paint tried on.
	/// </summary>
	public void GetPreviewPrice( out int nCash, out int nGold )
	{
		nCash = 0;
		nGold = 0;

		CashTask cashTask = Singleton<TaskManager>.Instance.GetTask<CashTask>();
		if( cashTask == null )
			return;

		foreach( int nDecoID in PreviewDecoTargetItemIDs )
		{
			CashTask.CashItemInfo item = cashTask.GetCashItemInfo( DnShop_Common.Category.Deco, nDecoID );
			if( item == null )
				continue;
			nCash += item.nCash;
			nGold += item.nGold;
		}

		if( nPreviewPaintColorTableID != 0 )
		{
			CashTask.CashItemInfo item = cashTask.GetCashItemInfo( DnShop_Common.Category.Paint, nPreviewPaintColorTableID );
			if( item != null )
			{
				nCash += item.nCash;
				nGold += item.nGold;
			}
		}
	}

	/// <summary>
	/// The deco slot whose dummy or decoration the ray hits, among the slots of the edit group in
	/// edit mode (every slot out of it); -1 for none.
	/// </summary>
	public int RaycastDeco( Ray ray )
	{
		RaycastHit hitInfo;
		for( int i = 0; i < m_listDeco.Count; ++i )
		{
			DecoInfo info = m_listDeco[i];
			if( m_bEditMode && info.groupID != m_nEditGroupID )
				continue;

			if( info.dummy != null )
			{
				foreach( Collider collider in info.dummy.GetComponentsInChildren<Collider>() )
				{
					if( collider.Raycast( ray, out hitInfo, RAYCAST_DISTANCE ) )
						return i;
				}
			}
		}
		return -1;
	}

	// Whether the ray hits the house.
	public bool RaycastPaint( Ray ray )
	{
		RaycastHit hitInfo;
		foreach( Collider collider in SundriesFunc.GetComponents<Collider>( gameObject ) )
		{
			if( collider.Raycast( ray, out hitInfo, RAYCAST_DISTANCE ) )
				return true;
		}
		return false;
	}
}

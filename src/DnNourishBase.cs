using UnityEngine;

/// <summary>
/// A nourish structure of a house (a "nourish" row): a field or a mine where a worker NPC grows
/// one element at a time (PossibleGrowElement). Its state is IDLE while it grows nothing, GROW
/// while it does, and DRAG_REACTION while an element of the farm panel is dragged over it (the
/// drag sends "DragReaction" and "Idle" through CmdAction).
/// </summary>
public class DnNourishBase : DnStructureBase
{
	public enum FSM
	{
		IDLE,
		DRAG_REACTION,
		GROW,
	}

	// The names GrowDragDrop and ElementInfoUI give the idle state.
	public static class State
	{
		public const FSM Idle = FSM.IDLE;
	}

	public static class STATE
	{
		public const FSM NONE = FSM.IDLE;
	}

	private THnourish m_thNourish;
	private Grow_Element m_kGrowElement = Grow_Element.NONE;

	public FSM state { get; private set; }

	// The house the nourish belongs to (_ParentStructureID), once VillageTask has joined them.
	public DnHouseBase ParentHouse { get; private set; }

	// The element that grows on it, Grow_Element.NONE when none does.
	public Grow_Element PossibleGrowElement
	{
		get { return m_kGrowElement; }
	}

	// The row of the house this nourish belongs to.
	public int ParentStructureID
	{
		get { return m_thNourish != null ? m_thNourish._ParentStructureID : 0; }
	}

	public override void Setup( DnResVillageStructureInfo.StructureNet kNet )
	{
		Type = StructureType.Nourish;
		m_thNourish = Singleton<DnTableMng>.Instance.GetItem<THnourish>( kNet.m_nClassID, false );
		houseType = m_thNourish != null ? (HouseType)m_thNourish._HouseType : HouseType.None;
		state = FSM.IDLE;

		base.Setup( kNet );
	}

	protected override string GetObjectName( int nLevel )
	{
		return GetIndexedString( m_thNourish, "_ObjectName", Mathf.Clamp( nLevel, 0, MAX_LEVEL ) );
	}

	public void SetParentHouse( DnHouseBase house )
	{
		if( ParentHouse != null )
			ParentHouse.NourishChild.Remove( this );
		ParentHouse = house;
		if( house != null && !house.NourishChild.Contains( this ) )
			house.NourishChild.Add( this );
	}

	public override DnHouseBase GetBaseHouse()
	{
		return ParentHouse;
	}

	/// <summary>
	/// "DragReaction" starts the reaction of an idle nourish to a dragged element and "Idle" ends
	/// it; neither touches a nourish that grows.
	/// </summary>
	public override void CmdAction( string szAction )
	{
		switch( szAction )
		{
		case "Idle":
			if( state != FSM.DRAG_REACTION )
				return;
			state = FSM.IDLE;
			break;
		case "DragReaction":
			if( state != FSM.IDLE )
				return;
			state = FSM.DRAG_REACTION;
			break;
		}
		base.CmdAction( szAction );
	}

	// The element the server says grows here (the work status), or none.
	public void SetGrowElement( Grow_Element kElement )
	{
		m_kGrowElement = kElement != null ? kElement : Grow_Element.NONE;
		state = ( m_kGrowElement == Grow_Element.NONE ) ? FSM.IDLE : FSM.GROW;
		base.CmdAction( state == FSM.GROW ? "Grow" : "Idle" );
	}

	/// <summary>
	/// Opens the farm panel on this nourish (its "farmtabtype" tabs) with the structure camera.
	/// </summary>
	public void OpenFarmBaseUI()
	{
		if( FarmBaseUI.Instance == null )
			return;

		FarmBaseUI.Instance.OpenUI( this );
		DnCamera.SetActive<DnStructureViewCamera>( DnCamera.ActiveCameraEffect.MovePosition, 1.0f );
	}

	/// <summary>
	/// Asks to grow an element ("farmelement" row) here: the nourish must be idle and the player
	/// must have its gold.
	/// </summary>
	public void RequestGrow( int nElementID )
	{
		if( state != FSM.IDLE || m_kGrowElement != Grow_Element.NONE )
			return;

		THfarmelement thElement = Singleton<DnTableMng>.Instance.GetItem<THfarmelement>( nElementID, false );
		if( thElement == null )
			return;

		if( !Task<PlayerTask>.Instance.Inventory.IsEnoughGold( thElement._CostGold ) )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 4733 ) );
			return;
		}

		DnReqVillageGrow kPacket = new DnReqVillageGrow();
		kPacket.m_nStructureUnique = Unique;
		kPacket.m_nElementID = nElementID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.GROW, kPacket );
	}

	// Whether what grows here is ripe: its time is up and it waits to be harvested.
	public bool IsRipe
	{
		get { return state == FSM.GROW && DnDate.CurrentDiffSeconds() >= m_kGrowElement.EndTime; }
	}

	// Asks to take what has grown here into the inventory.
	public void RequestHarvest()
	{
		if( !IsRipe )
			return;

		DnReqVillageHarvest kPacket = new DnReqVillageHarvest();
		kPacket.m_nStructureUnique = Unique;
		Singleton<PmNetworkManager>.Instance.SendWebPacketVillage( DnProtocol.eSubCommand_Village.HARVEST, kPacket );
	}

	/// <summary>
	/// A touch on the nourish: what is ripe is harvested, an idle one opens its farm panel.
	/// </summary>
	protected override void OnClick()
	{
		if( IsRipe )
			RequestHarvest();
		else if( state == FSM.IDLE && 0 < level )
			OpenFarmBaseUI();
	}

	/// <summary>
	/// The rows of the farm panel's grow tab: a GrowItem for each element that the house's level
	/// lets grow ("houseexp" _UseFarm), each dropped on the nourish structures of the house.
	/// </summary>
	public void FillGrowList( UIGrid grid )
	{
		GameObject goPrefab = SundriesFunc.RefreshGridPanel( grid, "UI/GrowItem" );
		THhouseexp thExp = ParentHouse != null ? DnHouseBase.GetHouseExp( ParentHouse.houseType, ParentHouse.level ) : null;
		if( goPrefab == null || thExp == null )
			return;

		foreach( string szID in thExp._UseFarm.Split( ';' ) )
		{
			int nElementID;
			THfarmelement thElement = int.TryParse( szID, out nElementID ) ? Singleton<DnTableMng>.Instance.GetItem<THfarmelement>( nElementID, false ) : null;
			if( thElement == null )
				continue;

			GameObject goItem = NGUITools.AddChild( grid.gameObject, goPrefab );
			goItem.name = szID;
			goItem.GetComponent<UIDragPanelContents>().draggablePanel = grid.transform.parent.GetComponent<UIDraggablePanel>();
			goItem.GetComponent<GrowItem>().farmElementID = nElementID;
			SundriesFunc.GetComponentInChildren<UILabel>( goItem, "Label_Name", true ).text = Singleton<UIStringMng>.Instance.GetString( thElement._Name );
			SundriesFunc.GetComponentInChildren<UILabel>( goItem, "Label_Price", true ).text = thElement._CostGold.ToString();
			GrowDragDrop kDrag = goItem.GetComponent<GrowDragDrop>();
			foreach( DnNourishBase nourish in ParentHouse.NourishChild )
				kDrag.AddResponeStructure( nourish );
		}
	}

	/// <summary>
	/// Asks to stop the work on this nourish.
	/// </summary>
	public void RequestGrowCancel()
	{
		if( m_kGrowElement == Grow_Element.NONE )
			return;

		// The protocol has no request for it: a work ends with its harvest. The farm panel asks it
		// only for a working worker, whom it does not offer to dismiss.
		Debug.LogWarning( string.Format( "DnNourishBase.RequestGrowCancel : no grow cancel request in the protocol (element {0})", m_kGrowElement.ElementID ) );
	}
}

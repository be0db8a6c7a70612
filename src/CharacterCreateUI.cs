/*
 * Builds the class picker each time the screen opens: the charcreate table's rows are copied into
 * m_listClass in table order, and each row gets a button in the grid, named with its index. A
 * press sends the button to OnClickClass, which reads that index back and calls Select to show the
 * class's name and description. Create sends the selected row's actor ID and the first ID of each
 * colour list as a SECOND_CREATE_CHAR request.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The character creation screen: one button a class of the charcreate table, the chosen class's
/// name and description, and Create, which asks the server for the new character in that class
/// with the class's first colours.
/// </summary>
public class CharacterCreateUI : GeneralUI
{
	public UIGrid m_gridClass;
	public GameObject m_prefClassItem;
	public UILabel m_lblClassName;
	public UILabel m_lblDescription;

	private List<THcharcreate> m_listClass = new List<THcharcreate>();
	private int m_nSelect = -1;

	public override void Open()
	{
		base.Open();

		foreach( Transform child in m_gridClass.transform )
			Destroy( child.gameObject );
		m_listClass.Clear();
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "charcreate" );
		if( table != null )
		{
			foreach( THcharcreate row in table.GetItemList() )
				m_listClass.Add( row );
		}

		for( int i = 0; i < m_listClass.Count; ++i )
		{
			GameObject item = NGUITools.AddChild( m_gridClass.gameObject, m_prefClassItem );
			// The index in the name is how OnClickClass finds the row: "Class3" loses its
			// five-letter prefix and parses to 3.
			item.name = string.Format( "Class{0}", i );
			SundriesFunc.GetComponentInChildren<UILabel>( item, "Label", false ).text = Singleton<UIStringMng>.Instance.GetString( m_listClass[i]._ActorName );
			UIButtonMessage message = item.GetComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnClickClass";
		}
		m_gridClass.Reposition();
		// An empty table leaves nothing selected (-1), which blanks both labels and makes Create
		// do nothing.
		Select( m_listClass.Count > 0 ? 0 : -1 );
	}

	public void Select( int nIndex )
	{
		m_nSelect = nIndex;
		bool bValid = nIndex >= 0 && nIndex < m_listClass.Count;
		m_lblClassName.text = bValid ? Singleton<UIStringMng>.Instance.GetString( m_listClass[nIndex]._ActorName ) : string.Empty;
		m_lblDescription.text = bValid ? Singleton<UIStringMng>.Instance.GetString( m_listClass[nIndex]._ActorDescription ) : string.Empty;
	}

	void OnClickClass( GameObject item )
	{
		Select( int.Parse( item.name.Substring( 5 ) ) );
	}

	void OnClickCreate()
	{
		if( m_nSelect < 0 || m_nSelect >= m_listClass.Count )
			return;
		THcharcreate row = m_listClass[m_nSelect];
		DnReqCharSecondCreateChar kRequest = new DnReqCharSecondCreateChar();
		kRequest.m_bytClass = (byte)row._ActorID;
		kRequest.m_uHairColor = FirstColor( row._HairColor );
		kRequest.m_uEyeColor = FirstColor( row._EyeColor );
		kRequest.m_uBodyColor = FirstColor( row._BodyColor );
		Singleton<PmNetworkManager>.Instance.SendWebPacketChar( DnProtocol.eSubCommand_Char.SECOND_CREATE_CHAR, kRequest );
	}

	// The first of a class's colours, colour table IDs separated by ';'.
	static uint FirstColor( string strColors )
	{
		uint uColor;
		string[] colors = strColors.Split( ';' );
		// A string with no ';' is a single colour; "12;7" gives 12, and a first part that doesn't
		// parse gives 0.
		return uint.TryParse( colors[0], out uColor ) ? uColor : 0;
	}
}

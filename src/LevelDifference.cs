using System.Collections.Generic;

/// <summary>
/// The modifiers that apply by the level difference between two sides, one band of the leveldiff
/// table each.
/// </summary>
public class LevelDifference : Singleton<LevelDifference>
{
	private List<THleveldiff> m_listBand = new List<THleveldiff>();

	private LevelDifference()
	{
	}

	public void Initialize()
	{
		m_listBand.Clear();
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "leveldiff" );
		if( table == null )
			return;
		foreach( THleveldiff row in table.GetItemList() )
			m_listBand.Add( row );
	}
}

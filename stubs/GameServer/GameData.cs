// Stand-in for the game server's copy of the game data: the tables under Resources/Table that its
// commands read (the items, bag sizes, random boxes, colours, avatars), loaded as the client loads
// them (Resources.Load of Table/<name>, the game's own EtTable and TH row classes), each the first
// time it is asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameServer
{
	public class GameData
	{
		private Dictionary<string, EtTable> m_dicTable = new Dictionary<string, EtTable>( StringComparer.OrdinalIgnoreCase );

		// The table of that name, null when there is no such file or row class.
		public EtTable Table( string strName )
		{
			lock( m_dicTable )
			{
				EtTable kTable;
				if( m_dicTable.TryGetValue( strName, out kTable ) )
					return kTable;

				Type kRowType = typeof(THitem).Assembly.GetType( "TH" + strName.ToLowerInvariant(), false, true );
				TextAsset kText = Resources.Load<TextAsset>( "Table/" + strName );
				kTable = ( kRowType != null && kText != null ) ? new EtTable( strName, kRowType, kText.text ) : null;
				m_dicTable[strName] = kTable;
				return kTable;
			}
		}

		public T Row<T>( string strTable, int nTableID ) where T : ITableHeader
		{
			EtTable kTable = Table( strTable );
			return kTable != null ? kTable.GetItem<T>( nTableID, false ) : null;
		}

		public THitem Item( int nItemID )
		{
			return Row<THitem>( "item", nItemID );
		}

		// The rows of a table, in file order (none when there is no such table).
		public List<T> Rows<T>( string strTable ) where T : ITableHeader
		{
			List<T> list = new List<T>();
			EtTable kTable = Table( strTable );
			if( kTable != null )
			{
				foreach( ITableHeader kRow in kTable.GetItemList() )
					list.Add( (T)kRow );
			}
			return list;
		}
	}
}

// Stand-in for the game server's copy of the game data: the tables that the client ships under
// Resources/Table, read through the engine stand-in's Resources as the client reads them, each
// once, when a command first asks for it. The server sells and draws from these rows.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameServer
{
	public class GameTables
	{
		private Dictionary<string, EtTable> m_dicTables = new Dictionary<string, EtTable>( StringComparer.OrdinalIgnoreCase );

		// The table of that name (the file Table/<name>.txt, rows of TH<name>), null when there is none.
		public EtTable Get( string strName )
		{
			lock( m_dicTables )
			{
				EtTable kTable;
				if( m_dicTables.TryGetValue( strName, out kTable ) )
					return kTable;

				Type kRowType = typeof(EtTable).Assembly.GetType( "TH" + strName.ToLowerInvariant(), false, true );
				TextAsset kText = kRowType != null ? Resources.Load<TextAsset>( "Table/" + strName ) : null;
				kTable = kText != null ? new EtTable( strName, kRowType, kText.text ) : null;
				m_dicTables[strName] = kTable;
				return kTable;
			}
		}

		// The row of the table, null when there is no such table or row.
		public T GetRow<T>( string strName, int nTableID ) where T : ITableHeader
		{
			EtTable kTable = Get( strName );
			return kTable != null ? kTable.GetItem<T>( nTableID, false ) : null;
		}
	}
}

// Stand-in for the game server's copy of the game data: the client's tables (Resources/Table/<name>.txt,
// the format of DnTableMng), read once each through the game's own EtTable, for the rules that the
// commands apply (prices, rewards, limits). A table that is not there has no rows.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
	public static class GameTable
	{
		private static readonly object s_Lock = new object();
		private static Dictionary<string, EtTable> s_dicTable = new Dictionary<string, EtTable>( StringComparer.OrdinalIgnoreCase );

		// The table of that name (its rows of class TH<name in lower case>); null when the game has
		// no such row class or no such file.
		public static EtTable Table( string strName )
		{
			lock( s_Lock )
			{
				EtTable kTable;
				if( s_dicTable.TryGetValue( strName, out kTable ) )
					return kTable;

				Type kRowType = typeof(EtTable).Assembly.GetType( "TH" + strName.ToLowerInvariant(), false, true );
				string strFolder = Path.Combine( UnityEngine.Resources.RootFolder, "Table" );
				string strPath = Array.Find( Directory.GetFiles( strFolder, "*.txt" ), f => string.Equals( Path.GetFileNameWithoutExtension( f ), strName, StringComparison.OrdinalIgnoreCase ) );
				kTable = kRowType != null && strPath != null ? new EtTable( strName, kRowType, File.ReadAllText( strPath ) ) : null;
				s_dicTable.Add( strName, kTable );
				return kTable;
			}
		}

		// The table of the row class T (THskill -> skill.txt); no rows when there is no file.
		private static EtTable Table<T>() where T : ITableHeader
		{
			return Table( typeof(T).Name.Substring( 2 ) ) ?? new EtTable( typeof(T).Name.Substring( 2 ), typeof(T), string.Empty );
		}

		public static T Get<T>( int nTableID ) where T : ITableHeader
		{
			return Table<T>().GetItem<T>( nTableID, false );
		}

		// The first row that matches, in table order; null when none does.
		public static T Find<T>( Predicate<T> match ) where T : ITableHeader
		{
			foreach( ITableHeader kRow in Table<T>().Values )
			{
				if( match( (T)kRow ) )
					return (T)kRow;
			}
			return null;
		}

		public static List<T> FindAll<T>( Predicate<T> match ) where T : ITableHeader
		{
			List<T> list = new List<T>();
			foreach( ITableHeader kRow in Table<T>().Values )
			{
				if( match( (T)kRow ) )
					list.Add( (T)kRow );
			}
			return list;
		}
	}
}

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
		private static Dictionary<Type, EtTable> s_dicTable = new Dictionary<Type, EtTable>();

		// The table of the row class T (THskill -> skill.txt).
		private static EtTable Table<T>() where T : ITableHeader
		{
			lock( s_Lock )
			{
				EtTable kTable;
				if( s_dicTable.TryGetValue( typeof(T), out kTable ) )
					return kTable;

				string strPath = Path.Combine( UnityEngine.Resources.RootFolder, "Table", typeof(T).Name.Substring( 2 ) + ".txt" );
				kTable = new EtTable( typeof(T).Name.Substring( 2 ), typeof(T), File.Exists( strPath ) ? File.ReadAllText( strPath ) : string.Empty );
				s_dicTable.Add( typeof(T), kTable );
				return kTable;
			}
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

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The object that drives the network every frame: PmNetworkManager.Update reads what the game
/// server sent and keeps the connections alive. GOCommandResult keeps the results of the GM
/// commands.
/// </summary>
public class PmNetworkGO : MonoBehaviour
{
	public static class GOCommandResult
	{
		private const int MAX_LINE = 20;
		private static List<string> m_listText = new List<string>();

		public static IList<string> Texts
		{
			get { return m_listText; }
		}

		public static void PushText( string szText )
		{
			m_listText.Add( szText );
			if( m_listText.Count > MAX_LINE )
				m_listText.RemoveAt( 0 );
			Debug.Log( szText );
		}
	}

	public static GameObject CreateGameObject()
	{
		GameObject go = new GameObject( "PmNetworkGO" );
		go.AddComponent<PmNetworkGO>();
		DontDestroyOnLoad( go );
		return go;
	}

	void Update()
	{
		Singleton<PmNetworkManager>.Instance.Update();
	}
}

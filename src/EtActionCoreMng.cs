using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Keeps the action files (the XML signal lists of EtActionSignal) that actors and effects have
/// loaded, so that each is read once. An action file is a text file under Resources/, read by the
/// path the actor table names (THactor._ActionName); its format is described in EtActionBase.
/// </summary>
public class EtActionCoreMng : Singleton<EtActionCoreMng>
{
	private Dictionary<string, List<EtActionBase.ActionElement>> m_dicAction = new Dictionary<string, List<EtActionBase.ActionElement>>();
	// Whether the loaded actions are kept across ClearAction.
	private bool m_bKeepCache;

	private EtActionCoreMng()
	{
	}

	public void Initialize( bool bKeepCache )
	{
		m_bKeepCache = bKeepCache;
		m_dicAction.Clear();
	}

	public void ClearAction()
	{
		if( !m_bKeepCache )
			m_dicAction.Clear();
	}

	public void Uninitialize()
	{
		m_dicAction.Clear();
	}

	// The elements of the action file at szPath; an empty list when there is no such file (an
	// actor without action data then plays every action as a blank one).
	public List<EtActionBase.ActionElement> LoadAction( string szPath )
	{
		if( string.IsNullOrEmpty( szPath ) )
			return new List<EtActionBase.ActionElement>();

		List<EtActionBase.ActionElement> list;
		if( m_dicAction.TryGetValue( szPath, out list ) )
			return list;

		list = new List<EtActionBase.ActionElement>();
		TextAsset kText = Resources.Load<TextAsset>( szPath );
		if( kText != null )
		{
			try
			{
				XmlDocument kDoc = new XmlDocument();
				kDoc.LoadXml( kText.text );
				foreach( XmlNode node in kDoc.DocumentElement.ChildNodes )
				{
					XmlElement kElement = node as XmlElement;
					if( kElement == null || kElement.Name != "Element" )
						continue;
					list.Add( EtActionBase.ActionElement.Load( kElement ) );
				}
			}
			catch( XmlException e )
			{
				Debug.LogWarning( "EtActionCoreMng.LoadAction : " + szPath + " : " + e.Message );
			}
		}
		m_dicAction[szPath] = list;
		return list;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the action files (the XML signal lists of EtActionSignal) that actors and effects have
/// loaded, so that each is read once.
/// </summary>
public class EtActionCoreMng : Singleton<EtActionCoreMng>
{
	private Dictionary<string, TextAsset> m_dicAction = new Dictionary<string, TextAsset>();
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
}

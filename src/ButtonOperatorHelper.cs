using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The operator (guide) steps of the table "operator" that name a button of a screen
/// (THoperator._Parameter2): UIMng._ButtonOperatorHelper puts one helper on each such button and
/// adds the steps to it. Until the player has pressed the button once, the guide calls for it
/// (InduceAlarmUI) with the text of its first step; the press is kept per account.
/// </summary>
public class ButtonOperatorHelper : MonoBehaviour
{
	/// <summary>
	/// The screen the button belongs to.
	/// </summary>
	public GameObject refUI;

	private List<THoperator> m_lstOperator = new List<THoperator>();

	/// <summary>
	/// A step added again is kept once.
	/// </summary>
	public void AddOperator( THoperator kOperator )
	{
		if( !m_lstOperator.Contains( kOperator ) )
			m_lstOperator.Add( kOperator );
	}

	void Start()
	{
		if( m_lstOperator.Exists( k => PlayerPrefs.GetInt( _Key( k ), 0 ) == 0 ) )
			InduceAlarmUI.StartAlarm( _Path(), Singleton<UIStringMng>.Instance.GetString( m_lstOperator[0]._TextID ), OnFinishAlarm );
	}

	void OnFinishAlarm( string uiName )
	{
		foreach( THoperator kOperator in m_lstOperator )
			PlayerPrefs.SetInt( _Key( kOperator ), 1 );
	}

	static string _Key( THoperator kOperator )
	{
		return string.Format( "{0}_Operator_{1}", DnGameAttribute.PlayerPrefsUniqueKey(), kOperator._OperID );
	}

	// The button's path from its screen, as UIMng.FindUI reads it.
	string _Path()
	{
		string strPath = name;
		for( Transform t = transform; t != refUI.transform && t.parent != null; )
		{
			t = t.parent;
			strPath = t.name + "/" + strPath;
		}
		return strPath;
	}
}

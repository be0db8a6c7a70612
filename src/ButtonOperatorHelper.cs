using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The operator (guide) steps of the table "operator" that name a button of a screen
/// (THoperator._Parameter2): UIMng._ButtonOperatorHelper puts one helper on each such button and
/// adds the steps to it.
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
}

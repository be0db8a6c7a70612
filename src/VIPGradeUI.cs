using UnityEngine;

/// <summary>
/// The popup that tells the player of a new VIP grade. Its close button calls OnClose.
/// </summary>
public class VIPGradeUI : GeneralUI
{
	public UILabel m_lblGrade;

	/// <summary>
	/// Shows the grade of the VIP table's row; "0" for a grade without a row.
	/// </summary>
	public void Open( THvip kVip )
	{
		m_lblGrade.text = null == kVip ? "0" : kVip.TableID.ToString();
	}
}

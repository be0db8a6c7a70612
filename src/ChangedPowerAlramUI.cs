using UnityEngine;

/// <summary>
/// The notice that the player's battle power changed: the power before and after and the
/// difference, up or down.
/// </summary>
public class ChangedPowerAlramUI : GeneralUI
{
	public UILabel lblPrevPower;
	public UILabel lblCurPower;
	public UILabel lblDiff;
	public UISprite sprUp;
	public UISprite sprDown;

	public void Show( int nPrevPower, int nCurPower )
	{
		int nDiff = nCurPower - nPrevPower;

		if( lblPrevPower != null )
			lblPrevPower.text = string.Format( "{0:#,0}", nPrevPower );
		if( lblCurPower != null )
			lblCurPower.text = string.Format( "{0:#,0}", nCurPower );
		if( lblDiff != null )
			lblDiff.text = string.Format( nDiff >= 0 ? "+{0:#,0}" : "-{0:#,0}", Mathf.Abs( nDiff ) );
		if( sprUp != null )
			sprUp.enabled = nDiff > 0;
		if( sprDown != null )
			sprDown.enabled = nDiff < 0;
	}

	void OnOK()
	{
		OnClose();
	}
}

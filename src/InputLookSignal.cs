/*
 * Data for "InputLook"; only RefreshLookDir starts true, while the other flags and Order default
 * off.
 */
using UnityEngine;

public class InputLookSignal : ISignalStructure
{
	public bool	L_Axis	= false;
    public bool R_Axis = false;
    public int Order = 0;
    public bool RefreshLookDir = true;
    public bool RefreshMoveDir = false;
}

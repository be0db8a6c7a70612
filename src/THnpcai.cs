/*
 * Holds one table row whose fields come in Idle, Stand and Walk groups of int, float and string
 * values, all starting at zero or empty.
 */
using UnityEngine;

[System.Serializable]
public class THnpcai : ITableHeader
{
	public float	_BlendFrame			= 0;
	public float	_UpdateTime			= 0;
	public int	_IdleProb			= 0;
	public int	_StandProb			= 0;
	public int	_WalkProb			= 0;
	public int	_Idle_ActionCount	= 0;
	public float	_Idle_DurationTime	= 0;
	public float	_Stand_DurationTime	= 0;
	public float	_Walk_DurationTime	= 0;
	public string	_Idle_ActionName	= string.Empty;
	public string	_Stand_ActionName	= string.Empty;
	public string	_Walk_ActionName	= string.Empty;
}

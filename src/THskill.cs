/*
 * Holds one table row of int fields plus a string _IconName, each starting at zero or empty.
 */
using UnityEngine;

[System.Serializable]
public class THskill : ITableHeader
{
	public int		_SkillGroupID			= 0;
	public int		_Order				= 0;
	public int		_Name				= 0;
	public int		_Type				= 0;
	public int		_NeedJobClass			= 0;
	public int		_Description			= 0;
	public int		_ShortDescription		= 0;
	public string	_IconName			= string.Empty;
}

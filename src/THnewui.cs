/*
 * Holds one table row of mostly int fields, plus a string name and a float depth, all starting at
 * zero or empty.
 */
using UnityEngine;

[System.Serializable]
public class THnewui : ITableHeader
{
	public int		title		= 0;

	public string	name		= string.Empty;
		
	public int		login		= 0;
		
	public int		createCharacter		= 0;
		
	public int		village		= 0;
		
	public int		dungeon		= 0;
		
	public int		tutorial		= 0;
		
	public int		loading		= 0;
		
	public int		pvp		= 0;
		
	public int		altarofdragon		= 0;
		
	public int		island		= 0;

	public float		depth		= 0;
}

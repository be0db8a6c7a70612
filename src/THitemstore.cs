/*
 * Holds one table row as public fields, each starting at zero or an empty string until something
 * assigns it.
 */
using UnityEngine;

[System.Serializable]
public class THitemstore : ITableHeader
{
	public int		_CategoryID			= 0;
				
	public string	_IconName			= string.Empty;
				
	public int		_ItemID				= 0;

	public int		_RandomBoxID		= 0;

	/// <summary>
	/// _Description and _Description2 are int fields, so they hold numbers, not text.
	/// </summary>
	public int		_Description		= 0;

	public int		_Description2		= 0;

	public int		_Amount				= 0;

	public int		_FixMax				= 0;

	public int		_PriceType			= 0;

	public int		_PriceItemID		= 0;

	public int		_PriceAmount		= 0;

	public int		_Rate				= 0;

	public int		_Vip				= 0;

	public int		_Star				= 0;

	public int		_ResetCool			= 0;

}

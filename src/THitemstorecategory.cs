/*
 * Holds main and sub categories as matching groups of two ints and an icon string, plus
 * _StoreType; the strings start empty.
 */
using System;

[Serializable]
public class THitemstorecategory : ITableHeader {
	public int _MainCategory = 0;
	public int _MainName = 0;
	public string _MainIconName = string.Empty;
	public int _SubCategory = 0;
	public int _SubName = 0;
	public string _SubIconName = string.Empty;
	public int _StoreType = 0;
}

/*
 * Shows one break-up result row: an item icon, its name and the amount range as "min ~ max". A
 * null item hides the row instead.
 */
using UnityEngine;

public class BreakResultItem : MonoBehaviour {
	
	private DnItem m_Item = null;
	private ItemUI m_Icon = null;
	private UILabel m_ResultItemAmount = null;
	private UILabel m_IconName = null;
	
	void Awake()
	{
		m_Icon = SundriesFunc.GetComponentInChildren<ItemUI>(gameObject, "ItemUI");
		m_ResultItemAmount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "AmountLabel");
		m_IconName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ItemNameLabel");
	}
	
	/// <summary>
	/// Each UI part is optional, so a child that Awake did not find is skipped rather than used.
	/// </summary>
	public void SetItem(DnResultItem item)
	{
		if(item == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		m_Item = item;
		
		if(m_Icon)
			m_Icon.SetItem(item, false);
		
		if(m_ResultItemAmount)
			m_ResultItemAmount.text = string.Format("{0} ~ {1}", item.m_nResultItemAmount_Min, item.m_nResultItemAmount_Max);
		
		if(m_IconName)
			m_IconName.text = item.m_szItemName;
	}
}

/*
 * Shows one entry in a notice list, with a title, a date and a selection highlight, and reports
 * clicks to TextNoticeUI. Awake caches the labels and hides the highlight. SetInfo fills in the
 * entry, and SetSelected shows or hides the highlight.
 */
using UnityEngine;

public class TextNoticeItem : MonoBehaviour
{
	public long	ulIndexNumber { get; set; }				// 공지 번호.

	private UILabel m_lblTitle;
	private UILabel m_lblDate;
	private UISlicedSprite m_sprSelectBack;

	public void SetInfo(long ulNumber, string strTitle, string strDate)
	{
		ulIndexNumber = ulNumber;				// 공지 번호.
		// The labels are written only if Awake found them, so a missing child leaves that field
		// empty without stopping the rest.
		if (m_lblTitle) {
			m_lblTitle.text = strTitle;
		}
		if (m_lblDate) {
			m_lblDate.text = strDate;
		}
	}

	private void Awake()
	{
		m_lblTitle = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Title", false);
		m_lblDate = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Date", false);
		m_sprSelectBack = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "SelectBack02", false);
		m_sprSelectBack.gameObject.SetActiveRecursively(false);
	}

	void Update ()
	{}
	
	// 체크.
	private void OnSelectItem(bool bCheck)
	{
		// Both select and click pass this item to TextNoticeUI.SetInfoData, which receives the
		// item itself, including its ulIndexNumber.
		TextNoticeUI.Instance.SetInfoData(this);
	}
	
	// 체크 처리.
	public void SetSelected(bool bSelected)
	{
		m_sprSelectBack.gameObject.SetActiveRecursively(bSelected);
	}
	
	
	// 아이템 선택.
	private void OnClick()
	{
		TextNoticeUI.Instance.SetInfoData(this);
	}
}

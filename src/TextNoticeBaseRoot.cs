using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrollable list of lobby text notices built from the notice dictionary.
/// </summary>
public class TextNoticeBaseRoot : DynamicLoadSlot
{
	// ---------------------------------------------------------------------------
	// 변수 리스트
	// ---------------------------------------------------------------------------

	/// <summary>
	///  관계된 TextNoticeUI Ref.
	/// </summary>
	private TextNoticeUI textNoticeUI = null;

	// ---------------------------------------------------------------------------
	// 인터페이스 함수
	// ---------------------------------------------------------------------------

	/// <summary>
	/// MonoBehaviour init method.
	/// </summary>
	private void Awake()
	{
		// init prefabs.
		dragPanal		= SundriesFunc.GetComponentInChildren<UIDraggablePanel>(gameObject, "DraggablePanel");
		grid			= SundriesFunc.GetComponentInChildren<UIGrid>(dragPanal.gameObject, "UIGrid");
		slotPref		= Singleton<EtResMng>.Instance.Load<GameObject>("UI/TextNoticeItem", false);
	}
	
	/// <summary>
	/// Init.
	/// </summary>
	public void Init(TextNoticeUI getTextNoticeUI)
	{
		textNoticeUI = getTextNoticeUI;
	}

	/// <summary>
	/// 모든 공지사항 항목 (TextNoticeItem) 을 로딩한다.
	/// </summary>
	/// <param name="dic">공지사항 정보 Dictionary.</param>
	public long Load(Dictionary<long, HUD_LobbyUI_Left.TextNoticeInfo> dic)
	{
		long firstSelItem = 0;
		
		// 항목 클리어.
		ClearAllItems();
		
		// 공지사항 항목 생성.
		foreach (KeyValuePair<long, HUD_LobbyUI_Left.TextNoticeInfo> pair in dic)
		{
			// 리소스의 핸들을 가지고 옵니다.
			HUD_LobbyUI_Left.TextNoticeInfo thisNoticeInfo = pair.Value;
			
			// Expired notices are skipped and never created.
			if (true == IsValidNotice(thisNoticeInfo))
			{
				// 공지사항 항목 생성.
				GameObject newObj = DnGUITools.AddChildItem(grid.gameObject, slotPref);
				if (null == newObj)
					continue;
				
				// 공지사항 항목 Component 획득.
				TextNoticeItem newTextNoticeItem = SundriesFunc.GetComponent<TextNoticeItem>(newObj);
				if (null == newTextNoticeItem)
					continue;
				
				// set object information.
				newObj.name = thisNoticeInfo.strNumber;
				// strNumber must parse as a 64-bit number or Convert throws.
				newTextNoticeItem.SetInfo(Convert.ToInt64(thisNoticeInfo.strNumber)
				                         ,thisNoticeInfo.strTitle
				                         ,thisNoticeInfo.strStartDate);

				// mark - 첫번째 항목을 기억한다.
				if (0 == firstSelItem)
				{
					textNoticeUI.SetInfoData(newTextNoticeItem);
					firstSelItem = pair.Key;
				}
			}
		}
		
		// reset position.
		ResetPosition(true);
		
		return firstSelItem;
	}

	/// <summary>
	/// 모든 항목을 제거합니다.(sub/item 항목 포함)
	/// </summary>
	public void ClearAllItems()
	{
		if (null != grid)
		{
			DnGUITools.ClearChildren(grid.gameObject);
		}
	}

	/// <summary>
	/// 모든 공지사항 항목 (TextNoticeItem) 을 unselect 합니다.
	/// </summary>
	public void SetUnselectedAll()
	{
		if (null != grid)
		{
			List<TextNoticeItem> list = SundriesFunc.GetComponents<TextNoticeItem>(grid.gameObject);
			foreach(var node in list)
			{
				node.SetSelected(false);
			}
		}
	}

	// --------------
	// utility

	/// <summary>
	/// 공지사항 날짜가 유효 한지 체크를 합니다.
	/// </summary>
	/// <param name="NoticeInfo">객체</param>
	/// <returns>유효하면 true.</returns>
	public static bool IsValidNotice(HUD_LobbyUI_Left.TextNoticeInfo NoticeInfo)
	{
		// Throws when the end date string cannot be parsed; it is compared against local time.
		DateTime EndDate = DateTime.Parse(NoticeInfo.strEndDate);
		DateTime NowTime = DateTime.Now;
		return (DateTime.Compare(EndDate, NowTime) > 0);
	}
}

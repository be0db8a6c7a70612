/*
 * Runs the mail and friend menu on the HUD. Every frame it shows the new-post count on the mail
 * button's alarm point, hiding the point at zero, and turns the mail button on only in the
 * player's own village. Enabling the menu hides the friend button, and clicking mail opens the
 * full post list.
 */
using UnityEngine;

public class HUD_FriendMenuUI : MonoBehaviour
{
	public static HUD_FriendMenuUI Instance = null;

	UIImageButton	mimgbtnMail;
	UIImageButton	mimgbtnFriend;
	
	GameObject		postAlarmPoint;
	UILabel			postCount;

	void Awake()
	{
		Instance = this;
		mimgbtnMail			= SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "Button_Mail", false);
		mimgbtnFriend		= SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "Button_Friend", false);

		postAlarmPoint		= SundriesFunc.FindChildObject(this.mimgbtnMail.gameObject, "AlarmPoint");
		postCount			= SundriesFunc.GetComponentInChildren<UILabel>(postAlarmPoint, "Point", false);
	}

	void LateUpdate()
	{
		// 임시 우편 갯수
		int postCnt = Task<PostTask>.Instance.newPostCount;
		// Counts above 99 display as 99; for example, 120 shows 99.
		postCnt = Mathf.Min(postCnt, 99);
		if(postCount)	postCount.text = postCnt.ToString();
		SundriesFunc.SetActivate(postAlarmPoint, postCnt != 0 ? true:false , true, true) ;


		// The mail button is toggled only when its enabled state differs from the village flag.
		if(this.mimgbtnMail.enabled != Task<VillageTask>.Instance.IsMyVillage)
		{
			DnGUITools.SetActiveEnabled(this.mimgbtnMail.gameObject, Task<VillageTask>.Instance.IsMyVillage, true, false);
		}
	}

	public void OpenUI(bool bOpen)
	{
		NGUITools.SetActive(gameObject, bOpen);
	}

	void OnEnable()
	{
		NGUITools.SetActive(mimgbtnFriend.gameObject, false);
	}

	void OnClickMail()
	{
		FarmBaseUI.Instance.OpenUI((int)DnPostDefine.PostFocusUI.FullPostList, DnStructureBase.TabGroupType.Function);
	}
}

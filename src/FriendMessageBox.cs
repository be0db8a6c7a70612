/*
 * Runs a single confirmation popup shared by add-friend, delete-friend and village-visit actions.
 * `Open` stores the target account and a messenger event name, and fills the message and button
 * text from string-table entries chosen by type. The nickname is inserted into the message format.
 * `OnButtonClick` sends the matching `SocialTask` request, or moves to the village, then fires
 * `ReturnCallBack` once and closes. The callback is cleared after it fires, so it must be set
 * again before each use.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 프렌드 MessageBox
/// </summary>
public class FriendMessageBox : MonoBehaviour
{
    public enum MessageBoxType
    {
        None      = 0,
        AddFriend = 1,      // 친구 추가.
        DelFriend = 2,      // 친구 삭제.
        Visit     = 3,      // 마을 방문.
    }

    public delegate void OnReturnCallBack(MessageBoxType eType);

	private static FriendMessageBox m_Instance = null;

	public static FriendMessageBox Instance
	{
        get
        {
            if (m_Instance == null && Singleton<UIMng>.Instance != null)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }
            return m_Instance;
        }
	}
    public static bool _IS_INSTANCED
    {
        get { return (m_Instance != null); }
    }
    /// <summary>
    /// Resource name used by `Instance` to load this popup on demand.
    /// </summary>
    public static string _MY_NAME = "Friend_MessageBox";
    
	private MessageBoxType	meMessageBoxType;
	private UILabel			mMessage				= null;
	private UIImageButton	mButton					= null;
	private UILabel			mButtonLabel			= null;

	private long			accountUniqueID			= 0;
	private string			onEventCallbackStr		= null;
	private OnReturnCallBack m_kReturnTypeCallBack = null;
	public OnReturnCallBack ReturnCallBack
	{
		set
		{
			m_kReturnTypeCallBack = value;
		}
	}

	void Awake()
	{
		m_Instance			= this;
		mMessage			= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Message", false);
		mButton				= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button", false);
		// The label is looked up under the button found on the previous line, so `mButton` must be
		// assigned first.
		mButtonLabel		= SundriesFunc.GetComponentInChildren<UILabel>(mButton.gameObject, "Label", false);
	}

	public void Open(long accountUnique, string nickName, string callbackMessengerStr, MessageBoxType eMessageBoxType)
	{
		DnGUITools.SetActive(gameObject, true);

		// 로컬화.
		mMessage.text		= string.Empty;
		mButtonLabel.text	= string.Empty;

		// 설정.
		accountUniqueID		= accountUnique;
		onEventCallbackStr	= callbackMessengerStr;
		meMessageBoxType	= eMessageBoxType;

		// For `None` both indices stay 0, so the text comes from string-table entry 0.
		int buttonLabelIndex	= 0;
		int labelIndex			= 0;
		switch (eMessageBoxType)
		{
		case MessageBoxType.AddFriend:
			buttonLabelIndex	= 4675;
			labelIndex			= 4673;
			break;
		case MessageBoxType.DelFriend:
			buttonLabelIndex	= 4674;
			labelIndex			= 4672;
			break;
		case MessageBoxType.Visit:
			buttonLabelIndex	= 4683;
			labelIndex			= 4856;
			break;
		default:
			break;
		}

		mButtonLabel.text		= Singleton<UIStringMng>.Instance.GetString(buttonLabelIndex);
		mMessage.text			= string.Format(Singleton<UIStringMng>.Instance.GetString(labelIndex), nickName);
	}

	private void OnClose()
	{
		DnGUITools.SetActive(gameObject, false);
	}

	private void OnButtonClick()
	{
		switch (meMessageBoxType)
		{
		case MessageBoxType.AddFriend:
			Task<SocialTask>.Instance.RequestAddFriend(accountUniqueID, onEventCallbackStr);
			break;
		case MessageBoxType.DelFriend:
			Task<SocialTask>.Instance.RequestRemoveFriend(accountUniqueID, onEventCallbackStr);
			break;
		// If there is no `VillageTask`, this returns early, leaving the popup open and the
		// callback unfired.
		case MessageBoxType.Visit:
			{
				VillageTask data = Singleton<TaskManager>.Instance.GetTask<VillageTask>();
				if (null == data)
				{
					return;
				}
				data.MoveVillage(accountUniqueID);
			}break;
		default:
			break;
		}

		if(m_kReturnTypeCallBack != null)
		{
			m_kReturnTypeCallBack(meMessageBoxType);
			m_kReturnTypeCallBack = null;
		}	

		// 그 외 나머지 상황.
		OnClose();
	}
}

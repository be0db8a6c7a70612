/*
 * Window for sending a message to one account. Open shows it, sets the recipient line and button
 * text, resets the message to a placeholder and stores the receiver's account id. Update enables
 * the send button only for a real message to a valid account, and OnReward sends a POST_SEND
 * packet and hides the window. Awake registers the static Instance that other windows use to check
 * or close it.
 */
using UnityEngine;

public class PostRewardUI : MonoBehaviour 
{
	UILabel	mLblTo;
	UILabel	mLblMessage;

	UILabel	mbtnlblText;
	
	long	mnSenderAccountUnique;
	string	mstrTo;

	UIImageButton	mbtnSend;

	UITexture profileImage;

    public bool bRewardState = false;
	
    /// <summary>
    /// Set in Awake, so it stays null until a window object has woken and then points at the latest
    /// one to wake.
    /// </summary>
    public static PostRewardUI Instance = null;
    public void Open(bool bShow, string strTo = null, long nSenderAccountUnique = 0)
    {
        NGUITools.SetActive(gameObject, bShow);
        if (bShow)
        {
            if (null != mLblTo)
            {
                // With no recipient name, the label is cleared and the button gets text 5803. With
                // a name, mstrTo keeps it for the sent notice and the button gets text 5804.
                if (string.IsNullOrEmpty(strTo))
                {
                    mLblTo.text = string.Empty;
                    mbtnlblText.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5803));
                }
                else
                {
                    mstrTo = strTo;
                    mLblTo.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5802), strTo);
                    mbtnlblText.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5804)); // "보내기"
                }
            }

            mnSenderAccountUnique = nSenderAccountUnique;
            // The placeholder text 5806 is also what Update and OnReward compare against, so an
            // untouched message counts as empty.
            mLblMessage.text = Singleton<UIStringMng>.Instance.GetString(5806); // "보낼 메시지를 입력해 주세요.";
            mLblMessage.color = new Color32(61, 43, 29, 255);

            profileImage.enabled = false;
            bRewardState = false;

            // An account id above 0 is handed to the OnUpdateOnOffCheck component; 0 or below
            // removes that component from this object at once.
            OnUpdateOnOffCheck onCheckSender = SundriesFunc.GetComponent<OnUpdateOnOffCheck>(gameObject);
            if(null != onCheckSender)
            {
                if( 0 < mnSenderAccountUnique )
                    onCheckSender.AccountUnique = mnSenderAccountUnique;
                else
                    DestroyImmediate(onCheckSender);
            }            
        }
    }
	
	// Use this for initialization
	void Awake ()
	{
        Instance = this;

		mLblTo		= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Sender");
		mLblMessage = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Message_02");
        profileImage = SundriesFunc.GetComponentInChildren<UITexture>(gameObject, "RefImage");
		mbtnSend	= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Btn_Reward");

		UIImageButton btnChangeSender = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Btn_ChangeSender");
        mbtnlblText = SundriesFunc.GetComponent<UILabel>(btnChangeSender.gameObject); // n버튼 문자
		mLblMessage.text = string.Empty;
	}

	// Update is called once per frame
	void Update ()
	{
		// For example, account 0, or a message still equal to text 5806, leaves the send button
		// disabled.
		mbtnSend.enabled = ( 0 < mnSenderAccountUnique && false == string.IsNullOrEmpty(mLblMessage.text) && Singleton<UIStringMng>.Instance.GetString(5806) != mLblMessage.text );
	}


	void OnReward()
	{
		if ( null == mLblMessage )
		{
			Debug.Log( "Failed!! mLblMessage == null!!!!" );
			return;
		}

		if( string.IsNullOrEmpty( mLblMessage.text ) )
		{
			Debug.Log( "Failed!! mLblMessage.text leight == 0!!" );
			return;
		}

		VillageTask villageTask = Singleton<TaskManager>.Instance.GetTask<VillageTask>();
		if( null == villageTask )
		{
			Debug.Log( "Failed!! GetVillageTask!!!!" );
			return;
		}

				
		// Same rule as in Update, checked again here so no packet goes out with no receiver or
		// with the placeholder text.
		if( 0 >= mnSenderAccountUnique || string.IsNullOrEmpty( mLblMessage.text ) || Singleton<UIStringMng>.Instance.GetString(5806) == mLblMessage.text )
			return;
		


		DnReqSystemPostSend rpst = new DnReqSystemPostSend();
		rpst.m_nReceiverAccountUnique = mnSenderAccountUnique;
		rpst.SetMessage( mLblMessage.text );
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.POST_SEND, new object[]{ rpst } );

		// mstrTo holds the name from the last Open call that had a recipient name.
		LineMessage.Show(string.Format(Singleton<UIStringMng>.Instance.GetString(5807), mstrTo), 3f);

		NGUITools.SetActive( gameObject, false );
	}

	void OnClose()
	{
		Debug.Log("OnClose()");
		NGUITools.SetActive( gameObject, false );
	}

	void OnChangeSender()
	{
		// Open resets this flag to false; it is set here before the friend list opens.
		bRewardState = true;
		// 대상 변경!!
		FriendListUI.Instance.OpenUI(true);
	}

	
}

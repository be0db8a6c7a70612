using UnityEngine;

/// <summary>
/// The message box of the newer UI generation: the dialog of MessageBox, loaded through UIManager
/// from the view UI/NewUI/MessageBoxUI, that hands the player's answer to a callback. OK and Cancel
/// close the box and call the callback given to Show with MessageBoxReturnType.OK or CANCEL and the
/// parameter given with it.
/// </summary>
public class MessageBoxUI : MessageBox
{
	private static MessageBoxUI m_InstanceUI;

	/// <summary>
	/// The box, loaded the first time. Its waking (MessageBox.Awake) also makes it the box that
	/// MessageBox's own calls show.
	/// </summary>
	public static new MessageBoxUI Instance
	{
		get
		{
			if( m_InstanceUI == null && MonoSingleton<UIManager>.instance.Load( UIList.MessageBoxUI.ToString() ) )
				m_InstanceUI = MonoSingleton<UIManager>.instance.GetUIComponent<MessageBoxUI>( UIList.MessageBoxUI );

			return m_InstanceUI;
		}
	}

	/// <summary>
	/// Shows the message with an OK button; the box is returned so that a callback can be given
	/// after (SetCallback).
	/// </summary>
	public static MessageBoxUI Show( string strMessage )
	{
		return Show( string.Empty, strMessage, MessageBoxType.OK, null, null );
	}

	/// <summary>
	/// Shows the box; a box that shows already takes the new text, type and callback. Without a
	/// callback the answer only closes the box.
	/// </summary>
	public static MessageBoxUI Show( string strTitle, string strMessage, MessageBoxType eType = MessageBoxType.OK, OnReturnCallBack kCallBack = null, object objParam = null )
	{
		// Instance makes this box MessageBox's too, so MessageBox.Show below shows this one.
		MessageBoxUI box = Instance;
		box.ReturnCallBack = kCallBack;
		MessageBox.Show( strTitle, strMessage, eType, objParam );
		return box;
	}

	/// <summary>
	/// Shows the message with Cancel and a button of the given text, whose answer broadcasts
	/// strButtonFunction (an EtMessenger event).
	/// </summary>
	public static new void ShowCustom( string strTitle, string strMessage, string strButtonText, string strButtonFunction = "" )
	{
		MessageBoxUI box = Instance;
		MessageBox.ShowCustom( strTitle, strMessage, strButtonText, strButtonFunction );
	}

	/// <summary>
	/// The callback of the answer to the box that shows.
	/// </summary>
	public MessageBoxUI SetCallback( OnReturnCallBack kCallBack )
	{
		ReturnCallBack = kCallBack;
		return this;
	}
}

/*
 * Colours and labels the header of one friend-list section. SetFriendTitleType maps Follower,
 * DeleteFriend and Actionlog to their own strings on the shared follower colour, and Recommend to
 * its string on a second colour. Any other type leaves the label and colour as they were. The
 * static Instance points at the most recently awakened header.
 */
using UnityEngine;

public class FriendTitleItem : MonoBehaviour
{ 
    public static FriendTitleItem Instance = null;

	private    UILabel mlblText	= null;
	private    UISprite msprBackground = null;
	private readonly Color32 FollowerColor		= new Color32(0X3D, 0x2B, 0x1D, 0xFF);
	private readonly Color32 RecommendColor		= new Color32(0X59, 0x4B, 0x36, 0xFF);
	
	public void SetFriendTitleType(SocialTask.SocialType eSocialType)
	{
		switch( eSocialType )
		{
		case SocialTask.SocialType.Follower:
			mlblText.text = Singleton<UIStringMng>.Instance.GetString(4851);
			msprBackground.color = FollowerColor;
			break;
		case SocialTask.SocialType.DeleteFriend:
			mlblText.text = Singleton<UIStringMng>.Instance.GetString(4852);
			msprBackground.color = FollowerColor;
			break;
		case SocialTask.SocialType.Actionlog:
			mlblText.text = Singleton<UIStringMng>.Instance.GetString(4853);
			msprBackground.color = FollowerColor;
			break;

		case SocialTask.SocialType.Recommend:
			mlblText.text = Singleton<UIStringMng>.Instance.GetString(4850);
			msprBackground.color = RecommendColor;
			break;
		}
	}
	void Awake()
	{
		Instance = this;
        
		mlblText = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Text");
		msprBackground = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Back");

		// The label starts blank until SetFriendTitleType is called.
		mlblText.text = string.Empty;
    }
}

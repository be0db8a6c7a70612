/*
 * Shows one gold mushroom slot: a slot with an account shows the empty image, and a slot holding
 * -1 shows the lock image. Clicking opens the friend detail panel for that account, but only while
 * the mushroom panel is visible.
 */
using UnityEngine;

public class MushroomFriendItem : MonoBehaviour {

	UITexture profileImage;
	/// <summary>
	/// -1 marks a slot with no account. It is set on every SetFriendInfo call.
	/// </summary>
	long mAccountUnique = 0;
	UISprite mEmptyImage;
	UISprite mLockImage;

	void Awake()
	{
		profileImage = SundriesFunc.GetComponentInChildren<UITexture>(gameObject, "RefImage");
		mEmptyImage = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "RefImage_Empty");
		mLockImage = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "RefImage_Lock");
	}
	

	public void SetFriendInfo(long accountUnique)
	{
		// Both images are hidden first, so exactly one of them is visible after the branch below.
		DnGUITools.SetActive(mEmptyImage.gameObject,false);
		DnGUITools.SetActive(mLockImage.gameObject,false);
		mAccountUnique = accountUnique;
		if( mAccountUnique != -1L ) {
			DnGUITools.SetActive(mEmptyImage.gameObject,true);
		}
		else {
			DnGUITools.SetActive(mLockImage.gameObject,true);
		}
	
	}
	
	void OnClickItem()
	{
		if (!DnGUITools.IsActive(MushroomUI.Instance.gameObject))
			return;

		// Slots holding -1 have no account to show, so nothing opens.
		if ( mAccountUnique == -1L )
			return;

		MushroomFriendUI.Instance.Open(mAccountUnique);
	}
}

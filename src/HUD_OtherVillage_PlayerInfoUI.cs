/*
 * Shows the owner of the village being visited. Open toggles the object, and on showing it loads
 * the account info for the current village's account. It passes that info to the FriendListItem on
 * the same object and marks the check box as selected.
 */
using UnityEngine;

public class HUD_OtherVillage_PlayerInfoUI : MonoBehaviour
{
	public static HUD_OtherVillage_PlayerInfoUI Instance = null;

	private SocialTask.AccountInfo mAccountInfo;

	public void Open(bool bShow)
	{
		DnGUITools.SetActive(base.gameObject, bShow);
		if (bShow)
		{
			SetData();
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void SetData()
	{
		mAccountInfo = Task<SocialTask>.Instance.GetAccountInfo(Task<VillageTask>.Instance.CurrentVillageAccountUnique);
		FriendListItem component = SundriesFunc.GetComponent<FriendListItem>(base.gameObject);
		if (null != component)
		{
			component.SetInfo(mAccountInfo, SocialTask.SocialType.None);
		}
		DnObjectCheckBox checkBox = GetComponent<DnObjectCheckBox>();
		if (checkBox != null)
		{
			checkBox.CheckState = DnObjectCheckBox.ECheckState.eSelect;
		}
	}
}

/*
 * Shows one hired-dungeon party entry in a list. SetData stores the dungeon summary, looks up its
 * dungeon table row to fill the floor name and map sprite, and fills in the party master's
 * nickname and portrait. Once data is set, Update redraws the remaining-time label about once per
 * second. Toggling the checkbox broadcasts OnSelectHiredItem with this item, unless m_bCancelClick
 * was set first, which swallows exactly one toggle.
 */
using UnityEngine;


public class HiredListItem : MonoBehaviour
{
	private UILabel m_lblNickName = null;
	private UILabel m_lblTime = null;
	private UILabel m_lblFloor = null;
	private UILabel m_lblLevel = null;
	private UISprite m_sprMapImage = null;
	private GameObject m_goImage = null;

	/// <summary>
	/// Collects frame time and is reset to zero each time the time label is redrawn.
	/// </summary>
	private float m_fWaitTimeUpdate = 0f;
	/// <summary>
	/// When set, the next checkbox toggle clears this flag and is not broadcast.
	/// </summary>
	public bool m_bCancelClick = false;

	public UICheckbox m_kCheckBox = null;

	public SimpleDungeonInfoNet m_SimpleDungeonInfo { get; private set; }

	private void Awake()
	{
		m_lblNickName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Name");
		m_lblTime = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Time");
		m_lblFloor = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Floor");
		m_lblLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Level");
		m_sprMapImage = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Back_03");

		m_kCheckBox = SundriesFunc.GetComponent<UICheckbox>(gameObject);

		GameObject goImageRoot = SundriesFunc.FindChildObject(gameObject, "image_root");
		m_goImage = SundriesFunc.FindChildObject(goImageRoot, "image1");
	}

	private void Update()
	{
		// There is nothing to count down before SetData has run.
		if (m_SimpleDungeonInfo == null)
			return;

		// 일초 마다 업데이트.
		m_fWaitTimeUpdate += Time.deltaTime;
		// The test is strictly greater than one second, so the label is redrawn on the first frame
		// after 1s has passed. Resetting to 0 drops the leftover fraction, so 1.03s carries
		// nothing over.
		if(1f < m_fWaitTimeUpdate)
		{
			m_lblTime.text = DnGameAttribute.GetRemainingtime2String(m_SimpleDungeonInfo.m_nDungeonStartTime);
			m_fWaitTimeUpdate = 0;
		}
	}

	private void OnSelectItem(bool bChecked)
	{
		if(m_bCancelClick)
		{
			m_bCancelClick = false;
			return;
		}

		EtMessenger<HiredListItem>.Broadcast("OnSelectHiredItem", this);
	}

	public void SetData(SimpleDungeonInfoNet kInfo)
	{
		m_SimpleDungeonInfo = kInfo;

		// The info is stored before this lookup. On a missing row, Update still redraws the time,
		// but the other labels and the party registration are left as they were.
		THdungeonset tDungeonSet = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>(m_SimpleDungeonInfo.m_nDungeonTableID);
		if(tDungeonSet == null)
		{
			Debug.Log("Failed!!! Get Table Item is null!!!");
			return;
		}

		m_lblTime.text = DnGameAttribute.GetRemainingtime2String(m_SimpleDungeonInfo.m_nDungeonStartTime);
		m_lblFloor.text = Singleton<UIStringMng>.Instance.GetString(tDungeonSet._Name);
		m_lblLevel.text = "";
		m_lblLevel.color = DnGameAttribute.DungeonLevelColor(0);
		m_sprMapImage.spriteName = GetMapImageString(tDungeonSet._Theme);

		// Every member's account and nickname are registered with the social task. Only the member
		// whose character unique matches the party master fills the nickname label and portrait.
		foreach(SimpleDungeonPlayerInfoNet info in m_SimpleDungeonInfo.m_kPartyInfo)
		{
			Task<SocialTask>.Instance.AddAccountInfo(info.m_nAccountUnique, NetworkUtility.CharToString(info.m_szNickName));
			if(m_SimpleDungeonInfo.m_nPartyMasterUnique == info.m_nCharacterUnique)
			{
				m_lblNickName.text = NetworkUtility.CharToString(info.m_szNickName);

				UITexture t = SundriesFunc.GetComponentInChildren<UITexture>(m_goImage, "RefImage");
				if(null != t)
					t.enabled = false;

				// The added component is given the portrait's back sprite and the master's account
				// to watch.
				OnUpdateOnOffCheck script = m_goImage.AddComponent<OnUpdateOnOffCheck>();
				if(null != script)
				{
					script.target = SundriesFunc.GetComponentInChildren<UISprite>(m_goImage, "RefImage_Back2");
					script.AccountUnique = info.m_nAccountUnique;
				}
			}
		}
	}

	public UICheckbox GetUICheckBox()
	{
		// Looks the checkbox up again rather than returning the reference cached in Awake.
		return SundriesFunc.GetComponent<UICheckbox>(this.gameObject);
	}

	private string GetMapImageString(int nTheme)
	{
		switch(nTheme)
		{
			case 1:		return "mercenary_catacomb";
			case 2:		return "mercenary_GreenJungle";
			case 3:		return "mercenary_BlueIsland";
			// An unknown theme logs a warning and falls through to the catacomb image, the same
			// one theme 1 gets.
			default:	Debug.LogWarning(string.Format("Failed!! Get ImageString!!! Theme Num : {0} ", nTheme));
				break;
		}
		return "mercenary_catacomb";
	}
}

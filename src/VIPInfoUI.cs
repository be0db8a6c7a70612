using UnityEngine;

/// <summary>
/// The screen of the VIP grades and their rewards; one reward a grade, each received once (a bit
/// a grade in VipSystemTask.m_nVipRewardItemFlag).
/// </summary>
public class VIPInfoUI : GeneralUI
{
	public static string _MY_NAME = "VIPInfoUI";

	private static VIPInfoUI m_Instance = null;

	/// <summary>
	/// The screen, loaded the first time.
	/// </summary>
	public static VIPInfoUI Instance
	{
		get
		{
			if( m_Instance == null && MonoSingleton<UIManager>.instance.Load( _MY_NAME ) )
				m_Instance = MonoSingleton<UIManager>.instance.GetUIComponent<VIPInfoUI>( UIList.VIPInfoUI );

			return m_Instance;
		}
	}

	/// <summary>
	/// The mark on each grade's reward that it has been received, by grade.
	/// </summary>
	public GameObject[] m_goReceived;

	/// <summary>
	/// The button that takes each grade's reward, by grade.
	/// </summary>
	public GameObject[] m_goRewardBtn;

	/// <summary>
	/// The player's VIP grade, where the view shows it.
	/// </summary>
	public UILabel m_lblGrade;

	void OnDestroy()
	{
		m_Instance = null;
	}

	/// <summary>
	/// Sets the screen up as it opens: the player's VIP grade, and the rewards received so far.
	/// </summary>
	public void SetInit()
	{
		if( m_lblGrade != null )
			m_lblGrade.text = Task<PlayerTask>.Instance.VIPGrade.ToString();

		ReFreshItemInfo();
	}

	/// <summary>
	/// Marks the rewards received, from the flag that the last reward answer brought.
	/// </summary>
	public void ReFreshItemInfo()
	{
		int nFlag = Task<VipSystemTask>.Instance.m_nVipRewardItemFlag;
		for( int i = 0; i < m_goReceived.Length; ++i )
			NGUITools.SetActive( m_goReceived[i], ( nFlag & ( 1 << i ) ) != 0 );
	}

	/// <summary>
	/// A grade's reward button: asks for the grade's reward (Item/VIP_REWARD_ITEM), which the
	/// server sends to the post box if the grade is reached and the reward not taken yet;
	/// VipSystemTask takes the reply.
	/// </summary>
	void OnClickReward( GameObject goButton )
	{
		int nGrade = System.Array.IndexOf( m_goRewardBtn, goButton );
		if( nGrade < 0 )
			return;

		DnReqRewardVipItem kRequest = new DnReqRewardVipItem();
		kRequest.m_nVipTableID = nGrade;
		Singleton<PmNetworkManager>.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.VIP_REWARD_ITEM, kRequest );
	}
}

/*
 * A single HUD panel that shows the local character's name, level, slot number, experience and
 * battle points. Awake registers the instance and OnDestroy clears it. InvalidCharInfo sets a
 * dirty flag, and Update polls that flag and calls SetInfo, which clears it only after a complete
 * refresh.
 */
using UnityEngine;



public class HUD_CharInfoUI : MonoBehaviour
{	
	public static string _MY_NAME = "HUD_CharInfoUI";
	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	private static HUD_CharInfoUI m_Instance = null;
	public static HUD_CharInfoUI Instance
	{
		get
		{            
			// m_Instance becomes non-null only when the loaded object's Awake runs, so this call
			// can still return null.
			if(m_Instance == null && Singleton<UIMng>.Instance != null)		// 한번 생성시 Load해줌
				Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);

			return m_Instance;
		}
	}

	/// <summary>
	/// The refresh waits for the next Update, so several calls in one frame cause a single refresh.
	/// </summary>
	public void InvalidCharInfo()
	{
		m_bNeedUpdateInfo = true;
	}

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	void Start()
	{
		m_lbCharNameLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharNameLabel");
		m_lbCharLevelLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharLevelLabel");
		m_lbCharPowerLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharPowerLabel");
		m_lbPartyPowerLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "PartyPowerLabel");
        m_lbCharNumLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "CharNumLabel");
		m_lbExpLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "ExpLabel");
		m_slExpGauge = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "ExpGauge");
		m_sprCharIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "CharIcon");
        m_CharNum = SundriesFunc.FindChildObject(gameObject, "CharNum");
		m_lbCharPowerLabelPos = m_lbCharPowerLabel.transform.localPosition;
		// Keeps the power label's x and z but takes the level label's y.
		m_lbCharPowerLabelNewPos = new Vector3(m_lbCharPowerLabelPos.x, m_lbCharLevelLabel.transform.localPosition.y,m_lbCharPowerLabelPos.z);

		CharPowerIcon = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "CharPowerIcon");
		CharPowerIconPos = CharPowerIcon.transform.localPosition;
		CharPowerIconNewPos = new Vector3(CharPowerIconPos.x, m_lbCharLevelLabel.transform.localPosition.y,CharPowerIconPos.z);
		PartyPowerIcon = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "PartyPowerIcon");
        
        SetInfo();
	}

	void Update()
	{
		if(m_bNeedUpdateInfo)
			SetInfo();
	}

	public void SetInfo()
	{
		// Returns before clearing the flag, so Update retries every frame until a local actor
		// exists.
		if(DnActor.s_LocalActor == null)
			return;

		DnActorState actorState = DnActor.s_LocalActor.State;
        
        m_CharNum.SetActive(true);
        // Shows the actor's 1-based slot in the character list, so index 2 displays "3". If no
        // entry matches, the label keeps its previous text.
        for (int iCount = 0; iCount < Task<PlayerTask>.Instance.listCharacters.Count; iCount++)
        {
            if (DnActor.s_LocalActor.UniqueID == Task<PlayerTask>.Instance.listCharacters[iCount].CharacterUnique)
            {
                m_lbCharNumLabel.text = (iCount + 1).ToString();
                break;
            }
        }

        m_sprCharIcon.spriteName = DnGameAttribute.ActorType2LobbyImageString((DnActorState.ActorType)(actorState.ClassID));
		m_lbCharNameLabel.text = Task<PlayerTask>.Instance.NickName;
		m_lbCharLevelLabel.text = "Lv." + actorState.Level.ToString();
		float fExpRate = (actorState as DnPlayerState).GetExpRate();
		m_slExpGauge.sliderValue = fExpRate;
		// The percentage is truncated, so a rate of 0.456 sets the slider to 0.456 and the label
		// to "EXP 45%".
		m_lbExpLabel.text  = "EXP " + ((int)(fExpRate * 100)).ToString() + "%";
        m_lbPartyPowerLabel.gameObject.SetActive(true);
        // "#,0" adds group separators after a leading space, so 1234567 displays as " 1,234,567".
        m_lbPartyPowerLabel.text = string.Format(" {0:#,0}", Task<PlayerTask>.Instance.GetBattlePoint());

	    CharPowerIcon.pivot = UIWidget.Pivot.TopLeft;
		CharPowerIcon.transform.localPosition = CharPowerIconPos;
		PartyPowerIcon.gameObject.SetActive(true);

	    // Resets the label to the position saved in Start.
	    m_lbCharPowerLabel.transform.localPosition = (m_lbCharPowerLabelPos = new Vector3(m_lbCharPowerLabelPos.x, m_lbCharPowerLabelPos.y,m_lbCharPowerLabelPos.z));

        m_lbCharPowerLabel.text = string.Format(" {0:#,0}", DnActor.s_LocalActor.BattlePoint);
		m_bNeedUpdateInfo = false;
	}

	/// <summary>
	/// Starts true so the first Update refreshes even if the SetInfo call in Start returned early.
	/// </summary>
	bool m_bNeedUpdateInfo = true;
	
	UILabel m_lbCharNameLabel;
	UILabel m_lbCharLevelLabel;
	UILabel m_lbCharPowerLabel;
	UILabel m_lbPartyPowerLabel;
	UILabel m_lbCharNumLabel;

	UILabel m_lbExpLabel;
	UISlider m_slExpGauge;
	UISprite m_sprCharIcon;

	Vector3 m_lbCharPowerLabelPos;
	Vector3 m_lbCharPowerLabelNewPos;

	GameObject m_CharNum;


    UISlicedSprite CharPowerIcon;
    UISlicedSprite PartyPowerIcon;

	Vector3 CharPowerIconPos;
	Vector3 CharPowerIconNewPos;
}

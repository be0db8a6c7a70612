/*
 * Drives a single-instance panel that shows one actor's level and class, its equipment through a
 * child EquipInfoParentUI, and an action button. Open swaps in a new actor: it restores the
 * previous actor's scale, records the new actor's scale and then enlarges it. SetOKButton can turn
 * the action button into a caller-supplied action. Otherwise the button sends a friend request to
 * the account mapped to the actor in AltarOfDragonTask. OnClose undoes the label text, the
 * callback and the scale, then hides the panel.
 */
using UnityEngine;

public class CharacterInfoSimpleUI : MonoBehaviour {

	private static CharacterInfoSimpleUI m_Instance = null;
	public static string _MY_NAME = "CharacterInfoSimpleUI";

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}
	
	/// <summary>
	/// When no instance exists yet, this asks UIMng to load the panel deactivated; Awake is
	/// expected to set m_Instance during that load, and null is returned if UIMng is absent or the
	/// load does not set it.
	/// </summary>
	public static CharacterInfoSimpleUI Instance
	{
		get
		{
			if( m_Instance == null && Singleton<UIMng>.Instance != null ) Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			return m_Instance;
		}
	}

	private EquipInfoParentUI equipInfoParentUI;
	private GameObject requestFriendBtn;
	private UILabel titleLabel;

	private DnActor actor;

	private Vector3 origScale;
	Vector3 customScale;

	UILabel buttonLabel;

	private GameObject Btn_EquipItemInfo;
	private GameObject Btn_EquipRuneInfo;

	void Awake()
	{
		m_Instance = this;

		GameObject infoParent = SundriesFunc.FindChildObject( gameObject, "InfoParent" );
		equipInfoParentUI = SundriesFunc.LoadAndInstantiateUI("UI/EquipInfoParentUI", "CharSelectEquipInfo", infoParent, string.Empty, new Vector3(0, 0, -10)).GetComponent<EquipInfoParentUI>();

		requestFriendBtn = SundriesFunc.FindChildObject( gameObject, "BTN_RequestFriend" );
		Btn_EquipItemInfo = SundriesFunc.FindChildObject( gameObject, "Btn_EquipItemInfo" );
		Btn_EquipRuneInfo = SundriesFunc.FindChildObject( gameObject, "Btn_EquipRuneInfo" );

		buttonLabel = SundriesFunc.GetComponentInChildren<UILabel>(requestFriendBtn.gameObject, "Label", true);

		titleLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "TitleLabel");

		// Scale applied to the shown actor while the panel is open; the actor's own scale is kept
		// in origScale so it can be put back.
		customScale = new Vector3(1.2f, 1.2f, 1.2f);
	}

	public void Open(DnActor getActor)
	{
		SetActive(true);

		// Before switching actors, the previously shown actor gets its recorded scale back, so
		// only the current actor stays enlarged.
		if( actor != null )
			SetActorScale(true);
		
		actor = getActor;
		// This must be read before SetActorScale below, or the enlarged 1.2 scale would be saved
		// as the original.
		origScale = actor.trans.localScale;

		equipInfoParentUI.SetActor(getActor);

		SetActorScale();

		titleLabel.text = string.Format("Lv. {0} {1}", actor.State.Level, DnGameAttribute.ActorType2String((DnActorState.ActorType)actor.State.ClassID));

		SetRequestFreindButton();
	}

	public delegate void OkButtonDelegate();

	public OkButtonDelegate OKButtonFunc = null;

	string backupOKButtonText;

	/// <summary>
	/// Each call saves the label's current text, so two calls before OnClose leave the first custom
	/// text as the one restored. The button is shown even for the local player's own character.
	/// </summary>
	public void SetOKButton( string buttonText, OkButtonDelegate func )
	{
		backupOKButtonText = buttonLabel.text;
		buttonLabel.text = buttonText;
		OKButtonFunc = func;

		requestFriendBtn.SetActive(true);
	}

	public void SetActiveEqiuipButton( bool enable )
	{
		Btn_EquipItemInfo.SetActive( enable );
	}

	public void SetActiveRuneButton( bool enable )
	{
		Btn_EquipRuneInfo.SetActive( enable );
	}

	private void SetRequestFreindButton()
	{
		// The friend button is hidden when the actor is one of the player's own characters.
		bool visible = Task<PlayerTask>.Instance.IsMyCharacter(actor.UniqueID) == false;
		requestFriendBtn.SetActive(visible);
	}

	public void OnClose()
	{
		// If SetOKButton was never called, the label keeps its current text.
		if( backupOKButtonText != null )
			buttonLabel.text = backupOKButtonText;

		OKButtonFunc = null;

		// Reads actor, so OnClose assumes Open has already been called at least once.
		SetActorScale(true);
		SetActive(false);
	}

	private void SetActive( bool isActive )
	{
		gameObject.SetActiveRecursively( isActive );
	}

	private void SetActorScale(bool isOrig = false)
	{
		actor.trans.localScale = isOrig ? origScale : customScale;
	}

	private void OnRequestFriend()
	{
		// A callback from SetOKButton replaces the whole friend-request flow.
		if( OKButtonFunc != null )
		{
			OKButtonFunc();
			return;
		}

		// The actor's UniqueID must map to an account id in enemyAcountDic; if it does not, a
		// message is shown and nothing is sent.
		if (Task<AltarOfDragonTask>.Instance.enemyAcountDic.ContainsKey(actor.UniqueID) == false)
		{
			MessageBoxUI.Show("not fount Account Id");
			return;
		}

		long accountId = Task<AltarOfDragonTask>.Instance.enemyAcountDic[actor.UniqueID];

        if (Task<SocialTask>.Instance.IsMyFreind(accountId))
        {
            string strMsg = Singleton<UIStringMng>.Instance.GetString(11203);

            MessageBoxUI.Show(strMsg);
        }
        else
        {
            // A request is sent only while the Following count is below MAX_FRIEND_COUNT; at or
            // above it, string 8886 is shown. An existing friend gets string 11203 instead.
            if (Task<SocialTask>.Instance.GetCurrentCount(SocialTask.SocialType.Following, eSOCIAL_STATE.ALL) >= Task<SocialTask>.Instance.MAX_FRIEND_COUNT)
            {
                MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(8886));
            }
            else
                Task<SocialTask>.Instance.RequestAddFriend(accountId, null);
        }
    }
    

}

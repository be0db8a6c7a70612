/*
 * Provides a single modal message box for dungeon entry, reached through the static Instance. When
 * no instance exists yet, Instance asks UIMng to load the inactive UI by name, and the loaded
 * object registers itself in Awake. Show fills in the title, button text, message and button
 * layout for a given type. Both buttons close the box, and only the AddFriend confirmation
 * triggers a further action.
 */
using UnityEngine;

public class EnterDungeonMessageBox : MonoBehaviour
{
    public static string _MY_NAME
        = "EnterDungeonMessageBox";
    
    /// <summary>
    /// True only after Awake has run on an instance.
    /// </summary>
    public static bool _IS_INSTANCED
    {
        get { return null != m_Instance; }
    }
    
    private static EnterDungeonMessageBox m_Instance = null;
    
    // UI
    private UILabel mlblMessage;
    private UILabel mlblTitle;
    private UILabel mlblBtnText;

    private UIImageButton mbtnConfirm;
    private UIImageButton mbtnColse;

    /// <summary>
    /// Can still return null when UIMng is not available or loading did not create the box.
    /// </summary>
    public static EnterDungeonMessageBox Instance
    {
        get
        {
            if (null == m_Instance && null != Singleton<UIMng>.Instance)
            {
                Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
            }

            return m_Instance;
        }
    }

    public static void Show(string strMessage, EnterDungeonMessageBoxType eMessageBoxType)
    {
        Instance.ShowMessageBox(true, strMessage, eMessageBoxType);
    }

    public enum EnterDungeonMessageBoxType
    {
        None = 0, 
        Party = 1, 
        EnterDungeon = 2, 
        AddFriend = 3
    } ;

    EnterDungeonMessageBoxType meMessageBoxType;

    /// <summary>
    /// Button positions captured in Awake, so the two-button layouts can undo the centering applied
    /// for the Party type.
    /// </summary>
    Vector3 mvConfirmBtnOrigPos = Vector3.zero;
    Vector3 mvCloseBtnOrigPos = Vector3.zero;

    void Awake()
    {
        m_Instance = this;

        mlblMessage = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Message");
        mlblTitle = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Title");
        
        mbtnConfirm = SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "Button");
        if (null != mbtnConfirm)
        {
            mlblBtnText = SundriesFunc.GetComponentInChildren<UILabel>(mbtnConfirm.gameObject, "Label");

            mvConfirmBtnOrigPos = mbtnConfirm.transform.localPosition;
        }
        
        mbtnColse = SundriesFunc.GetComponentInChildren<UIImageButton>(this.gameObject, "Button_OnClose");
        if (null != mbtnColse)
        {
            mvCloseBtnOrigPos = mbtnColse.transform.localPosition;
        }
    }

    void OnClose()
    {
        ShowMessageBox(false);
    }

    /// <summary>
    /// Party and EnterDungeon only close the box; AddFriend first asks EnterDungeonPartyUI to run
    /// RecommandAddFriend.
    /// </summary>
    void OnButtonClick()
    {
        switch (meMessageBoxType)
        {
            case EnterDungeonMessageBoxType.Party:
                break;
            case EnterDungeonMessageBoxType.EnterDungeon:
                break;
            case EnterDungeonMessageBoxType.AddFriend:
                EnterDungeonPartyUI.Instance.RecommandAddFriend();
                break;
        }

        ShowMessageBox(false);
    }

    /// <summary>
    /// Activates or hides the box; hiding changes nothing else. Type None sets only the message and
    /// keeps the previous title, button text and layout.
    /// </summary>
    void ShowMessageBox(bool bShow, string strMessage = "", EnterDungeonMessageBoxType eMessageBoxType = EnterDungeonMessageBoxType.None)
    {
        NGUITools.SetActive(gameObject, bShow);

        if (bShow)
        {
            meMessageBoxType = eMessageBoxType;

            switch(meMessageBoxType)
            {
                case EnterDungeonMessageBoxType.Party:
                {
                    mlblTitle.text = Singleton<UIStringMng>.Instance.GetString(5342);
                    mlblBtnText.text = Singleton<UIStringMng>.Instance.GetString(4653);

                    NGUITools.SetActive(mbtnConfirm.gameObject, true);
                    NGUITools.SetActive(mbtnColse.gameObject, false);

                    // Party shows a single confirm button centered at x 0, keeping its y and z.
                    mbtnConfirm.transform.localPosition = new Vector3(0f, mbtnConfirm.transform.localPosition.y, mbtnConfirm.transform.localPosition.z); 
                }
                    break;
                case EnterDungeonMessageBoxType.EnterDungeon:
                {
                    mlblTitle.text = Singleton<UIStringMng>.Instance.GetString(5343);
                    mlblBtnText.text = Singleton<UIStringMng>.Instance.GetString(5344);

                    NGUITools.SetActive(mbtnConfirm.gameObject, true);
                    NGUITools.SetActive(mbtnColse.gameObject, true);

                    mbtnConfirm.transform.localPosition = mvConfirmBtnOrigPos;
                    mbtnColse.transform.localPosition = mvCloseBtnOrigPos;
                    
                }
                    break;
                case EnterDungeonMessageBoxType.AddFriend:
                {
                    mlblTitle.text = Singleton<UIStringMng>.Instance.GetString(4671);
                    mlblBtnText.text = Singleton<UIStringMng>.Instance.GetString(4675);

                    NGUITools.SetActive(mbtnConfirm.gameObject, true);
                    NGUITools.SetActive(mbtnColse.gameObject, true);

                    mbtnConfirm.transform.localPosition = mvConfirmBtnOrigPos;
                    mbtnColse.transform.localPosition = mvCloseBtnOrigPos;
                }
                    break;
            }

            // The message is written last, for every type.
            if( null != mlblMessage)
            {
                mlblMessage.text = strMessage;
            }
        }
    }

}

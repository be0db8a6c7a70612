/*
 * Shows a level-up banner with the new level number and hides it automatically after five seconds,
 * or earlier when clicked.
 */
using System.Collections;
using UnityEngine;

public class LevelUPAlarmUI : MonoBehaviour
{
    #region membership
    static private LevelUPAlarmUI m_Instance = null;
    static public string _MY_NAME = "Level UP";
    static public bool _IS_INSTANCED
    {
        get
        {
            return m_Instance != null;
        }
    }

    /// <summary>
    /// Lazily asks UIMng to load the banner when no instance is registered, then returns whatever
    /// Awake has set.
    /// </summary>
    static public LevelUPAlarmUI Instance
    {
        get
        {
            if (m_Instance == null)
			{
				if(Singleton<UIMng>.Instance != null)
					Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);
			}
            return m_Instance;
        }
    }
    #endregion

    private const float OPEN_WAIT_TIME = 3.0f;
    private float CLOSE_WAIT_TIME = 5.0f;

    private UILabel mlblLevel;

    /// <summary>
    /// Each call starts its own close timer, so an earlier pending timer can hide a banner opened
    /// later.
    /// </summary>
    public void Open( int nLevel )
    {
        // The banner is activated before StartCoroutine, because Unity cannot start a coroutine on
        // an inactive object.
        DnGUITools.SetActive(this.gameObject, true);        
        mlblLevel.text = nLevel.ToString();
        StartCoroutine(CloseObject());
    }

    void Awake()
    {
        m_Instance = this;

        mlblLevel = SundriesFunc.GetComponentInChildren<UILabel>(this.gameObject, "Level");        
    }

    /// <summary>
    /// Waits CLOSE_WAIT_TIME, which is 5 seconds, then deactivates the banner.
    /// </summary>
    IEnumerator CloseObject()
    {
        yield return new WaitForSeconds(CLOSE_WAIT_TIME);
        DnGUITools.SetActive(this.gameObject, false);
    }

    void OnClick()
    {
        DnGUITools.SetActive(this.gameObject, false);
    }
}

/*
 * Shows a notice image downloaded from the game web server on a child UITexture. Awake registers
 * the instance and finds the texture, then Start calls LoadURL, which clears isDownload and starts
 * Call. Update logs progress until Call sets isDownload and applies the texture.
 */
using UnityEngine;
using System.Collections;

public class NoticeUI : MonoBehaviour
{
	private static NoticeUI	m_Instance;

	public static string	_MY_NAME = "NoticeUI";
	public static bool		_IS_INSTANCED { get { return m_Instance != null; } }
	public static NoticeUI	Instance
	{
		get
		{
			// Loading the UI by name is expected to run Awake, which sets m_Instance; otherwise
			// null is returned.
			if (m_Instance == null && Singleton<UIMng>.Instance != null)
				Singleton<UIMng>.Instance.LoadDeactiveUI(_MY_NAME);

			return m_Instance;
		}
	}

	private WWW					webView = null;

	private bool				isDownload;
	private string				m_strURL;

	private UITexture			mWebTex;


	void Start ()
	{
		string szURL = "http://" + GameDefine.Server.game_web_url + "/notice?type=m3&authtoken=YOUR_AUTH_TOKEN";

		LoadURL(szURL);
	}


	void Awake()
	{
		m_Instance = this;

		mWebTex = SundriesFunc.GetComponentInChildren<UITexture>(gameObject, "WebTexture", false);
	}

	
	// Update is called once per frame
	void Update ()
	{
		if (!isDownload)
		{
			print("progress : " + webView.progress * 100 + "%");
		}
	}


	public void	OpenUI(bool opened)
	{
		gameObject.SetActiveRecursively(opened);
	}


	IEnumerator Call()
	{
		webView = new WWW(m_strURL);

		yield return webView;

		if (webView.isDone)
		{
			isDownload = true;

			print("만료");

			mWebTex.mainTexture = webView.texture;
			// Scale matches the pixel size, so a 512x256 image becomes 512 by 256 units.
			mWebTex.transform.localScale = new Vector3(webView.texture.width, webView.texture.height, 1.0f);
		}
	}


	public void	LoadURL(string strNewURL)
	{
		isDownload = false;
		m_strURL = strNewURL;

		StartCoroutine(Call());
	}
}

/*
 * Shows a network error box when the scene starts: OK probes the patch server, and Cancel quits
 * the game. A failed probe shows the box again, so the player loops between retry and quit until a
 * request succeeds and returns them to login.
 */
using UnityEngine;
using System.Collections;

public class DnNetworkCheckFrame : MonoBehaviour
{
	void Start()
	{
		ShowMessageBox();
	}

	void OnNetworkErrorMessageBox(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
	{
		if (MessageBoxUI.MessageBoxReturnType.OK == eReturnType)
		{
			StartCoroutine(CheckNetwork());
		}
		else
		{
			DnMainFrame.Instance.GameQuit();
		}
	}

	void ShowMessageBox()
	{
		MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(5019), Singleton<UIStringMng>.Instance.GetString(4685), MessageBoxUI.MessageBoxType.OK_CANCEL, OnNetworkErrorMessageBox, null);
	}

	IEnumerator CheckNetwork()
	{
		// Progress Window 보이기
		WebPacketWaitBox.Instance._Show(true);

		// The probe only needs the request to finish without error; the file contents are never
		// read.
		string resourceVerUrl = "http://" + GameDefine.Server.game_web_url + "/PatchDown/Android";
		// 체크파일은 교체되면 안되므로 캐쉬가 남지 않는 정적인 파일 필요, 되도록 없는 파일  
		using (WWW www = new WWW(resourceVerUrl+"/Resources.xml"))
		{
			while (!www.isDone)
			{
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning("error : " + www.error);

				yield return new WaitForSeconds(0.5f);
				WebPacketWaitBox.Instance._Show(false);
				ShowMessageBox();
			}
			else
			{
				WebPacketWaitBox.Instance._Show(false);
				// A logged-in SDK session is logged out through LoginTask; otherwise the web login
				// flag is cleared and the login scene is loaded directly.
				if (SDKHelper.isLogin)
					Task<LoginTask>.Instance.OnLogoutAndGoLoginscene();
				else
				{
					Singleton<PmNetworkManager>.Instance.IsLoginWeb = false;
					if (Singleton<EtSoundMng>.Instance != null)
						Singleton<EtSoundMng>.Instance.StopBGM();

					Application.LoadLevel("LoginScene");
				}

				yield break;
			}
		}
	}
}

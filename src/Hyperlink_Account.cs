/*
 * On click, opens the friend UI for the link's stored account ID.
 */
using UnityEngine;

class Hyperlink_Account : MonoBehaviour
{
	XMLString.ParseInfo parseInfo;
	public void SetInfo(XMLString.ParseInfo info)
	{
		parseInfo = info;
	}
	void OnClick()
	{
		long Unique = (long)parseInfo.dicValue["ID"];
		MushroomFriendUI.Instance.Open(Unique);
	}
}

using System;
using UnityEngine;

/// <summary>
/// A link to an item in a chat line: a click shows the item the link names (its "ID", and its
/// "SEED" and "ENCHANT" when the link holds them) in the item popup, which lets the item go when it
/// closes.
/// </summary>
class Hyperlink_Item : MonoBehaviour
{
	XMLString.ParseInfo parseInfo;

	public void SetInfo( XMLString.ParseInfo info )
	{
		parseInfo = info;
	}

	void OnClick()
	{
		if( parseInfo == null || !parseInfo.dicValue.ContainsKey( "ID" ) )
			return;

		int nItemID = Convert.ToInt32( parseInfo.dicValue["ID"] );
		int nSeed = parseInfo.dicValue.ContainsKey( "SEED" ) ? Convert.ToInt32( parseInfo.dicValue["SEED"] ) : 0;
		int nEnchant = parseInfo.dicValue.ContainsKey( "ENCHANT" ) ? Convert.ToInt32( parseInfo.dicValue["ENCHANT"] ) : 0;

		DnItem kItem = DnItem.Create( nItemID, nSeed, 1, nEnchant );
		if( kItem == null )
			return;

		GetItemUI kGetItem = MonoSingleton<UIManager>.instance.OpenUI( UIList.GetItemUI ) as GetItemUI;
		if( kGetItem != null )
			kGetItem.Set( kItem, false, true );
		else
			Destroy( kItem.gameObject );
	}
}

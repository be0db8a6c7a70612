/*
 * Shows one chat line as a label with clickable links. Awake caches the child "Text" label and
 * this object's own BoxCollider, so it must run before SetInfo. SetInfo parses the raw line with
 * XMLString, shows the parsed text, and gives each ACCOUNT or ITEM element its own child
 * GameObject on the "gui" layer. That child holds the matching hyperlink component and a collision
 * built by SundriesFunc.GenerationLinkedCollision.
 */
using UnityEngine;

class ChatLogItem : MonoBehaviour
{
	UILabel			text		= null;
	BoxCollider		curCol		= null;
	
	void Awake()
	{
		text = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "Text", false );
		curCol = gameObject.GetComponent<BoxCollider>();
	}
	
	public void SetInfo( string str )
	{
		XMLString xmlStr = new XMLString( str );

		// 텍스트
		text.text = xmlStr.ParseString;

		// 하이퍼링크 생성
		foreach( XMLString.ParseInfo info in xmlStr.listParseInfo )
		{
			// Only ACCOUNT and ITEM elements get a link object; any other element type stays plain
			// text.
			switch( info.elementType )
			{
			case XMLString.eELEMENT_TYPE.ACCOUNT:
				{
					// The name comes from info.resultStr, so two links with the same text get the
					// same object name.
					GameObject linkObj = new GameObject( "Hyperlink_" + info.resultStr );
					linkObj.layer = LayerMask.NameToLayer( "gui" );
					linkObj.transform.parent = transform;
					linkObj.transform.localPosition = text.transform.localPosition;
					linkObj.transform.localScale = Vector3.one;
					Hyperlink_Account link = linkObj.AddComponent<Hyperlink_Account>();
					link.SetInfo( info );

					SundriesFunc.GenerationLinkedCollision( text, curCol, xmlStr, info, linkObj );
				}
				break;
			case XMLString.eELEMENT_TYPE.ITEM:
				{
					GameObject linkObj = new GameObject( "Hyperlink_" + info.resultStr );
					linkObj.layer = LayerMask.NameToLayer( "gui" );
					linkObj.transform.parent = transform;
					linkObj.transform.localPosition = text.transform.localPosition;
					linkObj.transform.localScale = Vector3.one;
					Hyperlink_Item link = linkObj.AddComponent<Hyperlink_Item>();
					link.SetInfo( info );

					SundriesFunc.GenerationLinkedCollision( text, curCol, xmlStr, info, linkObj );
				}
				break;
			}
		}

	}
}

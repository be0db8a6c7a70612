using UnityEngine;

/// <summary>
/// The small item icon of the common parts (CommonUIList.ItemObject_Mini): the item's icon on its
/// grade's frame, its enchant level and its count. A click hands the icon to OnClickCBParam.
/// </summary>
public class ItemObject_Mini : MonoBehaviour
{
	public UISprite sprIcon;
	public UISprite sprGradeEdge;
	public UISprite sprGradeBack;
	public UISprite sprCostume;
	public UILabel lblEnchant;
	public UILabel lblCount;

	// The item shown (null when a table row is shown, SetThItem).
	public DnItem item;
	public System.Action<ItemObject_Mini> OnClickCBParam;

	private bool m_bClick = true;

	/// <summary>
	/// A new icon under parent at the local position; bClick lets it take clicks.
	/// </summary>
	public static ItemObject_Mini Create( GameObject parent, Vector3 vLocalPos, bool bClick )
	{
		GameObject go = MonoSingleton<UIManager>.instance.AddChildCommonUI( CommonUIList.ItemObject_Mini, parent != null ? parent.transform : null );
		if( go == null )
			return null;

		go.transform.localPosition = vLocalPos;
		ItemObject_Mini kMini = go.GetComponent<ItemObject_Mini>();
		if( kMini == null )
			kMini = go.AddComponent<ItemObject_Mini>();
		kMini.m_bClick = bClick;
		if( go.GetComponent<Collider>() != null )
			go.GetComponent<Collider>().enabled = bClick;
		return kMini;
	}

	/// <summary>
	/// Shows the item (none hides the icon); bShowCount shows a count above one.
	/// </summary>
	public void SetDnItem( DnItem kItem, bool bShowCount = true )
	{
		item = kItem;
		if( kItem == null )
		{
			gameObject.SetActive( false );
			return;
		}

		gameObject.SetActive( true );
		SetIcon( kItem.m_szAtlasName, kItem.m_IconName, kItem.m_ItemGrade, kItem.m_ItemType == DnItem.ItemType._Costume );
		SetLabel( lblEnchant, kItem.EnchantCount > 0 ? string.Format( "+{0}", kItem.EnchantCount ) : string.Empty );
		SetLabel( lblCount, bShowCount && kItem.m_nCount > 1 ? string.Format( "{0:#,0}", kItem.m_nCount ) : string.Empty );
	}

	/// <summary>
	/// Shows the item of the table row (none hides the icon), as one of it without enchant.
	/// </summary>
	public void SetThItem( THitem kRow, bool bShowCount = true )
	{
		item = null;
		if( kRow == null )
		{
			gameObject.SetActive( false );
			return;
		}

		gameObject.SetActive( true );
		SetIcon( kRow._AtlasName, kRow._IconName, (DnItem.ItemGrade)kRow._ItemGrade, (DnItem.ItemType)(byte)kRow._ItemType == DnItem.ItemType._Costume );
		SetLabel( lblEnchant, string.Empty );
		SetLabel( lblCount, string.Empty );
	}

	private void SetIcon( string szAtlasName, string szIconName, DnItem.ItemGrade eGrade, bool bCostume )
	{
		if( sprIcon != null )
		{
			if( !string.IsNullOrEmpty( szAtlasName ) )
			{
				UIAtlas kAtlas = DnGUITools.GetUIAtlas( szAtlasName );
				if( kAtlas != null )
					sprIcon.atlas = kAtlas;
			}
			sprIcon.spriteName = szIconName;
		}
		if( sprGradeEdge != null )
			sprGradeEdge.spriteName = DnGameAttribute.GetItemGradeColorSprite( eGrade );
		if( sprGradeBack != null )
			sprGradeBack.spriteName = DnGameAttribute.GetItemGradeBGColorSprite( eGrade );
		if( sprCostume != null )
			sprCostume.enabled = bCostume;
	}

	private static void SetLabel( UILabel kLabel, string szText )
	{
		if( kLabel == null )
			return;
		kLabel.text = szText;
		kLabel.enabled = !string.IsNullOrEmpty( szText );
	}

	void OnClick()
	{
		if( m_bClick && OnClickCBParam != null )
			OnClickCBParam( this );
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers of the screens of the newer UI generation: grid orders by number, the end a list was
/// dragged to and scrolling a grid to a slot, effects over a widget, and the labels of an item's
/// class and type.
/// </summary>
public static class UIUtil
{
	// Which end of a list a drag reached.
	public enum DragFinish
	{
		None,
		Up,
		Bottom,
	}

	/// <summary>
	/// Orders slots by their names read as numbers, the smallest first; a name that is not a
	/// number comes after those that are.
	/// </summary>
	public static int SortByNameToParseInt( Transform a, Transform b )
	{
		int nA, nB;
		bool bA = int.TryParse( a.name, out nA );
		bool bB = int.TryParse( b.name, out nB );

		if( bA && bB )
			return nA.CompareTo( nB );
		if( bA != bB )
			return bA ? -1 : 1;
		return string.CompareOrdinal( a.name, b.name );
	}

	/// <summary>
	/// SortByNameToParseInt the other way: the largest first.
	/// </summary>
	public static int InverseSortByNameToParseInt( Transform a, Transform b )
	{
		return SortByNameToParseInt( b, a );
	}

	/// <summary>
	/// Whether the content (bounds, in the panel's space) was dragged to its last row (Bottom),
	/// its first row (Up), or neither, as the panel's clipping window shows it.
	/// </summary>
	public static DragFinish IsLastDrag( UIPanel panel, Bounds bounds )
	{
		if( panel == null || panel.clipping == UIDrawCall.Clipping.None )
			return DragFinish.None;

		Vector4 clip = panel.clipRange;
		float fTop = clip.y + clip.w * 0.5f;
		float fBottom = clip.y - clip.w * 0.5f;

		// Content no taller than the window has both ends in sight: asking for more is the way on.
		if( bounds.size.y <= clip.w )
			return DragFinish.Bottom;

		if( bounds.min.y >= fBottom )
			return DragFinish.Bottom;
		if( bounds.max.y <= fTop )
			return DragFinish.Up;
		return DragFinish.None;
	}

	/// <summary>
	/// Scrolls the draggable panel that holds the grid so that the child stands in the middle of
	/// its window, as far as the content lets it.
	/// </summary>
	public static void FocusChildContents( this UIGrid grid, Transform child )
	{
		if( grid == null || child == null )
			return;

		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>( grid.gameObject );
		if( drag == null || drag.panel == null )
			return;

		Vector3 pos = drag.transform.InverseTransformPoint( child.position );
		Vector4 clip = drag.panel.clipRange;

		Vector3 offset = Vector3.zero;
		if( drag.scale.x != 0f )
			offset.x = clip.x - pos.x;
		if( drag.scale.y != 0f )
			offset.y = clip.y - pos.y;

		drag.MoveRelative( offset );
		drag.RestrictWithinBounds( true );
	}

	/// <summary>
	/// Puts the effect object under target, at z in front of it, on the UI layer; with
	/// bKeepScale the effect keeps its own scale, else it takes the target's.
	/// </summary>
	public static void AddEffect( GameObject target, GameObject effect, bool bKeepScale, float z )
	{
		if( target == null || effect == null )
			return;

		Vector3 scale = effect.transform.localScale;
		effect.transform.parent = target.transform;
		effect.transform.localPosition = new Vector3( 0f, 0f, z );
		effect.transform.localRotation = Quaternion.identity;
		effect.transform.localScale = bKeepScale ? scale : Vector3.one;
		SundriesFunc.ChangeLayer( effect, "gui" );
		effect.SetActive( true );
	}

	/// <summary>
	/// A dungeon button that can be entered (bCanEnter) shows its normal sprite and takes
	/// clicks; one that cannot shows its disabled sprite, and the label under it tells why
	/// (strMessage).
	/// </summary>
	public static void DungeonButtonSetting( GameObject btnObj, bool bCanEnter, string strNormalSprite, string strDisableSprite, string strMessage )
	{
		if( btnObj == null )
			return;

		UIImageButton imgBtn = btnObj.GetComponent<UIImageButton>();
		string strSprite = bCanEnter ? strNormalSprite : strDisableSprite;
		if( imgBtn != null )
		{
			imgBtn.normalSprite = strSprite;
			imgBtn.hoverSprite = strSprite;
			imgBtn.pressedSprite = strSprite;
			if( imgBtn.target != null )
				imgBtn.target.spriteName = strSprite;
		}
		else
		{
			UISprite spr = SundriesFunc.GetComponentInChildren<UISprite>( btnObj );
			if( spr != null )
				spr.spriteName = strSprite;
		}

		Collider col = btnObj.GetComponent<Collider>();
		if( col != null )
			col.enabled = bCanEnter;

		UILabel lbl = SundriesFunc.GetComponentInChildren<UILabel>( btnObj );
		if( lbl != null )
		{
			lbl.text = bCanEnter ? string.Empty : strMessage;
			lbl.enabled = !bCanEnter;
		}
	}

	/// <summary>
	/// The classes that may use the item of that table id (THitem._Class, class numbers split by
	/// ';'), as the label's text; an item for every class shows nothing. The icon, where given,
	/// shows the class when there is one.
	/// </summary>
	public static void SetJobClassText( int nItemTableID, UILabel label, UISprite icon = null )
	{
		THitem thItem = Singleton<DnTableMng>.Instance.GetItem<THitem>( nItemTableID, false );

		List<DnActorState.ActorType> classes = new List<DnActorState.ActorType>();
		if( thItem != null && !string.IsNullOrEmpty( thItem._Class ) )
		{
			foreach( string strClass in thItem._Class.Split( ';' ) )
			{
				int nClass;
				if( int.TryParse( strClass.Trim(), out nClass ) && nClass > 0 )
					classes.Add( (DnActorState.ActorType)nClass );
			}
		}

		if( label != null )
		{
			List<string> names = new List<string>();
			for( int i = 0; i < classes.Count; ++i )
				names.Add( DnGameAttribute.ActorType2String( classes[i] ) );
			label.text = string.Join( ", ", names.ToArray() );
		}

		if( icon != null )
		{
			icon.enabled = classes.Count == 1;
			if( classes.Count == 1 )
				icon.spriteName = DnGameAttribute.GetClassIconSpriteName( classes[0] );
		}
	}

	/// <summary>
	/// The label shows the item's grade and kind ("grade type") in the grade's colour.
	/// </summary>
	public static void SetItemTypeText( DnItem.ItemGrade eGrade, DnItem.ItemType eType, DnItem.ItemSubType eSubType, UILabel label )
	{
		if( label == null )
			return;

		string strKind = DnGameAttribute.GetItemTypeName( eType, eSubType );

		label.text = string.Format( "{0} {1}", DnGameAttribute.ItemGrade2String( eGrade ), strKind ).Trim();
		label.color = DnGameAttribute.GetItemGradeColor( eGrade );
	}
}

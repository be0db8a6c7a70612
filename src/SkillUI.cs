using UnityEngine;

/// <summary>
/// The skill tab of the character window: the local actor's skills, one item (SkillItem, with its
/// icon "SkillIcon") a skill in the grid, to be dragged onto the attack buttons.
/// </summary>
public class SkillUI : MonoBehaviour
{
	public static SkillUI Instance = null;

	public UIGrid mGrid;
	public GameObject mItemPrefab;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
	}

	public void Open()
	{
		DnGUITools.SetActive( gameObject, true );
		Refresh();
	}

	public void Close()
	{
		DnGUITools.SetActive( gameObject, false );
	}

	private void Refresh()
	{
		if( mGrid == null || mItemPrefab == null || DnActor.s_LocalActor == null || DnActor.s_LocalActor.SkillUser == null )
			return;

		DnGUITools.ClearChildren( mGrid.gameObject );
		foreach( DnSkill kSkill in DnActor.s_LocalActor.SkillUser.GetSkillList() )
		{
			if( kSkill == null )
				continue;
			GameObject go = DnGUITools.AddChildItem( mGrid.gameObject, mItemPrefab );
			if( go == null )
				continue;
			SkillItem kItem = SundriesFunc.GetComponent<SkillItem>( go );
			if( kItem != null )
				kItem.mSkill = kSkill;
			UISprite kIcon = SundriesFunc.GetComponentInChildren<UISprite>( go, "SkillIcon" );
			if( kIcon != null )
				SundriesFunc.ChangeSpriteIcon( kIcon, kSkill.iconName );
		}
		mGrid.Reposition();
	}
}

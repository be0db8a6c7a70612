/*
 * Shows one slot of a gacha expectancy list. SetInfo chooses between three looks: an empty slot,
 * an amount-only slot that uses the second icon and the count label, or a normal item drawn from
 * the item table with its grade colour. RefreshRandomIcon instead shows the icon of a random table
 * item. Checking the slot's checkbox sends its item info to GachaStoreUI, but only while no gacha
 * effect phase is running.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class GachaExpectancyItem : MonoBehaviour
{
	private DnItemNet		itemInfo;				// 서버에서 받아온 아이템 정보

	private UISprite		itemIcon;
	private UISprite		itemIcon2;
	private UISlicedSprite	gradeBack;
	private UILabel			itemCount;

	void Awake()
	{
		itemIcon		= SundriesFunc.GetComponentInChildren<UISprite>			(gameObject, "Icon");
		itemIcon2		= SundriesFunc.GetComponentInChildren<UISprite>			(gameObject, "Icon2");

		itemCount		= SundriesFunc.GetComponentInChildren<UILabel>			(gameObject, "Count");
		gradeBack		= SundriesFunc.GetComponentInChildren<UISlicedSprite>	(gameObject, "line");
	}

	// Use this for initialization
	void Start () {
	
	}

	public void SetInfo(DnItemNet info)
	{
		itemInfo = info;

		if (null == itemInfo)
		{
			itemIcon.gameObject.SetActiveRecursively(false);
			itemIcon2.gameObject.SetActiveRecursively(false);
			itemCount.gameObject.SetActiveRecursively(false);
			return;
		}
		// An entry with no item ID and no count but a positive SerialID is shown as an amount
		// only. For example, SerialID 12500 displays as "12,500" next to Icon2.
		if (itemInfo.ItemID == 0 && itemInfo.Count == 0 && itemInfo.SerialID > 0)
		{
			itemIcon.gameObject.SetActiveRecursively(false);
			itemIcon2.gameObject.SetActiveRecursively(true);
			itemCount.gameObject.SetActiveRecursively(true);
			itemCount.text = string.Format("{0:#,0}",itemInfo.SerialID);
		}
		else
		{
			itemIcon2.gameObject.SetActiveRecursively(false);

			THitem item = Singleton<DnTableMng>.Instance.GetItem<THitem>(itemInfo.ItemID);
			// If the ID is not in the table, the main icon and count keep their previous state;
			// only Icon2 has been hidden.
			if (item != null)
			{
			    itemIcon.gameObject.SetActiveRecursively(true);
			    itemIcon.atlas = DnGUITools.GetUIAtlas(item._AtlasName);
			    SundriesFunc.ChangeSpriteIcon(itemIcon, item._IconName);
			    gradeBack.color = DnGameAttribute.GetItemGradeColor((DnItem.ItemGrade)item._ItemGrade);

			    // A count of 1 is not shown; only stacks larger than 1 display a number.
			    if (itemInfo.Count > 1)
			    {
			        itemCount.gameObject.SetActiveRecursively(true);
			        itemCount.text = string.Format("{0:#,0}",itemInfo.Count);
			    }
			    else
			    {
			        itemCount.gameObject.SetActiveRecursively(false);
			    }
			}
		}
	}

	public void RefreshRandomIcon()
	{
		itemIcon.gameObject.SetActiveRecursively(true);
		itemIcon2.gameObject.SetActiveRecursively(false);

		EtTable itemTable = Singleton<DnTableMng>.Instance.GetTable("item");
		itemCount.gameObject.SetActiveRecursively(false);

		for (;;)
		{
		// Random.Range with int arguments excludes the upper bound, so the index always falls in 0
		// to count-1.
		int itemID = itemTable.Index2ItemID(UnityEngine.Random.Range(0, itemTable.GetItemCount()));

		THitem item = itemTable.GetItem<THitem>(itemID);
			if (string.IsNullOrEmpty(item._IconName))
			{
				continue;	// 랜덤 이미지가 널이면 검사 다시의 무한 루프 시킨다.
			}

			itemIcon.atlas = DnGUITools.GetUIAtlas(item._AtlasName);
			SundriesFunc.ChangeSpriteIcon(itemIcon, item._IconName);
			break;
		}
	}
	
	void OnSelectItem( bool bChecked )
	{
		if ( bChecked )
		{
			// Selections made during a running effect phase are ignored.
			if (GachaStoreUI.Instance.phase != GachaStoreUI.GachaEffectPhase.None) return;
			GachaStoreUI.Instance.SetItemDetailInfo(itemInfo);
		}
	}
}

/*
 * Fills one reward tier row. The title is "Rank.N" for a single rank or "Rank.N~M" for a range.
 * The tier's randombox rows are looked up by _RewardItem and fill the first slots in order. Gold,
 * cash, key, team-level and star rewards draw an icon sprite on the slot through SetItemSprite,
 * while item rewards create an ItemObject_Mini. Every amount is shown as "x" followed by the row's
 * _MinCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvpRewardRankItem : MonoBehaviour 
{
	public UILabel						LBL_Title;
	/// <summary>
	/// Slots are assigned in the inspector, and their number caps how many rewards can be shown.
	/// </summary>
	public List<PvPRewardItemInfo>		Reward_Item_List = new List<PvPRewardItemInfo>();

	[System.Serializable]
	public class PvPRewardItemInfo
	{
		public GameObject parent;
		public UILabel LBL_Amount;
		public GameObject ItemObject_Mini_Parent;
		public ItemObject_Mini ItemObject;
	}

	void Awake()
	{
		// Every slot starts hidden, and SetRewardInfo activates only the slots it fills.
		for (int i = 0; i < Reward_Item_List.Count; ++i)
		{
			Reward_Item_List[i].parent.SetActive(false);
		}

	}

	public void SetRewardInfo(THpvpreward reward)
	{
		if (reward._MinRanking == reward._MaxRanking)
		{
			// For example, 5 and 5 give "Rank.5", while 4 and 10 give "Rank.4~10".
			LBL_Title.text = string.Format("Rank.{0}",reward._MinRanking);
		}
		else
		{
			LBL_Title.text = string.Format("Rank.{0}~{1}",reward._MinRanking,reward._MaxRanking);
		}

		List<ITableHeader> randomboxList = Singleton<DnTableMng>.Instance.Value2ItemList<int>("randombox", "_RandomBoxID", reward._RewardItem, false, false);
		THitem itemTbl = null;

		// The row count is clamped to the slot count: 5 reward rows and 3 slots show the first 3
		// rows.
		int count = randomboxList.Count;
		if (count > Reward_Item_List.Count)
			count = Reward_Item_List.Count;

		for (int i = 0; i < count; ++i)
		{
			Reward_Item_List[i].parent.SetActive(true);
			// Each row is cast to THrandombox. A reward type not handled below leaves its slot
			// active with no icon or amount set.
			DnAchievement.eREWARD_TYPE reward_type = (DnAchievement.eREWARD_TYPE)((THrandombox)randomboxList[i])._RewardType;
			switch (reward_type)
			{
			case DnAchievement.eREWARD_TYPE.GOLD:
				SetItemSprite(Reward_Item_List[i], "RE_Main", reward_type, WealthType.Gold, ((THrandombox)randomboxList[i])._MinCount);
				break;
			case DnAchievement.eREWARD_TYPE.CASH:
				SetItemSprite(Reward_Item_List[i], "RE_Main", reward_type, WealthType.Cash, ((THrandombox)randomboxList[i])._MinCount);
				break;
			case DnAchievement.eREWARD_TYPE.KEY:
				SetItemSprite(Reward_Item_List[i], "RE_Main", reward_type, WealthType.Key, ((THrandombox)randomboxList[i])._MinCount);
				break;
			case DnAchievement.eREWARD_TYPE.TEAM_LEVEL:
				SetItemSprite(Reward_Item_List[i], "RE_Main", reward_type, WealthType.Exp, ((THrandombox)randomboxList[i])._MinCount);
				break;
			case DnAchievement.eREWARD_TYPE.STAR:
				// Stars use the "RE_ItemIcon_02" atlas; the other wealth rewards use "RE_Main".
				SetItemSprite(Reward_Item_List[i], "RE_ItemIcon_02", reward_type, WealthType.Star, ((THrandombox)randomboxList[i])._MinCount);
				break;
			case DnAchievement.eREWARD_TYPE.ITEM:
				itemTbl = Singleton<DnTableMng>.Instance.GetItem<THitem>(((THrandombox)randomboxList[i])._ItemID, false);
				// A new ItemObject_Mini is created under the slot's parent on each call, and its
				// amount label uses the same "x" format.
				Reward_Item_List[i].ItemObject = ItemObject_Mini.Create(Reward_Item_List[i].ItemObject_Mini_Parent, Vector3.zero, false);
				Reward_Item_List[i].ItemObject.SetThItem(itemTbl, true);
				Reward_Item_List[i].LBL_Amount.text = "x" + ((THrandombox)randomboxList[i])._MinCount.ToString();
				break;
			}
		}
	}

	void SetItemSprite(PvPRewardItemInfo obj, string strAtlasName, DnAchievement.eREWARD_TYPE type, WealthType wtype, int count)
	{
		// An existing UISprite on the slot's parent is reused, and one is added only when none
		// exists.
		UISprite sp = obj.ItemObject_Mini_Parent.GetComponent<UISprite>();
		if (sp == null)
		{
			sp = obj.ItemObject_Mini_Parent.AddComponent<UISprite>();
		}
		sp.depth = 10;
		UIAtlas ua = DnGUITools.GetUIAtlas(strAtlasName);
		// If the atlas lookup fails, the sprite keeps whatever atlas it already had.
		if (ua)
			sp.atlas = ua;
		sp.spriteName = DnGameAttribute.GetWealthTypeIconName(wtype);
		sp.MakePixelPerfect();

		obj.LBL_Amount.text = "x" + count.ToString();
	}
}

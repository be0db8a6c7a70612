/*
 * Drives the decoration purchase bar for a farm house. Awake builds a list of house types whose
 * deco tab types include 4 or 9, and Open binds a house and finds its position in that list. The
 * Next and Prev buttons step that index with wrap-around and reopen FarmBaseUI on the neighbouring
 * built house's Deco tab. The buy button checks the previewed price against the player's gold and
 * cash before handing off to HouseDecoBuyUI, and UpdatePreviewPrice copies the same price into the
 * labels. Instance holds the most recently awakened panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;

using EnumPackets;

public class HouseDecoButtonUI : MonoBehaviour
{
	#region UI Elements
	UILabel		mLblCashPrice = null;
	UILabel		mLblGlodPrice = null;
	#endregion

	#region Reference
	DnHouseBase mdnHouseBase = null;
	#endregion


	public static HouseDecoButtonUI	Instance = null;

	List<DnStructureBase.HouseType> mlistDecoHouseType	= new List<DnStructureBase.HouseType>();
	UIImageButton mimgbtnNext							= null;
	UIImageButton mimgbtnPrev							= null;

	/// <summary>
	/// A value of -1 means unknown. Open(true) searches the list only while this is negative, so an
	/// index moved by GetHouseType survives the next Open(true). Open(false) resets it to -1.
	/// </summary>
	int nCurrIndex = -1;

	public void Open(bool bShow, DnHouseBase houseBase = null)
	{
		if (bShow)
		{
			// Price labels go back to "0" before a new house is bound; UpdatePreviewPrice fills
			// them later.
			Clear();

			mdnHouseBase = houseBase;

			// If the house type is not in the list, FindIndex leaves -1, and the next Next step
			// then lands on index 0.
			if (0 > nCurrIndex ) 
			{
				// 현재 이집의 인덱스를 찾는다.
				nCurrIndex = mlistDecoHouseType.FindIndex(p =>
				{
					return (p == mdnHouseBase.houseType);
				});
			}
		}
		else
		{
			mdnHouseBase = null;
			nCurrIndex = -1;
		}

		NGUITools.SetActive(gameObject, bShow);
		// The buttons are repositioned on both show and hide.
		OnUpdateButtonPosition();
	}

	#region MonoBehaviour
	private void Awake()
	{
		Instance = this;

		mLblCashPrice = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Cash_Price");
		mLblGlodPrice = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Gold_Price");

		mimgbtnNext = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Next");
		mimgbtnPrev = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "Button_Prev");


		// Cash 타입이 보라,보라실루엣인 배치 하우스 목록
		mlistDecoHouseType.Clear();
		EtTable pTable = Singleton<DnTableMng>.Instance.GetTable("house");
		IEnumerable<ITableHeader> houseSet =  pTable.GetItemList();
		string[] strings = null;
		// Each row's _FarmDecoTabType is split on semicolons. For example, "2;9" yields 2 and 9,
		// and the 9 qualifies the house. Empty pieces are skipped, and None types and repeats are
		// not added.
		foreach (THhouse house in houseSet)
		{
			strings = house._FarmDecoTabType.Split(';');
			foreach (string deco in strings)
			{
				if (!string.IsNullOrEmpty(deco))
				{ 
					if ((int.Parse(deco) == 4) ||
						(int.Parse(deco) == 9) )
					{
						DnStructureBase.HouseType houseType	= (DnStructureBase.HouseType)house._HouseType;
						if (DnStructureBase.HouseType.None != houseType)
						{
							if (!mlistDecoHouseType.Contains(houseType))
								mlistDecoHouseType.Add(houseType);
						}
					}
				}
			}
		}
	}

	void Start()
	{
	}
	#endregion

	void OnButtonClick()
	{
		if (null == mdnHouseBase) return;

		// Something must be previewed, either at least one deco item or a non-zero paint colour
		// id; otherwise message 5415 is shown.
		if ((0 < mdnHouseBase.PreviewDecoTargetItemIDs.Count) || (0 != mdnHouseBase.nPreviewPaintColorTableID))
		{
			int nPriceCash	= 0;
			int nPriceGlod	= 0;
			mdnHouseBase.GetPreviewPrice(out nPriceCash, out nPriceGlod);
			
			// Gold is checked before cash, and a price of 0 in a currency skips that check, so a
			// cash-only preview never tests gold.
			if ( (0 < nPriceGlod) && (!Task<PlayerTask>.Instance.Inventory.IsEnoughGold(nPriceGlod)) )
			{
				string message = string.Format(Singleton<UIStringMng>.Instance.GetString(4733));
				MessageBoxUI.Show(message);
				return;
			}

			if ( (0 < nPriceCash) && (!Task<PlayerTask>.Instance.Inventory.IsEnoughCash(nPriceCash)) )
			{
				string message = string.Format(Singleton<UIStringMng>.Instance.GetString(4159));
				MessageBoxUI.Show(message);
				return;
			}

			// The buy dialog receives the same two prices that were just checked.
			HouseDecoBuyUI.Instance.Open(true);
			HouseDecoBuyUI.Instance.SetDecoInfo(mdnHouseBase, nPriceCash, nPriceGlod);
		}
		else
		{
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(5415));
		}
	}

	void Clear()
	{
		if (null != mLblCashPrice)
			mLblCashPrice.text = "0";

		if (null != mLblGlodPrice)
			mLblGlodPrice.text = "0";
	}

	public void UpdatePreviewPrice()
	{
		if (null == mdnHouseBase)
		{
			Debug.LogWarning("Failed!! mdnHouseBase == null!!");
			return;
		}

		int nPriceCash	= 0;
		int nPriceGlod	= 0;
		mdnHouseBase.GetPreviewPrice(out nPriceCash, out nPriceGlod);

		if (null != mLblCashPrice)
			mLblCashPrice.text = nPriceCash.ToString();

		if (null != mLblGlodPrice)
			mLblGlodPrice.text = nPriceGlod.ToString();
	}

	public bool IsActive()
	{
		return gameObject.active;
	}

	// 다음 배치 하우스로....
	void OnButtonNext(GameObject goButton)
	{
		// A button with any other name leaves the type as None, which is passed to Find unchanged.
		DnStructureBase.HouseType type	= DnStructureBase.HouseType.None;
		switch (goButton.name)
		{
			case "Button_Next":
				type = GetHouseType(1);
				break;

			case "Button_Prev":
				type = GetHouseType(-1);
				break;
		}

		// 목록에 있는 배치 하우스.
		DnStructureBase structure	= DnStructureBase.Find(DnStructureBase.StructureType.House, type);
		// The switch happens only for a found structure above level 0. Otherwise nothing happens,
		// although GetHouseType has already moved the index.
		if ((null != structure) && (0 < structure.level))
		{
			DnHouseBase houseBase = FarmBaseUI.Instance.mStructure as DnHouseBase;
			if (null != houseBase)
			{
				// The house FarmBaseUI is currently showing leaves edit mode and drops its
				// previewed cash items and paint colour before the other house opens.
				houseBase.ToggleEditMode(false, -1);
				houseBase.ReSetDisposeCashItemPaintColor();
			}

			FarmBaseUI.Instance.OpenUI(structure, DnStructureBase.TabGroupType.Deco);
		}
	}

	DnStructureBase.HouseType GetHouseType(int nValue)
	{
		// Steps first, then wraps. With 3 types: from 2, Next gives 3, which wraps to 0; from 0,
		// Prev gives -1, which wraps to 2; from -1, Next gives 0.
		nCurrIndex = (0 <= nValue) ? ++nCurrIndex : --nCurrIndex;

		if (mlistDecoHouseType.Count <= nCurrIndex)
		{
			nCurrIndex = 0;
		}
		else if (0 > nCurrIndex) 
		{
			nCurrIndex = mlistDecoHouseType.Count - 1;
		}
		return mlistDecoHouseType[nCurrIndex];
	}

	void OnUpdateButtonPosition()
	{
		// Next is placed at x = Screen.width in local units. Prev is placed at the width of the
		// Panel_Base box collider, and only when that panel is found.
		mimgbtnNext.transform.localPosition = new Vector3(Screen.width, mimgbtnNext.transform.localPosition.y, mimgbtnNext.transform.localPosition.z);

		UIPanel baseUI = SundriesFunc.GetComponentInChildren<UIPanel>(FarmBaseUI.Instance.gameObject, "Panel_Base");
		if (null != baseUI)
		{
			BoxCollider package = SundriesFunc.GetComponent<BoxCollider>(baseUI.gameObject);
			mimgbtnPrev.transform.localPosition = new Vector3(package.size.x, mimgbtnPrev.transform.localPosition.y, mimgbtnPrev.transform.localPosition.z);
		}
	}
}

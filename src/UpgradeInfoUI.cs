/*
 * Drives an item-upgrade panel: it shows a base item's current grade and stats beside a preview of
 * grade plus one and of one possible result item, and shows the gold cost. SetBaseItem must run
 * first; it calls Init, which clears the material, hides every stat row and disables the button.
 * SetMatItem then stores the material and enables the button. OnUpgradeStart runs its checks and
 * opens a confirmation box, and Upgrade sends the request. The server's answer reaches
 * OnUpgradeComplete through the static Instance, and a coroutine shows a busy overlay for 1.5
 * seconds before handing off to the result UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeInfoUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other code can reach the live panel, for example
	/// to deliver the upgrade result.
	/// </summary>
	public static UpgradeInfoUI Instance = null;
	
	/// <summary>
	/// Each column has six rows: slot 0 is the main stat, 1 is elemental attack, 2 is the fixed
	/// option, and slots 3 and up are the other options.
	/// </summary>
	UILabel[]	mBaseValueTextLabel = new UILabel[6];
	UILabel[]	mBaseValueLabel = new UILabel[6];
	
	UILabel[]	mNextValueTextLabel = new UILabel[6];
	UILabel[]	mNextValueLabel = new UILabel[6];
	
	DnItem		mBaseItem;
	DnItem		mMatItem;
	
	EnchantItemUI	mBaseItemUI;
	EnchantItemUI 	mMatItemUI;
	
	UILabel			mGoldCostLabel;
	UIImageButton	mUpgradeBtn;
	
	GameObject mUpgrade_Ing;
	GameObject mBackCollider;
	
	UILabel		mBaseUpgradeTextLabel;
	UILabel		mBaseGradeLabel;
	
	UILabel		mNextUpgradeTextLabel;
	UILabel		mNextGradeLabel;
	
	/// <summary>
	/// Init sets this to long.MaxValue, and SetBaseItem replaces it with the looked-up cost.
	/// </summary>
	long		mGold;
	
	void Awake()
	{
		Instance = this;
		
		// Every lookup is by child name, so the prefab must keep these names.
		mBaseItemUI = SundriesFunc.GetComponentInChildren<EnchantItemUI>(gameObject, "BaseItem");
		mMatItemUI	= SundriesFunc.GetComponentInChildren<EnchantItemUI>(gameObject, "MatItem");
		mGoldCostLabel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "GoldCostLabel");
		
		mBackCollider	= SundriesFunc.FindChildObject(gameObject, "BackCollider");
		mUpgrade_Ing	= SundriesFunc.FindChildObject(gameObject, "Upgrade_Ing");
		
		// BaseLabels and NextLabels use the same child names, so each search starts from its own
		// parent to keep the two columns apart.
		GameObject Label = SundriesFunc.FindChildObject(gameObject, "BaseLabels");
		mBaseUpgradeTextLabel	= SundriesFunc.GetComponentInChildren<UILabel>(Label, "UpgradeTextLabel");
		mBaseGradeLabel			= SundriesFunc.GetComponentInChildren<UILabel>(Label, "GradeLabel");
		for(int i=0; i<mBaseValueTextLabel.Length; ++i)
		{
			mBaseValueTextLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(Label, string.Format("ValueTextLabel{0}", i));
			mBaseValueLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(Label, string.Format("ValueLabel{0}", i));
		}
		
		GameObject NextLabel = SundriesFunc.FindChildObject(gameObject, "NextLabels");	
		mNextUpgradeTextLabel	= SundriesFunc.GetComponentInChildren<UILabel>(NextLabel, "UpgradeTextLabel");
		mNextGradeLabel			= SundriesFunc.GetComponentInChildren<UILabel>(NextLabel, "GradeLabel");
		for(int i=0; i<mNextValueTextLabel.Length; ++i)
		{
			mNextValueTextLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(NextLabel, string.Format("ValueTextLabel{0}", i));
			mNextValueLabel[i] = SundriesFunc.GetComponentInChildren<UILabel>(NextLabel, string.Format("ValueLabel{0}", i));
		}
		
		mUpgradeBtn = SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "UpgradeBtn");
		
		// The click-blocking collider and the in-progress overlay start hidden and are only shown
		// during the completion delay.
		mBackCollider.SetActiveRecursively(false);
		mUpgrade_Ing.SetActiveRecursively(false);
	}
	
	void OnDestroy()
	{
		Instance = null;
	}

	void OnDisble()
	{
		mBackCollider.SetActiveRecursively(false);
		mUpgrade_Ing.SetActiveRecursively(false);
	}
	
	void Init()
	{
		mGold = long.MaxValue;
		
		// Clearing the material here means every new base item needs a fresh SetMatItem before the
		// button is usable.
		mMatItem = null;
		mMatItemUI.SetItem(mMatItem);
		
		mGoldCostLabel.text = string.Empty;
		
		mBackCollider.SetActiveRecursively(false);
		mUpgrade_Ing.SetActiveRecursively(false);
		// All rows are hidden, and the label-filling methods re-enable only the rows that apply,
		// so unused rows stay hidden.
		for(int i=0; i<mBaseValueTextLabel.Length; ++i)
		{
			mBaseValueTextLabel[i].gameObject.SetActiveRecursively(false);
			mBaseValueLabel[i].gameObject.SetActiveRecursively(false);
		}
		for(int i=0; i<mNextValueTextLabel.Length; ++i)
		{
			mNextValueTextLabel[i].gameObject.SetActiveRecursively(false);
			mNextValueLabel[i].gameObject.SetActiveRecursively(false);
		}
		mUpgradeBtn.enabled = false;		
	}
	
	// update base item
	public void SetBaseItem(DnItem baseItem)
	{
		// The panel is activated before Init so the later per-row SetActiveRecursively calls act
		// on an active hierarchy.
		gameObject.SetActiveRecursively(true);
		
		Init();
		
		mBaseItem = baseItem;
		mBaseItemUI.SetItem(baseItem);
		
		{
			Vector3 pos = mBaseUpgradeTextLabel.transform.localPosition;
			// The grade label sits 12 units right of the text label's scaled width; with the text
			// at x=0, relativeSize.x 5 and scale 20, the grade goes to x=112.
			pos.x += mBaseUpgradeTextLabel.relativeSize.x * mBaseUpgradeTextLabel.transform.localScale.x + 12.0f;
			mBaseGradeLabel.transform.localPosition = pos;
			mBaseGradeLabel.text = DnGameAttribute.ItemGrade2String(baseItem.m_ItemGrade);
			mBaseGradeLabel.color = DnGameAttribute.GetItemGradeColor(baseItem.m_ItemGrade);
		}
		
		SetBaseLabelData(baseItem, mBaseValueTextLabel, mBaseValueLabel);
		
		{
			Vector3 pos = mNextUpgradeTextLabel.transform.localPosition;
			pos.x += mNextUpgradeTextLabel.relativeSize.x * mNextUpgradeTextLabel.transform.localScale.x + 12.0f;
			mNextGradeLabel.transform.localPosition = pos;
			// The next grade is the base grade enum plus one, used for both its text and its
			// colour.
			mNextGradeLabel.text = DnGameAttribute.ItemGrade2String((DnItem.ItemGrade)baseItem.m_ItemGrade + 1);
			mNextGradeLabel.color = DnGameAttribute.GetItemGradeColor((DnItem.ItemGrade)baseItem.m_ItemGrade + 1);
		}
		
		// Random.Range with int bounds excludes the upper one, so the index is 0..Count-1, and
		// setting the same base item again may preview a different result; an empty list logs an
		// error and leaves the next column hidden.
		List<int> resultItemList = DnItemUpgrade.GetItemUpgradeResultItem(baseItem.m_nClassID);
		if(resultItemList.Count == 0) {
			Debug.LogError("Not Find UpgradeItem Result");
		}
		else {
			SetNextLabelData(resultItemList[Random.Range(0, resultItemList.Count)], mNextValueTextLabel, mNextValueLabel);
		}
		
		mGold = DnItemUpgrade.GetCostGold(baseItem.m_ItemSubType, baseItem.m_ItemGrade);
		// The "#,0" format groups thousands, for example 1234567 becomes 1,234,567 with the
		// current culture's separator.
		mGoldCostLabel.text = string.Format("{0:#,0}", mGold);
	}
	
	// update mat item
	public void SetMatItem(DnItem matItem)
	{
		mMatItem = matItem;
		mMatItemUI.SetItem(mMatItem);
		
		// The button is enabled without any grade check; grades are compared in OnUpgradeStart.
		mUpgradeBtn.enabled = true;
	}
	
	void OnUpgradeStart()
	{
		// gold check
		if(Task<PlayerTask>.Instance.Inventory.IsEnoughGold(mGold) == false)
		{
			CashStoreNotEnoughMessageBox uiMessageBox = MonoSingleton<UIManager>.instance.OpenUI(UIList.CashStoreNotEnoughMessageBox) as CashStoreNotEnoughMessageBox;
			uiMessageBox.Set(PurchaseType.Gold, (int)mGold, string.Empty);
			return;
		}
		
		if(mBaseItem == null) {
			// unknown error
			return;
		}
		
		if(mMatItem == null) {
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(7179));
			return;
		}
		
		// grade check...
        if(mBaseItem.m_ItemGrade != mMatItem.m_ItemGrade) {
			return;
		}
		
		// Upgrade is passed as the callback, so nothing is sent until the user answers the box.
		MessageBoxUI.Show(string.Empty,
		 	Singleton<UIStringMng>.Instance.GetString(9234),
		  	MessageBoxUI.MessageBoxType.OK_CANCEL,
			Upgrade);
	}
	
	void Upgrade(MessageBoxUI.MessageBoxReturnType eReturnType, object objParam)
	{
		// Only OK sends. The request carries the unique IDs of both items, and the reply arrives
		// later through OnUpgradeComplete.
		if(eReturnType == MessageBoxUI.MessageBoxReturnType.OK)
		{
			DnReqItemUpgrade data = new DnReqItemUpgrade();
			data.m_nUpgradeItemSerialID = mBaseItem.UniqueID;
			data.m_nMaterialItemSerialID = mMatItem.UniqueID;
			
			Singleton<PmNetworkManager>.Instance.SendWebPacketItem(DnProtocol.eSubCommand_Item.UPGRADE, new object[] { data });
		}
	}
	
	public void OnUpgradeComplete(DnItemNet item)
	{
		CharInfoUI.Instance.EnchantProgressEffect(transform);
		
		// The back collider is raised to cover the panel while the overlay and effect play.
		mBackCollider.SetActiveRecursively(true);
		mUpgrade_Ing.SetActiveRecursively(true);
		StartCoroutine(UpgradeComplete(item));
	}
	
	IEnumerator UpgradeComplete(DnItemNet item)
	{
		// After the 1.5 s delay, the returned item is written to the inventory before the result
		// UI looks it up by serial ID, so the lookup finds the updated item.
		yield return new WaitForSeconds(1.5f);
		
		mBackCollider.SetActiveRecursively(false);
		mUpgrade_Ing.SetActiveRecursively(false);
		
		CharInfoUI.Instance.ChangeUIType(CharInfoUI.UI_TYPE.UI_TYPE_CHARACTER);
		Task<PlayerTask>.Instance.Inventory.SetItem(item);
		UpgradeResultUI.Instance.Open(Task<PlayerTask>.Instance.Inventory.GetFindItemUniqueID(item.SerialID));
	}
	
	/// <summary>
	/// Rows stack down from slot 0's y at -16 per shown row. Slots 0 and 1 keep their own
	/// positions, and later rows are moved: with elemental shown and row 0 at y=0, the fixed option
	/// goes to -32 and the next options to -48 and -64.
	/// </summary>
	void SetBaseLabelData(DnItem item, UILabel[] ValueText, UILabel[] Value)
	{
		float fy = -16.0f;
		float fPosY = ValueText[0].transform.localPosition.y;
		
		ValueText[0].gameObject.SetActiveRecursively(true);
		Value[0].gameObject.SetActiveRecursively(true);
		
		// Gems take their text from GetGemInfo at the item's enchant count. Other items show
		// attack if it is positive, otherwise defence.
		if(item.m_ItemType == DnItem.ItemType._Gem) {
			string formatStr = string.Empty;
			int nValue = 0;
			Task<SocketTask>.Instance.GetGemInfo(item.m_nClassID, item.EnchantCount, ref formatStr, ref nValue);
			
			THgem tbl = Singleton<DnTableMng>.Instance.GetItem<THgem>(item.m_nClassID);
			ValueText[0].text = formatStr;
			Value[0].text = DnStateEffect.MakeEffectString((DnStateEffect.EffectType)tbl._Effect, (DnStateEffect.ValueType)tbl._EffectValueType
															, nValue, false, true);
		}
		else {
			if(item.attackValue > 0) {
				ValueText[0].text = Singleton<UIStringMng>.Instance.GetString(3221);
				Value[0].text = string.Format("+{0}", item.attackValue);
			}
			else {
				ValueText[0].text = Singleton<UIStringMng>.Instance.GetString(4717);
				Value[0].text = string.Format("+{0}", item.defenceValue);
			}
		}
		
		fPosY = fPosY + fy;
		
		// Slot 1 is not moved, but when shown it still pushes the rows below it down by one step.
		if (item._WPElementalAtk != 0) {
			ValueText[1].gameObject.SetActiveRecursively(true);
			Value[1].gameObject.SetActiveRecursively(true);
			ValueText[1].text = DnGameAttribute.GetElementDamageText(item.m_WPElemental);
			ValueText[1].color = DnGameAttribute.GetElementColorByItemInfoUI(item.m_WPElemental);
			Value[1].text = item._WPElementalAtk.ToString();
			Value[1].color = DnGameAttribute.GetElementColorByItemInfoUI(item.m_WPElemental);
			
			fPosY = fPosY + fy;
		}
		else
		{
			ValueText[1].gameObject.SetActiveRecursively(false);
			Value[1].gameObject.SetActiveRecursively(false);
		}
		
		// fixed option
		if(item.m_nFixedOptionIndex >= 0 && item.optionNameDesc.Count > item.m_nFixedOptionIndex)
		{
			ValueText[2].gameObject.SetActiveRecursively(true);
			Value[2].gameObject.SetActiveRecursively(true);
			
			// 이후 Lable에 값에 고정옵션명을 넣어줄 것이기 때문에 제거해준다.
			string str = item.optionNameDesc[item.m_nFixedOptionIndex].Replace("{0}", string.Empty);
			
			ValueText[2].text = str;
			Value[2].text = item.optionValueDesc[item.m_nFixedOptionIndex];
			
			Vector3 pos = ValueText[2].transform.localPosition;
			pos.y = fPosY;
			ValueText[2].transform.localPosition = pos;
			
			pos = Value[2].transform.localPosition;
			pos.y = fPosY;
			Value[2].transform.localPosition = pos;
			
			fPosY = fPosY + fy;
		}
		else
		{
			ValueText[2].gameObject.SetActiveRecursively(false);
			Value[2].gameObject.SetActiveRecursively(false);
		}
		
		// option
		int labelIdx = 3;
		for(int i = 0; i < 3; ++i)
		{			
			if(i >= item.optionNameDesc.Count)
				break;
			
			if(i == item.m_nFixedOptionIndex)
				continue;
			
			string str = item.optionNameDesc[i];
			ValueText[labelIdx].text = str;
			Value[labelIdx].text = item.optionValueDesc[i];
			
			ValueText[labelIdx].gameObject.SetActiveRecursively(true);
			Value[labelIdx].gameObject.SetActiveRecursively(true);
			
			Vector3 pos = ValueText[labelIdx].transform.localPosition;
			pos.y = fPosY;
			ValueText[labelIdx].transform.localPosition = pos;
			
			pos = Value[labelIdx].transform.localPosition;
			pos.y = fPosY;
			Value[labelIdx].transform.localPosition = pos;
							
			fPosY = fPosY + fy;
			labelIdx = labelIdx + 1;
		}
	}
	
	void SetNextLabelData(int nItemId, UILabel[] ValueText, UILabel[] Value)
	{
		// The preview reads table data for the chosen result ID. If there is no table row it
		// returns, and the next column stays hidden.
		THitem tbl = Singleton<DnTableMng>.Instance.GetItem<THitem>(nItemId);
		if (tbl == null)
		{
			return;
		}
		
		float fy = -16.0f;
		float fPosY = ValueText[0].transform.localPosition.y;
		
		ValueText[0].gameObject.SetActiveRecursively(true);
		Value[0].gameObject.SetActiveRecursively(true);
		
		// This raw type value selects the gem-style display, looked up at enchant count 0.
		if(tbl._ItemType == 16) {
			string formatStr = string.Empty;
			int nValue = 0;
			Task<SocketTask>.Instance.GetGemInfo(tbl.TableID, 0, ref formatStr, ref nValue);
			
			THgem tblInfo = Singleton<DnTableMng>.Instance.GetItem<THgem>(tbl.TableID);
			ValueText[0].text = formatStr;
			Value[0].text = DnStateEffect.MakeEffectString((DnStateEffect.EffectType)tblInfo._Effect, (DnStateEffect.ValueType)tblInfo._EffectValueType
															, nValue, false, true);
		}
		else {
			// The preview shows the table's maximum attack or defence, not a rolled value.
			if(tbl._WpAtkMax > 0) {
				ValueText[0].text = Singleton<UIStringMng>.Instance.GetString(3221);
				Value[0].text = string.Format("+{0}", tbl._WpAtkMax);
			}
			else {
				ValueText[0].text = Singleton<UIStringMng>.Instance.GetString(4717);
				Value[0].text = string.Format("+{0}", tbl._DefenseMax);
			}
		}
		
		fPosY = fPosY + fy;
		
		if (tbl._WPElementalAtk != 0) {
			ValueText[1].gameObject.SetActiveRecursively(true);
			Value[1].gameObject.SetActiveRecursively(true);
			ValueText[1].text = DnGameAttribute.GetElementDamageText((DnGameAttribute.ElementalType)tbl._WPElemental);
			ValueText[1].color = DnGameAttribute.GetElementColorByItemInfoUI((DnGameAttribute.ElementalType)tbl._WPElemental);
			Value[1].text = tbl._WPElementalAtk.ToString();
			Value[1].color = DnGameAttribute.GetElementColorByItemInfoUI((DnGameAttribute.ElementalType)tbl._WPElemental);
			
			fPosY = fPosY + fy;
		}
		else
		{
			ValueText[1].gameObject.SetActiveRecursively(false);
			Value[1].gameObject.SetActiveRecursively(false);
		}
		
		// The affix row uses the same ID. Without it the method stops after slot 1, and slots 2
		// and up stay hidden.
		THitemaffix affix = Singleton<DnTableMng>.Instance.GetItem<THitemaffix>(nItemId);
		if(affix == null) {
			return;
		}
		
		// The fixed-affix row and each random-affix row show the same two string-table texts, not
		// option values.
		if(affix._FixedAffix1 != 0) {
			ValueText[2].gameObject.SetActiveRecursively(true);
			Value[2].gameObject.SetActiveRecursively(true);
			ValueText[2].text = Singleton<UIStringMng>.Instance.GetString(7208);
			Value[2].text = Singleton<UIStringMng>.Instance.GetString(7207);
			
			Vector3 pos = ValueText[2].transform.localPosition;
			pos.y = fPosY;
			ValueText[2].transform.localPosition = pos;
			
			pos = Value[2].transform.localPosition;
			pos.y = fPosY;
			Value[2].transform.localPosition = pos;
			
			fPosY = fPosY + fy;
		}
		else
		{
			ValueText[2].gameObject.SetActiveRecursively(false);
			Value[2].gameObject.SetActiveRecursively(false);
		}
		
		// option
		int labelIdx = 3;
		// Adds one row per random affix from slot 3 down, in the same -16 steps.
		for(int i = 0; i < affix._RandomAffixCount; ++i)
		{			
			ValueText[labelIdx].text = Singleton<UIStringMng>.Instance.GetString(7208);
			Value[labelIdx].text = Singleton<UIStringMng>.Instance.GetString(7207);
			
			ValueText[labelIdx].gameObject.SetActiveRecursively(true);
			Value[labelIdx].gameObject.SetActiveRecursively(true);
			
			Vector3 pos = ValueText[labelIdx].transform.localPosition;
			pos.y = fPosY;
			ValueText[labelIdx].transform.localPosition = pos;
			
			pos = Value[labelIdx].transform.localPosition;
			pos.y = fPosY;
			Value[labelIdx].transform.localPosition = pos;
			
			fPosY = fPosY + fy;
			labelIdx = labelIdx + 1;
		}
	}
}

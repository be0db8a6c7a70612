/*
 * Drives the exchange sell panel: an item passed to OnRegisterItem fills the amount and price
 * inputs, the user adjusts them, and OnButtonSell checks them and asks ExchangeTask to register a
 * listing. Both inputs hold comma-grouped text; each handler strips commas, parses, clamps,
 * rewrites the text and stores the value in lastCount or lastPrice, so a bad entry reverts to the
 * last good one. The register response comes through a messenger listener that exists only while
 * the object is enabled.
 */
using UnityEngine;
using CustomData;

public class ExchangeSellUI : MonoBehaviour {
	public static ExchangeSellUI Instance;
	
	InvenItem			invenBase;
	GameObject			sellEmptyBase;
	GameObject			sellPriceBase;
	
	UIInput				inputCount;
	UIInput				inputPrice;
	UILabel				lblTotalPrice;
	UILabel				lblRegisterCount;
	
	DnItem				mItem;
	
	UILabel				lblStaticPrice;
	
	/// <summary>
	/// Last accepted values, restored by the catch blocks when parsing fails.
	/// </summary>
	int					lastPrice = 0;
	int					lastCount = 0;
	
	void Awake() {
		Instance		= this;
		
		invenBase		= SundriesFunc.GetComponentInChildren<InvenItem>(gameObject, "InvenItem");
		
		sellEmptyBase	= SundriesFunc.FindChildObject(gameObject, "SellInfo_None");
		sellPriceBase	= SundriesFunc.FindChildObject(gameObject, "SellInfo_Price");
		
		inputCount		= SundriesFunc.GetComponentInChildren<UIInput>(gameObject, "ItemAmount");
		inputPrice		= SundriesFunc.GetComponentInChildren<UIInput>(gameObject, "PriceInput");
		lblTotalPrice 	= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label_Gold");
		lblRegisterCount = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SellCount");
		
		lblStaticPrice 	= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "StaticPrice");
	}
	void Start () {
	
	}
	
	/// <summary>
	/// SetActiveRecursively(false) in OpenUI disables the object, so responses arriving while the
	/// panel is closed are not received.
	/// </summary>
	void OnEnable() {
		EtMessenger<DnResExchangeRegister>.AddListener("OnRecvExchangeRegister", OnRecvExchangeRegister);
	}
	void OnDisable() {
		EtMessenger<DnResExchangeRegister>.RemoveListener("OnRecvExchangeRegister", OnRecvExchangeRegister);
	}
	public void OpenUI(bool open) {
		gameObject.SetActiveRecursively(open);
		if(!open) 
			return;
			
		invenBase.gameObject.SetActiveRecursively(false);
		sellEmptyBase.SetActiveRecursively(true);
		sellPriceBase.SetActiveRecursively(false);
		
		// Shows free slots and the maximum through string 5800; for example a maximum of 10 with 3
		// registered gives 7 and 10.
		lblRegisterCount.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5800), 
												(Task<ExchangeTask>.Instance.MAX_EXCHANGE_REGISTER_COUNT - Task<ExchangeTask>.Instance.registerCount), 
												(Task<ExchangeTask>.Instance.MAX_EXCHANGE_REGISTER_COUNT));
	}
	/// <summary>
	/// Casts a ray from the UI camera through the mouse position against the Panel child's
	/// collider, up to 100 units; true means the pointer is over this panel.
	/// </summary>
	public bool CheckUICollider() {
		UIPanel panel	= SundriesFunc.GetComponentInChildren<UIPanel>(gameObject, "Panel");
		Collider col	= SundriesFunc.GetComponent<Collider>(panel.gameObject);
		Ray inputRay	= Singleton<UIMng>.Instance.UICamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
	
		if(col.Raycast(inputRay, out hitInfo, 100f ))
			return true;
			
		return false;
	}
	void OnRegisterItem(DnItem item) {
		// A null item returns the panel to its empty state.
		mItem = item;
		if(item == null) {
			invenBase.gameObject.SetActiveRecursively(false);
			sellEmptyBase.SetActiveRecursively(true);
			sellPriceBase.SetActiveRecursively(false);
			return;
		}
		
		invenBase.gameObject.SetActiveRecursively(true);
		sellEmptyBase.SetActiveRecursively(false);
		sellPriceBase.SetActiveRecursively(true);
			
		inputCount.text = string.Format("{0:#,0}", item.m_nCount);
		// Price starts at 0, so selling is refused with message 6310 until a price is entered.
		int price = 0;
		inputPrice.text = string.Format("{0:#,0}", price);
		
		lastPrice	= price;
		lastCount	= item.m_nCount;
		
		RefreshTotalPrice();
	}
	void OnClickMinusAmount() {
		try {
			int count = System.Convert.ToInt32(inputCount.text.Replace(",", string.Empty));
			count = System.Math.Max(1, count - 1);
	
			inputCount.text = string.Format("{0:#,0}", count);
			lastCount = count;
			RefreshTotalPrice();
		}
		catch {
			inputCount.text = string.Format("{0:#,0}", lastCount);
		}
	}
	void OnClickPlusAmount() {
		try {
			int count = System.Convert.ToInt32(inputCount.text.Replace(",", string.Empty));
			// A null mItem throws here and the catch restores lastCount.
			count = System.Math.Min(mItem.m_nCount, count + 1);
	
			inputCount.text = string.Format("{0:#,0}", count);
			lastCount = count;
			RefreshTotalPrice();
		}
		catch {
			inputCount.text = string.Format("{0:#,0}", lastCount);
		}
	}
	
	void OnSubmitAmount(string inputString) {	
		try {
			int count = System.Convert.ToInt32(inputString.Replace(",", string.Empty));
			// Unlike the minus button this allows 0; OnButtonSell then refuses it with message
			// 6309.
			count = System.Math.Max(0, count);	                        
			count = System.Math.Min(mItem.m_nCount, count);

			inputCount.text = string.Format("{0:#,0}", count);
			lastCount = count;
			RefreshTotalPrice();
		}
		catch {
			inputCount.text = string.Format("{0:#,0}", lastCount);
		}
	}
	
	void OnPriceInput(string inputString) {
		try {
			int price	= System.Convert.ToInt32(inputString.Replace(",", string.Empty));
			// Convert.ToInt32 throws on non-numeric or out-of-range text, landing in the catch.
			price		= System.Math.Max(1, price);

			inputPrice.text = string.Format("{0:#,0}", price);
			lastPrice = price;
			RefreshTotalPrice();
		}
		catch {
			inputPrice.text = string.Format("{0:#,0}", lastPrice);
		}
	}
	
	void RefreshTotalPrice() {
		try {
			int count	= System.Convert.ToInt32(inputCount.text.Replace(",", string.Empty));
			// The price is read as long so the product does not overflow; 2 items at 1,500 show
			// 3,000. On a parse failure the label keeps its previous total.
			long price	= System.Convert.ToInt64(inputPrice.text.Replace(",", string.Empty));

			lblTotalPrice.text = string.Format("{0:#,0}", (price * count));
		}
		catch {
		}		
	}
	
	void OnButtonSell() {
		if( mItem == null ) {
			return;
		}
		
		// The slot counter is checked before any input.
		if(Task<ExchangeTask>.Instance.registerCount 
			==  Task<ExchangeTask>.Instance.MAX_EXCHANGE_REGISTER_COUNT) {
			// 거래방에 등록할 수 있는 최대 갯수 초과
			MessageBoxUI.Show (Singleton<UIStringMng>.Instance.GetString (5801));
			return;
		}
		
		int arrPrice = 0;
		int arrItemCount = 0;

		// TryParse leaves 0 on failure, which the following check refuses.
		int.TryParse(inputPrice.text.Replace(",", string.Empty), out arrPrice);
		if( 1 > arrPrice ) {
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6310));
			return;
		}
		
		int.TryParse(inputCount.text.Replace(",", string.Empty), out arrItemCount);
		if( 1 > arrItemCount ) {
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6309));
			return;
		}		

		// The second argument is the whole listing total, count times unit price, computed in int;
		// for example 3 items at 1,500 each send 4,500. A total beyond the int range is refused
		// with message 6310 before the request is sent.
		if( (long)arrItemCount * arrPrice > int.MaxValue ) {
			MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(6310));
			return;
		}
		Task<ExchangeTask>.Instance.RequestRegister(mItem.UniqueID,arrItemCount*arrPrice,arrItemCount, "OnRecvExchangeRegister");	

	}  
	void OnRecvExchangeRegister(DnResExchangeRegister kResponse) {
		if(kResponse.m_nResult != (uint)eResult.R_SUCCESS)
			return;	
		
		    lblRegisterCount.text = string.Format(Singleton<UIStringMng>.Instance.GetString(5800), 
			Task<ExchangeTask>.Instance.MAX_EXCHANGE_REGISTER_COUNT - Task<ExchangeTask>.Instance.registerCount, 
			Task<ExchangeTask>.Instance.MAX_EXCHANGE_REGISTER_COUNT);
		
		// The completion panel is opened before OnRegisterItem(null), because that call sets mItem
		// to null.
		ExchangeCompleteRegisterUI.Instance.OpenUI(mItem, lastCount);
		OnRegisterItem(null);
	}
}

/*
 * Shows one dialog in one of three modes chosen on Open: removing a gem for gold, or unlocking a
 * socket or recovering gems for cash. Open activates the panel, re-enables OK, and draws the item
 * icon and its socket slots. SetType then fills the title, price and labels and stores the price
 * in mValue. OnOK checks the balance against mValue and sends the matching SocketTask request.
 * Remove and GainGem close the panel at once; AddSocket stays open, and OnRecv reopens it in the
 * same mode to redraw sockets. The Instance getter asks UIMng to load the panel when none has
 * awakened.
 */
using UnityEngine;

public class GemRemoveUI : MonoBehaviour 
{
	public enum UI_TYPE
	{
		Remove,		// 젬 제거
		AddSocket,	// 소켓 하나 더 생성
		GainGem,	// 젬 회수
	}
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	private static GemRemoveUI	m_Instance;
	
	DnItem	mItem;
	THitem	mMatItem;
	
	UILabel	mIconEnchantCount;
	UISprite mEnchantBG;
	
    UISprite mItemIcon;			// 인벤토리에 표시될 아이템 아이콘
    UISlicedSprite mItemIconBG;			// 인벤토리 아이템 등급 표시용 BG
    UISlicedSprite mItemIconUp;			// 인벤토리 아이템 등급 표시용 Up
        
    UILabel	mTitleLabel;
    UILabel	mDescValue;
	UILabel	mDescLabel;
	UISprite mDescIcon;
	
	/// <summary>
	/// Holds the price for the current mode, written by SetType and read by OnOK. It is gold for
	/// Remove and cash for the other two modes.
	/// </summary>
	int		mValue;
	
	UIImageButton	mOKBtn;
	UILabel mBtnLabel;
	
	/// <summary>
	/// Holds the widgets named "ItemInfoSocketUI0" to "ItemInfoSocketUI2".
	/// </summary>
	ItemInfoSocketUI[] mSocketList = new ItemInfoSocketUI[3];
	
	ItemUI				mItemUI;
	
	UI_TYPE		mType;
	
	public	static	string	_MY_NAME = "GemRemoveUI";
	
	/// <summary>
	/// Checks for an instance without triggering the load that Instance performs.
	/// </summary>
	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public	static	GemRemoveUI Instance
	{
		get 
		{ 
			// Loads the panel by _MY_NAME. m_Instance is assigned only in Awake, so it stays null
			// unless that load runs Awake.
			if(m_Instance == null)
			{
				if(Singleton<UIMng>.Instance != null)
				{
					Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
				}
			}
			
			return m_Instance; 
		}
	}
	
	void	Awake()
	{
		m_Instance											= this;
	
		mIconEnchantCount									= SundriesFunc.GetComponentInChildren<UILabel>(gameObject,"IconEnchantCount",false);
		mEnchantBG											= SundriesFunc.GetComponentInChildren<UISprite>(gameObject,"EnchantBG",false);
		mItemIcon											= SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "ItemIcon", false);
		mItemIconBG											= SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "ItemIconBG", false);
		mItemIconUp											= SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "ItemIconUp", false);
		mTitleLabel											= SundriesFunc.GetComponentInChildren<UILabel>(gameObject,"TitleLabel",false);
		
		for(int i=0; i<mSocketList.Length; ++i )
		{
			mSocketList[i] = SundriesFunc.GetComponentInChildren<ItemInfoSocketUI>(gameObject,"ItemInfoSocketUI"+i.ToString(),false);
		}
		
		mDescValue											= SundriesFunc.GetComponentInChildren<UILabel>(gameObject,"DescValue",false);
		mDescLabel											= SundriesFunc.GetComponentInChildren<UILabel>(gameObject,"DescLabel",false);
		mDescIcon											= SundriesFunc.GetComponentInChildren<UISprite>(gameObject,"DescIcon",false);
		
		mOKBtn												= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject,"_OK",false);
		mBtnLabel											= SundriesFunc.GetComponentInChildren<UILabel>(mOKBtn.gameObject,"Label",false);

		// Instantiates the ItemUI prefab under "ItemUIParent", centred and scaled by 1.2.
		GameObject	obj										= Singleton<EtResMng>.Instance.Load<GameObject>("UI/ItemUI", false);
		
		GameObject mItemUIParent						= SundriesFunc.FindChildObject(gameObject,"ItemUIParent");
		GameObject newObj								= NGUITools.AddChild(mItemUIParent, obj);
		mItemUI											= newObj.GetComponent<ItemUI>();
		mItemUI.transform.localScale					= new Vector3(1.2f, 1.2f, 1.2f);
		mItemUI.transform.localPosition					= Vector3.zero;
	}
	
	void	OnDestroy()
	{
		m_Instance = null;
	}
	
	void	OnClose()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	void		IconSet(DnItem item)
	{
		// The badge shows only for positive counts; for example, EnchantCount 3 gives "+3".
		// Otherwise the badge is hidden and the text cleared.
		if( item.EnchantCount > 0 )
		{
			mIconEnchantCount.text 			= string.Format("+{0}",item.EnchantCount.ToString());
			mEnchantBG.gameObject.SetActiveRecursively(true);
		}
		else
		{
			mEnchantBG.gameObject.SetActiveRecursively(false);
			mIconEnchantCount.text	= string.Empty;
		}
		
		mItemIcon.atlas	= DnGUITools.GetUIAtlas(item.m_szAtlasName);
		mItemIcon.spriteName = item.m_IconName;
		
		// Costumes use fixed frame sprites, while other types take sprites from their grade.
		if( item.m_ItemType == DnItem.ItemType._Costume )
		{
			mItemIconUp.spriteName = "Item_ListIcon_06";
			mItemIconBG.spriteName = "Item_ListBox_Costume";
		}
		else
		{
			mItemIconUp.spriteName = DnGameAttribute.GetItemGradeColorSprite(item.m_ItemGrade);
			mItemIconBG.spriteName = DnGameAttribute.GetItemGradeBGColorSprite(item.m_ItemGrade);
		}
	}
	
	void	Init()
	{
		// SetType may disable OK in AddSocket mode, so it must be re-enabled here or the disabled
		// state would carry into the next Open.
		mOKBtn.enabled				= true;
	}
	
	public	void	Open(DnItem item, UI_TYPE eType)
	{
		mType						= eType;
		gameObject.SetActiveRecursively(true);
		
		Init();
		
		mItem						= item;

		IconSet(item);
		InitSocket(item);
		
		SetType( mType, mItem );
	}
	
	void	InitSocket(DnItem kItem)
	{
		// All three widgets are hidden first, and then i carries across three loops: gems, empty
		// unlocked sockets, then locked sockets up to MaxSocketCount. For example, 1 gem,
		// SocketCount 2 and MaxSocketCount 3 give slot 0 the gem, slot 1 empty and slot 2 locked.
		// MaxSocketCount must not exceed the three widgets.
		for(int j = 0; j < mSocketList.Length; ++j )
		{
			mSocketList[j].gameObject.SetActiveRecursively(false);
		}
		
		//젬
		int		i=0;
		for(; i<kItem.mSocketGemList.Count; ++i )
		{
			mSocketList[i].gameObject.SetActiveRecursively(true);
			mSocketList[i].SetSocketInfo(kItem.mSocketGemList[i],kItem,true);
		}
		
		//사용하지 않은 소켓
		for(; i<kItem.SocketCount; ++i )
		{
			mSocketList[i].gameObject.SetActiveRecursively(true);
			mSocketList[i].SetSocketInfo(null,kItem,true);
		}
		
		//잠긴 소켓
		for(; i<kItem.MaxSocketCount; ++i )
		{
			mSocketList[i].gameObject.SetActiveRecursively(true);
			mSocketList[i].SetLock( true );
		}
	}
	
	// 해당 기능 선택. 비용 소모. 서버에 처리.
	void	OnOK()
	{
		// Remove checks gold and, on a shortfall, opens the store box with the price. AddSocket
		// and GainGem check cash and show string 9167 on a shortfall.
		switch( mType )
		{
			case UI_TYPE.Remove:
				{
					if( Task<PlayerTask>.Instance.Inventory.IsEnoughGold( mValue ) == false ) // 골드가 부족함
					{
						CashStoreNotEnoughMessageBox kMsgBox = MonoSingleton<UIManager>.instance.OpenUI( UIList.CashStoreNotEnoughMessageBox ) as CashStoreNotEnoughMessageBox;
						kMsgBox.Set( PurchaseType.Gold, mValue, string.Empty );
						return;
					}
					
					Task<SocketTask>.Instance.RemoveGem( mItem );
					gameObject.SetActiveRecursively(false);
				}
				break;
			case UI_TYPE.AddSocket:
				{
					if( Task<PlayerTask>.Instance.Inventory.IsEnoughCash( mValue ) == false )
					{
						MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(9167));
						return;
					}
					
					// The panel stays open; OnRecv redraws it after the reply.
					Task<SocketTask>.Instance.AddSocket( mItem );
				}
				break;
			case UI_TYPE.GainGem:
				{
					if( Task<PlayerTask>.Instance.Inventory.IsEnoughCash( mValue ) == false )
					{
						MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(9167));
						return;
					}
					
					// Recovering needs as many free inventory slots as used sockets; for example,
					// 2 gems need 2 free slots, otherwise string 5653 is shown.
					if( (int)Task<PlayerTask>.Instance.Inventory.RemainInventoryCount < mItem.UseSocketCount )
					{
						MessageBoxUI.Show(Singleton<UIStringMng>.Instance.GetString(5653));
						return;
					}
					
					Task<SocketTask>.Instance.ReturnGem( mItem );
					gameObject.SetActiveRecursively(false);
				}
				break;
		}
	}
	
	/// <summary>
	/// Only AddSocket reacts, and it reopens the panel to redraw the sockets, the price and the OK
	/// state.
	/// </summary>
	public	void	OnRecv()
	{
		switch( mType )
		{
			case UI_TYPE.Remove:
				break;
			case UI_TYPE.AddSocket:
				// 성공했으면 x 표시를 없애
				Open(mItem,UI_TYPE.AddSocket);
				break;
			case UI_TYPE.GainGem:
				break;
		}
	}
	
	void	SetType( UI_TYPE eType , DnItem item )
	{
		// Switches on mType rather than eType. Open assigns mType from eType just before, so both
		// hold the same value there.
		switch( mType )
		{
			case UI_TYPE.Remove:
				{
					// Remove hides the item widget and shows the gold icon. The other modes show
					// the item widget and the DragonStone icon.
					mItemUI.gameObject.SetActiveRecursively(false);
					mDescIcon.gameObject.SetActiveRecursively(true);
					mTitleLabel.text			= Singleton<UIStringMng>.Instance.GetString(9163);
					mValue 						= Task<SocketTask>.Instance.GetRemoveGemPrice( item );
					mDescValue.text 			= mValue.ToString();
					mDescLabel.text				= Singleton<UIStringMng>.Instance.GetString(9164);
					mDescIcon.spriteName		= "Gold_Icon";
					mDescIcon.transform.localScale	= new Vector3(52f,44f,1f);
					mBtnLabel.text				= Singleton<UIStringMng>.Instance.GetString(9153);
				}
				break;
			case UI_TYPE.AddSocket:
				{
					mItemUI.gameObject.SetActiveRecursively(true);
					mDescIcon.gameObject.SetActiveRecursively(true);
					mTitleLabel.text			= Singleton<UIStringMng>.Instance.GetString(9165);
					// The unlock cost is read from the item itself, while the other two modes ask
					// SocketTask for their price.
					mValue						= item.nSocketUnlockCash;
					mDescValue.text 			= mValue.ToString();
					mDescLabel.text				= Singleton<UIStringMng>.Instance.GetString(1409);
					mDescIcon.spriteName		= "DragonStone_Icon";
					mDescIcon.transform.localScale	= new Vector3(60f,58f,1f);
					mItemUI.SetItem(mMatItem);
					mItemUI.EnableBG(false);
					mBtnLabel.text				= Singleton<UIStringMng>.Instance.GetString(9155);
					// With no empty socket left, OK stays disabled until the next Open re-enables
					// it.
					if( item.EmptySocketCount == 0 )
					{
						mOKBtn.enabled						= false;
					}
				}
				break;
			case UI_TYPE.GainGem:
				{
					mItemUI.gameObject.SetActiveRecursively(true);
					mDescIcon.gameObject.SetActiveRecursively(true);
					mTitleLabel.text			= Singleton<UIStringMng>.Instance.GetString(9166);
					mValue 						= Task<SocketTask>.Instance.GetTakeBackGemPrice( item );
					mDescValue.text 			= mValue.ToString();
					mDescLabel.text				= Singleton<UIStringMng>.Instance.GetString(1409);
					mDescIcon.spriteName		= "DragonStone_Icon";
					mDescIcon.transform.localScale	= new Vector3(60f,58f,1f);
					mItemUI.SetItem(mMatItem);
					mItemUI.EnableBG(false);
					mBtnLabel.text			= Singleton<UIStringMng>.Instance.GetString(9154);
				}
				break;
		}
	}
}

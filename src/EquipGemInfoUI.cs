/* 보석장착 UI */
using UnityEngine;

public class EquipGemInfoUI : MonoBehaviour
{
	public static EquipGemInfoUI	Instance = null;		

	private DnItem					mBaseItem = null;		
	private DnItem					mMatItem  = null;			
	
	EnchantItemUI					mBaseItemUI;
	EnchantItemUI					mMatItemUI;
	/// <summary>
	/// Three socket widgets, found by the names BaseItemInfoSocketUI0 to 2; InitGem and SetMatItem
	/// index this array by the item's socket counts, so those counts must stay below its length.
	/// </summary>
	ItemInfoSocketUI[]				mBaseItemSocket = new ItemInfoSocketUI[ 3 ];

	GameObject						mBackCollider;
	ItemInfoSocketUI				mMatItemSocket;

	UILabel							mItemNameLabel;

	UIImageButton					mEquipGemBtn;
	UISlider						mEquipGemGauge;	

	/// <summary>
	/// Seconds the equip gauge takes to fill.
	/// </summary>
	const float						GAUGE_TIME = 1.5f;           // 예상시간	
	/// <summary>
	/// Gauge progress from 0 to 1, with a negative value meaning idle. OnComplete sets it to 0,
	/// then Update adds deltaTime / 1.5 each frame; at 60 fps that is about 0.0111 per frame, so it
	/// reaches 1 after 1.5 seconds.
	/// </summary>
	float 							m_DeltaTime = -1.0f;               // 구해진 시간	
	DnItem 							m_ResultItem;


	void Awake()
	{		
		Instance = this;

		mBaseItemUI 	= SundriesFunc.GetComponentInChildren<EnchantItemUI>( gameObject, "BaseItem" );				
		mMatItemUI 	= SundriesFunc.GetComponentInChildren<EnchantItemUI>( gameObject, "MatItem" );		
		mBackCollider 	= SundriesFunc.FindChildObject( gameObject, "BackCollider" );		
		mEquipGemBtn 	= SundriesFunc.GetComponentInChildren<UIImageButton>( gameObject, "EquipGemBtn" );				
		mEquipGemGauge 	= SundriesFunc.GetComponentInChildren<UISlider>( gameObject, "EquipGemGauge" );				
		for( int i= 0 ; i < mBaseItemSocket.Length;++i )	
		{
			mBaseItemSocket[i] = SundriesFunc.GetComponentInChildren<ItemInfoSocketUI>( gameObject, "BaseItemInfoSocketUI"+i.ToString() );	
		}
		mMatItemSocket = SundriesFunc.GetComponentInChildren<ItemInfoSocketUI>( gameObject, "MatItemInfoSocketUI" );	
		mItemNameLabel = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, "BaseItemName" );

		mBackCollider.SetActiveRecursively( false );
	}


	void OnDestroy()
	{			
		Instance      = null;						

	}

	void Start()
	{
	
	}
		
	void Update()
	{
		if( m_DeltaTime >= 0.0f)	
		{
			m_DeltaTime += Time.deltaTime / GAUGE_TIME;       
			mEquipGemGauge.sliderValue = m_DeltaTime;			
			if( m_DeltaTime >= 1.0f )	
			{
				// Progress is reset to -1 before Complete runs, so the next frame does not call
				// Complete again. Complete reaches Init, which sets the slider back to 0.
				mEquipGemGauge.sliderValue = 1.0f;            
				m_DeltaTime = -1.0f;	
				Complete( m_ResultItem );
			}
		}
	}
	void OnEnable()
	{

	}
	


	void OnDisble()
	{
		mBackCollider.SetActiveRecursively( false );
	}


	//-----------------------------------------[ Section ]
	void Init()
	{
		// Clears the chosen gem, disables the equip button and hides every socket widget. InitGem
		// then reactivates only the sockets the new base item has.
		mMatItem = null;
		mMatItemUI.SetItem( mMatItem );				
		mBackCollider.SetActiveRecursively( false );		
		mEquipGemBtn.enabled = false;	
		mEquipGemGauge.sliderValue = 0.0f;
		for( int i= 0 ; i < mBaseItemSocket.Length;++i )	
		{
			mBaseItemSocket[i].gameObject.SetActiveRecursively( false );
		}
		mMatItemSocket.gameObject.SetActiveRecursively( false );				
	}

	/// <summary>
	/// Must be called before SetMatItem, which reads mBaseItem without a null check. The button
	/// stays disabled, because Init turned it off, until SetMatItem picks a gem for a free socket.
	/// </summary>
	public void SetBaseItem( DnItem baseItem )
	{		
		gameObject.SetActiveRecursively( true );
		Init();

		mBaseItem = baseItem;
		mBaseItemUI.SetItem( baseItem );	
		mItemNameLabel.text = baseItem.m_szItemName;
		if( mBaseItem.UseSocketCount >= mBaseItem.SocketCount)
			mEquipGemBtn.enabled = false;												
		InitGem( baseItem );
	}

	public void SetMatItem( DnItem matItem )
	{		
		mMatItem = matItem;
		mMatItemUI.SetItem( mMatItem );
		// With every socket used, the gem cannot go in, so the button stays off. Otherwise the gem
		// is previewed in mMatItemSocket, placed 73 units right of the first free socket. For
		// example, with UseSocketCount 1 it sits beside mBaseItemSocket[1], and that socket's own
		// name label is hidden.
		if( mBaseItem.UseSocketCount >= mBaseItem.SocketCount)	
		{
			mEquipGemBtn.enabled = false;				
			if( mBaseItem.UseSocketCount < mBaseItemSocket.Length )
				mBaseItemSocket[mBaseItem.UseSocketCount].SetNameVisible( true );
		}
		else
		{
			DnItemNet.GemInfo GemInfo = new DnItemNet.GemInfo();
			GemInfo.GemID = matItem.m_nClassID;
			GemInfo.GemEnchant = (byte)matItem.EnchantCount;
			mMatItemSocket.gameObject.SetActiveRecursively( true );	
			mMatItemSocket.SetSocketInfo( GemInfo, matItem, true);	
			mMatItemSocket.DrawItemName();
			int n = mBaseItem.UseSocketCount;
			if( n < mBaseItem.MaxSocketCount )
				mMatItemSocket.transform.localPosition = mBaseItemSocket[n].transform.localPosition + new Vector3( 73.0f, 0.0f, 0.0f );				
			mEquipGemBtn.enabled = true;
			mBaseItemSocket[n].SetNameVisible( false );
		}
	}
		
	

	void OnEquipGem()
	{
		if( mBaseItem == null )
			return;

		// With a base item but no gem chosen, message string 7179 is shown and no request is sent.
		if( mMatItem == null )
		{
			MessageBoxUI.Show( Singleton< UIStringMng>.Instance.GetString( 7179 ) ); 
			return;
		}

		Task< SocketTask >.Instance.Equip( mBaseItem, mMatItem );
	}
	

	
	/// <summary>
	/// Starts the gauge with the resulting item and shows the back collider. Complete runs from
	/// Update once the gauge fills, about 1.5 seconds later.
	/// </summary>
	public void OnComplete( DnItem kItem )
	{
		mBackCollider.SetActiveRecursively(true);
		m_ResultItem =  kItem;
		m_DeltaTime = 0.0f;		
	}

	
	void Complete( DnItem kItem )
	{
		// The panel is rebuilt from the resulting item and the item list is refreshed. The battle
		// point is recomputed, and the changed-power alarm opens only when the previous and new
		// battle points differ.
		mBackCollider.SetActiveRecursively( false );
		SetBaseItem( kItem );						
		EtMessenger<DnItem>.Broadcast( "Refresh Item List", (DnItem)null, MessengerMode.DONT_REQUIRE_LISTENER );
		EquipGemResultUI.Instance.Open();
		Task<PlayerTask>.Instance.SetMyAllBattlePoint();
		if(Task<PlayerTask>.Instance.prevBattlePoint != Task<PlayerTask>.Instance.battlePoint)
		{
			ChangedPowerAlramUI alramUI = MonoSingleton<UIManager>.instance.OpenUI( UIList.ChangedPowerAlramUI ) as ChangedPowerAlramUI;
			alramUI.Show(Task<PlayerTask>.Instance.prevBattlePoint, Task<PlayerTask>.Instance.battlePoint);
		}
		
	}

	
	// 4slot추가에 따른 보석 상감 처리
	void InitGem(DnItem kItem)
	{
		// A single index runs through three ranges: sockets that hold gems, then empty open
		// sockets up to SocketCount, then locked sockets up to MaxSocketCount. For example, 1 gem,
		// SocketCount 2 and MaxSocketCount 3 give socket 0 filled, socket 1 empty and socket 2
		// locked.
		int n = 0;
		for( ; n < kItem.mSocketGemList.Count; ++n)
		{
			mBaseItemSocket[n].gameObject.SetActiveRecursively(true);	
			mBaseItemSocket[n].SetNameVisible(true);
			mBaseItemSocket[n].SetSocketInfo(kItem.mSocketGemList[n], kItem, true);				
		}
		for( ; n < kItem.SocketCount; ++n)
		{
			mBaseItemSocket[n].gameObject.SetActiveRecursively(true);	
			mBaseItemSocket[n].SetNameVisible(true);
			mBaseItemSocket[n].SetSocketInfo( null, kItem, true );								
		}
		for( ; n < kItem.MaxSocketCount; ++n)
		{
			mBaseItemSocket[n].gameObject.SetActiveRecursively(true);	
			mBaseItemSocket[n].SetNameVisible(true);
			mBaseItemSocket[n].SetLock(true);		
		}
	}
	
}

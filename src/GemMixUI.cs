/*
 * Runs a three-slot gem combine panel. Each item the player picks fills the first empty slot, and
 * the gold price is recomputed from the filled slots. The combine button is enabled only when all
 * three slots are filled. Pressing it checks gold, then a coroutine plays fog effects, sends
 * GemMix and waits each frame until OnComplete delivers the result item. After two more seconds
 * the materials shrink, the result scales in, and the tween's finish callback Complete clears the
 * mixing flags and opens the result dialog. While isMixing is set, Init and SetBaseItem do
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GemMixUI : MonoBehaviour 
{	
	/// <summary>
	/// Values index effectObjs, and Count sizes that array.
	/// </summary>
	public enum Effect {
		BlueFog		= 0,
		RedFog		= 1,
		StarBling	= 2,
		Count		= 3,
	}
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the panel that awakened last.
	/// </summary>
	public static GemMixUI Instance = null;
	
	const int MIX_ITEM_COUNT = 3;

	/// <summary>
	/// Slot 0 is the "BaseItem" widget and slots 1 and 2 are "MatItem0" and "MatItem1". mMatItem,
	/// mMatInvenItem and mMatItemUI share the same slot index.
	/// </summary>
	DnItem[] 					mMatItem = new DnItem[MIX_ITEM_COUNT];
	DnItem						mResultItem;

	InvenItem[] 				mMatInvenItem = new InvenItem[MIX_ITEM_COUNT];

	EnchantItemUI 				mResultItemUI;
	EnchantItemUI[] 			mMatItemUI = new EnchantItemUI[MIX_ITEM_COUNT];

	List<GameObject>			effectList = new List<GameObject>();

	UISprite					mPlusEffect1;
	UISprite					mPlusEffect2;

	GameObject					mBackCollider;
	UIImageButton				mGemMixBtn;
	UILabel						mPriceLabel;
	
	void	Awake()
	{
		Instance = this;
		
		mMatItemUI[0]			= SundriesFunc.GetComponentInChildren<EnchantItemUI>(gameObject, "BaseItem",		false);
		mMatItemUI[1]			= SundriesFunc.GetComponentInChildren<EnchantItemUI>(gameObject, "MatItem0",		false);
		mMatItemUI[2]			= SundriesFunc.GetComponentInChildren<EnchantItemUI>(gameObject, "MatItem1",		false);
		mResultItemUI			= SundriesFunc.GetComponentInChildren<EnchantItemUI>(gameObject, "ResultItem",		false);
		mBackCollider			= SundriesFunc.FindChildObject(gameObject, "BackCollider");
		mGemMixBtn  			= SundriesFunc.GetComponentInChildren<UIImageButton>(gameObject, "_OKBtn",			false);

		mPlusEffect1			= SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "EffectImg1",			false);
		mPlusEffect2			= SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "EffectImg2",			false);

		mPriceLabel				= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "GoldCostLabel",		false);

		// The three effect prefabs are loaded once here and moved to the gui layer. Each mix
		// instantiates copies of them.
		effectObjs				= new GameObject[(int)Effect.Count];

		effectObjs[0]			= Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_combination/dungeon_combination_01/dungeon_combination_01_01_prefab", false);
		SundriesFunc.ChangeLayer(effectObjs[0],"gui");
		
		effectObjs[1]			= Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_combination/dungeon_combination_01/dungeon_combination_01_02_prefab", false);
		SundriesFunc.ChangeLayer(effectObjs[1],"gui");

		effectObjs[2]			= Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Actor/dungeon/dungeon_combination/dungeon_combination_01/dungeon_combination_01_03_prefab", false);
		SundriesFunc.ChangeLayer(effectObjs[2],"gui");

		// The back collider stays hidden until the second effect stage turns it on.
		mBackCollider.SetActive(false);
	}
	
	void	OnDestroy()
	{
		Instance = null;
	}
	
	void		OnDisble()
	{
		mBackCollider.SetActiveRecursively(false);
	}	

	void	Init()
	{
		// Returning while mixing keeps the slots that the running coroutine and its tweens still
		// read from being cleared.
		if( isMixing )
			return;

		for(int i = 0; i < MIX_ITEM_COUNT; ++i ) 
		{		
			mMatItem[i]	= null;
			mMatInvenItem[i] = null;
			mMatItemUI[i].SetItem(null);
			// OnMixEffectSecond tweens material slots to zero scale, so without this reset they
			// would stay invisible after a mix.
			mMatItemUI[i].transform.localScale = Vector3.one;
		}
	
		mResultItem			= null;
		mResultItemUI.SetItem(null);
		mResultItemUI.transform.localScale = Vector3.one;
		
		mPlusEffect1.alpha	= 0f;
		mPlusEffect2.alpha	= 0f;		
		mBackCollider.SetActiveRecursively(false);
		
		mGemMixBtn.enabled  = false;
		mEffect_Ing			= false;
		mPriceLabel.text	= "0";
		mPrice				= 0;
	}
	
	/// <summary>
	/// Compares by reference, so the same inventory entry cannot occupy two slots.
	/// </summary>
	bool	SearchItem(InvenItem kInvenItem)
	{
		for(int i = 0; i < MIX_ITEM_COUNT; ++i)
		{
			if(mMatInvenItem[i] == kInvenItem)
				return true;
		}
		
		return false;	
	}

	public  void	SetBaseItem(InvenItem kInvenItem)
	{
		if( isMixing )
			return;

		// The panel is activated and fully cleared first, so the picked item always lands in slot
		// 0.
		gameObject.SetActiveRecursively(true);	

		Init();
		SetItem(kInvenItem);
	}	

	// 장착할 Item
	public void	SetItem(InvenItem kInvenItem)
	{
		if( kInvenItem == null )
			return;
		
		if( SearchItem(kInvenItem) )
			return;
			
		// Takes the first slot whose mMatItem is null. SetMatItem searches with the same rule, so
		// both arrays fill the same index. When all three are full, nothing happens.
		for(int i = 0; i < MIX_ITEM_COUNT; ++i)
		{
			if(mMatItem[i] != null)
				continue;
			
			mMatInvenItem[i] = kInvenItem;
			
			SetMatItem(kInvenItem.GetItem());
			
			kInvenItem.ShowSelectIcon(true);
			
			// 인벤토리에서 보조아이템을 소모해서 아이템 조합
			CharInfoUI.Instance.DeleteInvenItem(kInvenItem);
			break;
		}
	}
	
	// 장착할 Item 구슬.
	void	SetMatItem(DnItem matItem)
	{
		bool		bCheck = false;
		for(int i = 0; i < MIX_ITEM_COUNT; ++i)
		{
			if(mMatItem[i] != null)
				continue;
			
			bCheck = true;	
			mMatItem[i]	= matItem;
			
			mMatItemUI[i].SetItem(mMatItem[i]);
			break;
		}
		
		if( bCheck == false )
			return;
		
		// PossibleClickMixButton is true only with three items, so the first two picks leave the
		// button disabled.
		mGemMixBtn.enabled = PossibleClickMixButton();
		CalMixPrice();
	}
	
	public bool	NothingMixItem()
	{
		for(int i = 0; i < MIX_ITEM_COUNT; ++i)
		{
			if(mMatItem[i] != null)
				return false;
		}
		
		return true;
	}	

	// 조합 버튼을 클릭할수 있는 조건인가
	bool	PossibleClickMixButton()
	{
		// Returns false at the first empty slot.
		bool	possible = true;
		
		for(int i = 0; i < MIX_ITEM_COUNT; ++i)
		{
			if(mMatItem[i] == null)
			{
				possible = false;
				break;
			}
		}
		
		return possible;
	}
	
	/// <summary>
	/// These parameterless wrappers map slots 0, 1 and 2 onto ResetMatItem.
	/// </summary>
	void	ResetBaseItem()
	{
		ResetMatItem(0);
	}
	
	void	ResetMatItem1()
	{
		ResetMatItem(1);
	}
	
	void	ResetMatItem2()
	{
		ResetMatItem(2);
	}

	void	ClearMat()
	{
		// Acts only when every slot is empty, for example after the last remaining item is
		// removed. It then resets the panel, clears the selection and broadcasts "Refresh Item
		// List".
		if( NothingMixItem() == false )
			return;
			
		Init();
		CharInfoUI.Instance.SetSelectItem(null);
		EtMessenger<DnItem>.Broadcast("Refresh Item List", null, MessengerMode.DONT_REQUIRE_LISTENER);
		
		mGemMixBtn.enabled = false;
		CalMixPrice();
	}
	
	void ResetMatItem(int Index)
	{
		mMatItem[Index]			= null;
		mMatItemUI[Index].SetItem( mMatItem[Index] );
		
		// The select icon is cleared only if the inventory entry and its GameObject still exist.
		if( mMatInvenItem[Index] != null && mMatInvenItem[Index].gameObject != null )
			mMatInvenItem[Index].ShowSelectIcon( false );
				
		mMatInvenItem[Index]	= null;
		mGemMixBtn.enabled = false;
		
		CalMixPrice();
		
		ClearMat();
	}
	
	void	CalMixPrice()
	{
		// Only filled slots go into the list; for example, slots 0 and 2 filled give a list of
		// two. The "{0:#,0}" format groups thousands, so 12500 shows as "12,500" with the
		// culture's separator, and 0 shows "0".
		List<DnItem> kItemList = new List<DnItem>();
		
		for(int i = 0; i < mMatItem.Length; ++i)
		{
			if( mMatItem[i] == null )
				continue;
			
			kItemList.Add( mMatItem[i] );
		}
		
		mPrice = Task<SocketTask>.Instance.GetCombineGemPrice( kItemList );
		mPriceLabel.text = string.Format("{0:#,0}", mPrice);
	}

	void	OnGemMix()
	{
		if( PossibleClickMixButton() == false )
			return;

		// Uses mPrice as last computed by CalMixPrice.
		if( Task<PlayerTask>.Instance.Inventory.IsEnoughGold( mPrice ) == false ) // 골드가 부족함
		{
			CashStoreNotEnoughMessageBox kMsgBox = MonoSingleton<UIManager>.instance.OpenUI( UIList.CashStoreNotEnoughMessageBox ) as CashStoreNotEnoughMessageBox;
			kMsgBox.Set( PurchaseType.Gold, mPrice, string.Empty );
			return;
		}	

		StartCoroutine( co_OnPlayEffect() );
	}
	
	IEnumerator	co_OnPlayEffect()
	{
		// Set before anything else so that Init and SetBaseItem stop clearing slots for the rest
		// of the sequence.
		isMixing = true;
		mGemMixBtn.enabled 			= false;
		
		OnMixEffectFirst();

		Task<SocketTask>.Instance.GemMix( mMatItem[0], mMatItem[1], mMatItem[2] );
		// Loops until OnComplete sets the flag, which also guarantees mResultItem is set before
		// OnMixEffectSecond displays it.
		while( isGetCompleteResult == false )
			yield return null;
		
		yield return new WaitForSeconds(2f);
		
		OnMixEffectSecond();
		OnMixEffectComplete();
	}

	bool						mEffect_Ing = false;
	bool						isGetCompleteResult = false;
	bool						isMixing = false;
	
	int							mPrice = 0;

	GameObject[] effectObjs;

	/// <summary>
	/// Adds one red fog per material slot and a blue fog on the result. All are kept in effectList
	/// so ClearEffectList can destroy them.
	/// </summary>
	void	OnMixEffectFirst()
	{
		for(int i = 0; i < mMatItemUI.Length; ++i )
		{
			GameObject obj = SundriesFunc.Instantiate( effectObjs[(int)Effect.RedFog] );
			UIUtil.AddEffect( mMatItemUI[i].gameObject , obj , false , -10.0f );
			effectList.Add( obj );
		}

		GameObject resultFog = SundriesFunc.Instantiate( effectObjs[(int)Effect.BlueFog] );
		UIUtil.AddEffect( mResultItemUI.gameObject , resultFog , false , -10.0f );
		effectList.Add( resultFog );

	}

	/// <summary>
	/// Timing: the plus sprites fade to opaque in 0.3s. Materials shrink over 0.3s after a 0.8s
	/// delay (0.3 + 0.5), ending at 1.1s. The result grows from zero with a 0.6s delay, ending at
	/// 0.9s, and its finish message calls Complete.
	/// </summary>
	void	OnMixEffectSecond()
	{
		mBackCollider.SetActiveRecursively(true);
		ClearEffectList();

		float durationSec1 = 0.3f;
		float durationSec2 = 0.3f;
		float durationSec3 = 0.3f;
		
		TweenColor.Begin( mPlusEffect1.gameObject , durationSec1 , new Color(1f,1f,1f,1f) );
		TweenColor.Begin( mPlusEffect2.gameObject , durationSec1 , new Color(1f,1f,1f,1f) );

		TweenScale tweenScale;

		for(int i = 0; i < MIX_ITEM_COUNT; ++i )
		{
			tweenScale = TweenScale.Begin( mMatItemUI[i].gameObject , durationSec2 , new Vector3(0f,0f,0f) );
			tweenScale.delay = durationSec1 + 0.5f;
		}
		
		mResultItemUI.SetItem(mResultItem);
		tweenScale = TweenScale.Begin( mResultItemUI.gameObject , durationSec3 , new Vector3(1f,1f,1f) );
		tweenScale.delay			= durationSec1 + durationSec2;
		tweenScale.from				= new Vector3(0f,0f,0f);
		tweenScale.method			= UITweener.Method.BounceIn;
		tweenScale.eventReceiver	= gameObject;
		tweenScale.callWhenFinished = "Complete";

		mEffect_Ing = true;
	}

	void	OnMixEffectComplete()
	{
		// The star effect is not tracked in effectList. AutoDestory removes it after 4 seconds.
		GameObject obj = SundriesFunc.Instantiate( effectObjs[(int)Effect.StarBling] );
		UIUtil.AddEffect( mResultItemUI.gameObject , obj , false , -10.0f );
		obj.transform.rotation = new Quaternion(-90,0,0,0);

		obj.AddComponent<AutoDestory>().Init( AutoDestory.DestroyType.Time , 4f );
	}
		
	/// <summary>
	/// External entry point that stores the combined item and releases the coroutine's wait.
	/// </summary>
	public	void	OnComplete( DnItem kItem )
	{
		isGetCompleteResult = true;
		mResultItem			= kItem;
	}
	
	/// <summary>
	/// Resetting the flags lets Init and SetBaseItem work again. The slots are left filled until
	/// the next Init.
	/// </summary>
	void	Complete()
	{
		isMixing			= false;
		mEffect_Ing			= false;
		isGetCompleteResult = false;
		
		mBackCollider.SetActive(false);
		
		GetItemUI kUI		= MonoSingleton<UIManager>.instance.OpenUI( UIList.GetItemUI ) as GetItemUI;
		kUI.Set( mResultItem , true , false );
	}

	/// <summary>
	/// Destroys every tracked fog instance and empties the list, so the next mix starts with none.
	/// </summary>
	void	ClearEffectList()
	{
		for(int i = 0; i < effectList.Count; ++i )
		{
			Object.Destroy( effectList[i] );
		}

		effectList.Clear();
	}
} 

/*
 * Runs the enchant screen: one base item, a set of material items whose combined experience
 * previews the resulting level and gold cost, and the round trip to the server. SetBaseItem resets
 * the screen for a base item; SetMatItem is called on every material toggle or count change and
 * recomputes the preview; OnEnchantStart sends material serials and amounts. OnEnchantComplete
 * starts the EnchantComplete coroutine, which applies the new level and experience, animates the
 * gauges one frame at a time through ShowEnchantGage, shows result popups and finally calls
 * SetBaseItem again. Item experience is a running total across levels; GetAccExp subtracts the
 * table requirements of completed levels to get experience within the current level. mBackCollider
 * is active while a request is outstanding.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Protocol;

using DnTableData;



public class EnchantInfoUI : MonoBehaviour
{
	public delegate void OnEnchantCompleteHalder( bool bSuccess );
	/// <summary>
	/// Raised with true as soon as a response arrives, before the result animation.
	/// </summary>
	public static event OnEnchantCompleteHalder onEnchantCompleteE;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	public static EnchantInfoUI Instance = null;

	public EnchantItemUI mBaseItemUI;

	public UILabel txtDescBefore;
	public UILabel txtDescAfter;
	public UILabel txtItemNameBefore;
	public UILabel txtItemNameAfter;
	public UILabel txtItemNameBefore2;
	public UILabel txtItemNameAfter2;
	public UILabel txtResult;
	public UILabel txtExp;
	public UILabel txtNeedGold;

	public UISlider gageDefault;
	public UISlider gageUp;
	public UISlider gageUpHit;

	/// <summary>
	/// Activated when a request is sent and deactivated by SetBaseItem; RefreshedInven treats it as
	/// a request in flight.
	/// </summary>
	public GameObject mBackCollider;

	public UIImageButton btnEnchant;

	private DnItem mBaseItem;
	/// <summary>
	/// matScore times the next level's _NeedGold; checked against the player's gold before sending.
	/// </summary>
	private int mGold;

	/// <summary>
	/// Table row for level EnchantCount + 1, loaded in SetBaseItem only when the item is below max.
	/// </summary>
	private THenchant enchatData;

	public ParticleSystem eff;
	public Animation effBtn;

	/// <summary>
	/// Selected materials; count-mode entries stay while selectedCount is above zero.
	/// </summary>
	List<InvenItem> matList = new List<InvenItem>();

	/// <summary>
	/// True once the previewed level reaches the cap; SetMatItem then rejects any change that
	/// raises the score.
	/// </summary>
	bool isMaxMat = false;
	/// <summary>
	/// Row for the level after the previewed one; it drives the exp text and gageUp.
	/// </summary>
	THenchant enchatData4Mat;

	/// <summary>
	/// Score of the last accepted material set; -1 after a reset so the first comparison always
	/// counts as an increase.
	/// </summary>
	int lastMatScore = -1;

	void Awake()
	{
		Instance = this;
		mBackCollider.SetActive( false );
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void OnDisble()
	{
		mBackCollider.SetActive( false );
	}

	public void SetBaseItem( DnItem baseItem, bool stopEff = true )
	{
		matList.Clear();
		eff.Stop();
		effBtn.Rewind();
		effBtn.Stop();
		effBtn.gameObject.SetActive( false );

		enchatData4Mat = null;

		gameObject.SetActive( true );
		mBackCollider.SetActive( false );
		mBaseItem = baseItem;
		mBaseItemUI.SetItem( baseItem );

		btnEnchant.enabled = false;

		lastMatScore = -1;

		txtResult.text = string.Empty;

		string str = string.Empty;

		// Gem effects are looked up for the current enchant count; other items show attack if
		// positive, else defence, and the shown value is kept in baseItemPreValue for the result
		// popup.
		if( mBaseItem.m_ItemType == DnItem.ItemType._Gem )
		{
			string szEffString = string.Empty;
			int nEffectValue = 0;
			Task<SocketTask>.Instance.GetGemInfo( mBaseItem.m_nClassID, mBaseItem.EnchantCount, ref szEffString, ref nEffectValue );
			THgem item = Singleton< DnTableMng >.Instance.GetItem< THgem >( mBaseItem.m_nClassID );

			txtDescBefore.text = DnStateEffect.MakeEffectString( item._Effect, ( DnStateEffect.ValueType )item._EffectValueType, nEffectValue, false, false, true );
			txtDescBefore.text += DnStateEffect.MakeEffectString( item._Effect, ( DnStateEffect.ValueType )item._EffectValueType, nEffectValue, false, true, false );
			baseItemPreValue = nEffectValue;
		}
		else if( baseItem.attackValue > 0 )
		{
			str = Singleton< UIStringMng >.Instance.GetString( 3221 );
			txtDescBefore.text = string.Format( "{0} {1}", str, baseItem.attackValue );
			baseItemPreValue = baseItem.attackValue;
		}
		else
		{
			str = Singleton< UIStringMng >.Instance.GetString( 4717 );
			txtDescBefore.text = string.Format( "{0} {1}", str, baseItem.defenceValue );
			baseItemPreValue = baseItem.defenceValue;
		}

		if( mBaseItem.IsEnchantMax() == true )
		{
			txtDescAfter.text = string.Empty;
			txtItemNameAfter.text = string.Empty;
			txtItemNameAfter2.text = string.Empty;
			isMaxMat = true;
		}
		else
		{
			txtDescAfter.text = txtDescBefore.text;
			txtItemNameAfter.text = txtItemNameBefore.text;
			isMaxMat = false;
		}

		if( baseItem.EnchantCount > 0 )
		{
			txtItemNameBefore.text = baseItem.m_szItemName;
			txtItemNameBefore2.text = "[3DF7AC] +" + baseItem.EnchantCount;
		}
		else
		{
			txtItemNameBefore.text = baseItem.m_szItemName;
			txtItemNameBefore2.text = string.Empty;
		}

		mGold = 0;
		txtNeedGold.text = "0";

		if( mBaseItem.IsEnchantMax() == true )
		{
			gageUp.gameObject.SetActive( false );
			gageUpHit.gameObject.SetActive( false );
			gageDefault.sliderValue = 1.0f;

			txtItemNameAfter.text = string.Empty;
		}
		else
		{
			gageUp.gameObject.SetActive( true );
			gageUpHit.gameObject.SetActive( true );

			if( baseItem.EnchantCount > 0 )
			{
				txtItemNameAfter.text = baseItem.m_szItemName;
				txtItemNameAfter2.text = "[3DF7AC] +" + baseItem.EnchantCount;
			}
			else
			{
				txtItemNameAfter.text = baseItem.m_szItemName;
				txtItemNameAfter2.text = string.Empty;
			}

			// Example: a +2 item with EnchantExp 130, where levels 1 and 2 need 50 and 60, has
			// preExp 130 - 110 = 20; if level 3 needs 80, the gauge is 0.25 and the text "20 /
			// 80".
			enchatData = DnEnchantItem.GetEnchant( ( int )mBaseItem.m_ItemGrade, mBaseItem.EnchantCount + 1, mBaseItem.enchantType );
			int preExp = mBaseItem.EnchantExp - GetAccExp( 0, mBaseItem.EnchantCount );
			gageDefault.sliderValue = preExp / ( float )enchatData._NeedEnchantExp;

			gageUp.sliderValue = 0.0f;
			gageUpHit.sliderValue = 0.0f;
			txtExp.text = preExp + " / " + enchatData._NeedEnchantExp;
		}
	}

	public void SetMatItem( InvenItem matItem )
	{
		if( mBaseItem.IsEnchantMax() == true )
		{
			return;
		}

		// Reselecting a listed material removes it unless it is in count mode with a positive
		// count, in which case it stays and is rescored.
		if( matList.Contains( matItem ) == true )
		{
			if( matItem.isCountMode == false || matItem.selectedCount <= 0 )
			{
				matList.Remove( matItem );
			}
		}
		else
		{
			matList.Add( matItem );
		}

		int cnt = matList.Count;
		int accExp = mBaseItem.EnchantExp - GetAccExp( 0, mBaseItem.EnchantCount );
		int matScore = 0;

		float rate = GameModifire.ENCHANT_STACK_VALUE / 10000.0f;
		mGold = 0;

		for( int i = 0; i < cnt; ++i )
		{
			if( matList[i].isCountMode == true )
			{
				// Count mode scores EnchantExp4Mat per unit; a single item also passes on its own
				// accumulated EnchantExp at rate ENCHANT_STACK_VALUE / 10000, e.g. rate 0.5, base
				// 40, accumulated 30 gives 40 + 15 = 55.
				matScore += matList[i].GetItem().EnchantExp4Mat * matList[i].selectedCount;
			}
			else
			{
				matScore += matList[i].GetItem().EnchantExp4Mat + Mathf.RoundToInt( matList[i].GetItem().EnchantExp * rate );
			}
		}

		// Once the preview is at the cap, a higher score is refused: a message is shown, the
		// selection is undone, and the preview stays as it was; lowering the score passes through.
		if( isMaxMat == true )
		{
			if( lastMatScore < matScore )
			{
				MessageBoxUI.Show( Singleton< UIStringMng >.Instance.GetString( 12027 ) );

				if( matItem.isCountMode == true )
				{
					matItem.DecreaseCount();
				}
				else
				{
					matItem.OnSelectChange( false );
				}

				if( matItem.isCountMode == false || matItem.selectedCount <= 0 )
				{
					matList.Remove( matItem );
				}

				return;
			}
		}

		lastMatScore = matScore;

		isMaxMat = false;

		accExp += matScore;

		mGold = matScore * enchatData._NeedGold;
		txtNeedGold.text = string.Format( "{0:#,0}", mGold );

		// gageDefault keeps only the current in-level experience; gageUp below shows the
		// projection.
		gageDefault.sliderValue = Mathf.Min( 1.0f, ( mBaseItem.EnchantExp - GetAccExp( 0, mBaseItem.EnchantCount ) ) / ( float )enchatData._NeedEnchantExp );

		Debug.Log( "score : " + matScore );

		int lv = mBaseItem.EnchantCount;
		enchatData4Mat = DnEnchantItem.GetEnchant( ( int )mBaseItem.m_ItemGrade, 1 + lv, mBaseItem.enchantType );

		// Consumes whole levels from the projected experience. Example: 20 + 100 = 120 against 80
		// for +3 gives lv 3 with 40 left; if +4 needs 100, the preview is "+3" with "40 / 100".
		// Reaching EnchantMaxCount clamps accExp to the last requirement so the gauge reads full.
		while( accExp >= enchatData4Mat._NeedEnchantExp )
		{
			++lv;

			if( mBaseItem.EnchantMaxCount <= lv )
			{
				accExp = enchatData4Mat._NeedEnchantExp;
				isMaxMat = true;
				break;
			}

			accExp -= enchatData4Mat._NeedEnchantExp;
			enchatData4Mat = DnEnchantItem.GetEnchant( ( int )mBaseItem.m_ItemGrade, 1 + lv, mBaseItem.enchantType );
			gageDefault.sliderValue = 0.0f;
		}

		// Text for the previewed level comes from GetGemInfo for gems or CalcSuccessValue
		// otherwise; with no level gained it mirrors the before text.
		if( lv > mBaseItem.EnchantCount )
		{
			txtItemNameAfter.text = mBaseItem.m_szItemName;
			txtItemNameAfter2.text = "[3DF7AC] +" + lv;

			string str = string.Empty;

			if( mBaseItem.m_ItemType == DnItem.ItemType._Gem )
			{
				string szEffString = string.Empty;
				int nEffectValue = 0;
				Task<SocketTask>.Instance.GetGemInfo( mBaseItem.m_nClassID, lv, ref szEffString, ref nEffectValue );
				THgem item = Singleton< DnTableMng >.Instance.GetItem< THgem >( mBaseItem.m_nClassID );

				Task<SocketTask>.Instance.GetGemInfo( mBaseItem.m_nClassID, lv, ref szEffString, ref nEffectValue );
				txtDescAfter.text = DnStateEffect.MakeEffectString( item._Effect, ( DnStateEffect.ValueType )item._EffectValueType, nEffectValue, false, false, true );
				txtDescAfter.text += DnStateEffect.MakeEffectString( item._Effect, ( DnStateEffect.ValueType )item._EffectValueType, nEffectValue, false, true, false );
			}
			else
			{
				int fenceValue = 0;
				int defenceValue = 0;
				DnEnchantItem.CalcSuccessValue( mBaseItem.m_ItemGrade, lv, mBaseItem.baseAttack, mBaseItem.baseDefence, mBaseItem.enchantType, ref fenceValue, ref defenceValue );

				if( fenceValue > 0 )
				{
					str = Singleton< UIStringMng >.Instance.GetString( 3221 );
				}
				else
				{
					str = Singleton< UIStringMng >.Instance.GetString( 4717 );
				}

				txtDescAfter.text = string.Format( "{0} {1}", str, mBaseItem.attackValue > 0 ? fenceValue : defenceValue );
			}
		}
		else
		{
			txtItemNameAfter.text = txtItemNameBefore.text;
			txtDescAfter.text = txtDescBefore.text;
		}

		txtExp.text = ( Mathf.Min( enchatData4Mat._NeedEnchantExp, accExp ) ).ToString() + " / " + enchatData4Mat._NeedEnchantExp;
		gageUp.sliderValue = Mathf.Min( accExp / ( float )enchatData4Mat._NeedEnchantExp, 1.0f );

		// Enchant is possible only with a positive material score.
		btnEnchant.enabled = matScore > 0;
	}

	void OnEnchantStart()
	{
		// Nothing is sent without a base item or materials; with too little gold, the not-enough
		// popup opens with the cost.
		if( mBaseItem == null || matList.Count == 0 )
		{
			return;
		}

		if( Task<PlayerTask>.Instance.Inventory.IsEnoughGold( mGold ) == false )
		{
			CashStoreNotEnoughMessageBox popup = MonoSingleton< UIManager >.instance.OpenUI( UIList.CashStoreNotEnoughMessageBox ) as CashStoreNotEnoughMessageBox;
			popup.Set( PurchaseType.Gold, mGold, string.Empty );

			return;
		}

		mBackCollider.SetActive( true );

		DnReqItemEnchantItem_2 kRequest = new DnReqItemEnchantItem_2();

		kRequest.m_nBaseItemSerialID = mBaseItem.UniqueID;

		// Parallel arrays: the serial ID and amount at the same index describe one material.
		kRequest.m_nMaterialItemSerialIDs = new long[matList.Count];
		kRequest.m_nMaterialItemAmount = new long[matList.Count];
		for( int i = 0, cnt = matList.Count; i < cnt; ++i )
		{
			kRequest.m_nMaterialItemSerialIDs[i] = matList[i].GetItem().UniqueID;
			kRequest.m_nMaterialItemAmount[i] = matList[i].selectedCount;
		}

		Singleton< PmNetworkManager >.Instance.SendWebPacketItem( DnProtocol.eSubCommand_Item.ENCHANT_ITEM_2, kRequest );
	}

	public void OnEnchantComplete( DnResItemEnchantItem_2 kResponse )
	{
		if( onEnchantCompleteE != null )
		{
			onEnchantCompleteE.Invoke( true );
		}

		CharInfoUI.Instance.EnchantProgressEffect( transform );

		StartCoroutine( EnchantComplete( kResponse ) );
	}

	IEnumerator EnchantComplete( DnResItemEnchantItem_2 kResponse )
	{
		// Records the battle point before the item changes, so the value computed later by
		// SetMyAllBattlePoint can be compared with it.
		DnActor.s_LocalActor.SaveCurBattlePoint();

		yield return new WaitForSeconds( 0.1f );

		eff.Play();
		effBtn.gameObject.SetActive( true );
		effBtn.Play();

		// If the response names another item, the base item is re-resolved by that serial.
		if( mBaseItem.UniqueID != kResponse.m_nEnchantItemSerialID )
		{
			mBaseItem = CSmartList<DnItem>.FindFromUniqueID( kResponse.m_nEnchantItemSerialID );
			Debug.LogError( "mBaseItem.UniqueID != kResponse.m_nEnchantItemSerialID" );
		}

		// 인첸트
		bool upgraded = !( mBaseItem.EnchantCount == kResponse.m_nEnchantLevel ); // 업그레이트 됐는지
		int levelUp = kResponse.m_nEnchantLevel - mBaseItem.EnchantCount; // 여러개 올랐다!;;

		int oldLv = mBaseItem.EnchantCount; // 기존 인첸트 Lv

		int oldExp = mBaseItem.EnchantExp - GetAccExp( 0, oldLv ); // 기존 인첸트 Exp
		int oldAccExp = mBaseItem.EnchantExp; // 기존 인첸트 Exp(합)

		int newAccExp = kResponse.m_nEnchantExp; // 새로운 인첸트 Exp(합)

		// Gain without the bonus, which is animated separately; e.g. old total 130, new 260, bonus
		// 30 leaves 100 for the normal phase.
		int getAccExp = newAccExp - oldAccExp - kResponse.m_nEnchantBonusExp; // 올라간 경험치(합)
		// The item is updated before the animation; the animation runs only on the locals captured
		// above.
		mBaseItem.Enchant( kResponse.m_nEnchantLevel ); // 변경된 인첸트 Lv변경
		mBaseItem.EnchantExp = ( short )kResponse.m_nEnchantExp; // 변경된 인첸트 Exp변경
		mBaseItem.EnchantPointSet();

		// Equipped items also refresh the actor's network item data and recompute its stats.
		if( DnActor.s_LocalActor.PartsBody.IsEquipItem( mBaseItem ) == true )
		{
			DnActorBaseNet eNet = Task<PlayerTask>.Instance.GetActorBaseNet( DnActor.s_LocalActor.UniqueID );
			if( eNet != null )
			{
				eNet.ResetItemNet( DnActor.s_LocalActor.GetItemNets() );
			}


			DnActor.s_LocalActor.State.UpdateState();
		}

		// Result 0 shows no text; 1 and any other value use different strings with the bonus
		// inserted. The text stays hidden until the pause phase of ShowEnchantGage.
		if( kResponse.m_nEnchantItemResult == 0 )
		{
			txtResult.text = string.Empty;

		}
		else if( kResponse.m_nEnchantItemResult == 1 )
		{
			txtResult.text = "[BC10F3]" + string.Format( Singleton< UIStringMng >.Instance.GetString( 11516 ), "[FF1300]", kResponse.m_nEnchantBonusExp, "[BC10F3]" );
		}
		else
		{
			txtResult.text = "[F71338]" + string.Format( Singleton< UIStringMng >.Instance.GetString( 11517 ), "[FF1300]", kResponse.m_nEnchantBonusExp, "[F71338]" );
		}

		txtResult.gameObject.SetActive( false );

		int exp = kResponse.m_nEnchantExp;
		int expBonus = kResponse.m_nEnchantBonusExp;


		// 인첸트
		enchantData4Gage = DnEnchantItem.GetEnchant( ( int )mBaseItem.m_ItemGrade, oldLv + 1, mBaseItem.enchantType );

		// The animation starts from the old in-level experience, with a pause of delayGap frames
		// between the normal and bonus phases.
		gageUpHit.gameObject.SetActive( false );
		delayGap = 100;
		addExp4Gage = oldExp;
		while( ShowEnchantGage( ref oldLv, kResponse.m_nEnchantLevel, ref getAccExp, ref expBonus ) == true )
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds( 0.1f );

		// The success popup appears only when the level changed.
		if( upgraded )
		{
			EnchantResultUI2.Instance.Success( mBaseItem, baseItemPreValue );
		}

		yield return new WaitForEndOfFrame();

		Task<PlayerTask>.Instance.SetMyAllBattlePoint();

		if( Task<PlayerTask>.Instance.prevBattlePoint != Task<PlayerTask>.Instance.battlePoint )
		{
			ChangedPowerAlramUI ui = MonoSingleton<UIManager>.instance.OpenUI( UIList.ChangedPowerAlramUI ) as ChangedPowerAlramUI;
			ui.Show( Task<PlayerTask>.Instance.prevBattlePoint, Task<PlayerTask>.Instance.battlePoint );
		}

		yield return new WaitForEndOfFrame();

		// Redraws the screen for the updated item, which also clears the materials and releases
		// the input blocker.
		SetBaseItem( mBaseItem, false );
	}

	/// <summary>
	/// Sums _NeedEnchantExp for levels 1..lv of the item's grade and enchant type, then adds exp;
	/// lv 0 returns exp.
	/// </summary>
	int GetAccExp( int exp, int lv )
	{
		int sum = 0;

		for( int i = 1; i <= lv; ++i )
		{
			sum += DnEnchantItem.GetEnchant( ( int )mBaseItem.m_ItemGrade, i, mBaseItem.enchantType )._NeedEnchantExp;
		}

		return sum + exp;
	}

	/// <summary>
	/// In-level experience shown during the normal phase; the bonus phase continues from
	/// addExpBonus4Gage.
	/// </summary>
	int addExp4Gage;
	int addExpBonus4Gage;

	/// <summary>
	/// Stat value before enchanting, passed to the success popup.
	/// </summary>
	int baseItemPreValue;

	/// <summary>
	/// Row of the level currently being filled by the animation.
	/// </summary>
	THenchant enchantData4Gage;
	bool doingGage = false;

	/// <summary>
	/// Frames to pause before the bonus phase; reset to 100 before each animation.
	/// </summary>
	int delayGap = 100;

	/// <summary>
	/// One animation frame: true means call again next frame. It fills normal experience first,
	/// then pauses, then fills bonus experience. Each step is 2% of the current requirement, at
	/// least 1: 80 needed gives 1, 500 needed gives 10.
	/// </summary>
	bool ShowEnchantGage( ref int lvOld, int lvNew, ref int getAccExp, ref int bonusExp )
	{
		int addValue = ( int )( enchantData4Gage._NeedEnchantExp * 0.02f );

		if( addValue < 1 )
		{
			addValue = 1;
		}

		if( getAccExp > 0 )
		{
			if( getAccExp < addValue )
			{
				addValue = getAccExp;
			}

			// A step never crosses a level boundary; the excess is applied on later frames after
			// the level advances.
			if( addValue + addExp4Gage > enchantData4Gage._NeedEnchantExp )
			{
				addValue = enchantData4Gage._NeedEnchantExp - addExp4Gage;
			}

			getAccExp = getAccExp - addValue;
			addExp4Gage += addValue;

			gageDefault.sliderValue = Mathf.Min( 1.0f, ( float )addExp4Gage / ( float )enchantData4Gage._NeedEnchantExp );

			txtExp.text = addExp4Gage + " / " + enchantData4Gage._NeedEnchantExp;

			// A filled level advances lvOld and loads the next row; reaching EnchantMaxCount ends
			// the whole animation, bonus included.
			if( addExp4Gage >= enchantData4Gage._NeedEnchantExp )
			{
				lvOld = lvOld + 1;

				if( mBaseItem.EnchantMaxCount <= lvOld )
				{
					return false;
				}

				txtItemNameBefore.text = mBaseItem.m_szItemName;
				txtItemNameBefore2.text = "[3DF7AC] +" + lvOld;

				enchantData4Gage = DnEnchantItem.GetEnchant( ( int )mBaseItem.m_ItemGrade, lvOld + 1, mBaseItem.enchantType );

				gageUp.sliderValue = Mathf.Min( 1.0f, ( float )getAccExp / ( float )enchantData4Gage._NeedEnchantExp );

				addExp4Gage = 0;
			}

			addExpBonus4Gage = addExp4Gage;
			gageUpHit.sliderValue = gageDefault.sliderValue;

			return true;
		}

		// The post-decrement pauses for exactly delayGap frames and reveals the result text.
		if( delayGap-- > 0 )
		{
			if( txtResult.gameObject.activeSelf == false )
			{
				txtResult.gameObject.SetActive( true );
			}

			return true;
		}

		if( bonusExp > 0 )
		{
			if( gageUpHit.gameObject.activeSelf == false )
			{
				gageUpHit.gameObject.SetActive( true );
				// On first entry gageUpHit marks where the bonus will end: bonus / need plus the
				// current fraction, capped at 1.
				gageUpHit.sliderValue = Mathf.Min( 1.0f, ( float )bonusExp / ( float )enchantData4Gage._NeedEnchantExp + gageDefault.sliderValue );
			}

			if( bonusExp < addValue )
			{
				addValue = bonusExp;
			}

			if( addValue + addExpBonus4Gage > enchantData4Gage._NeedEnchantExp )
			{
				addValue = enchantData4Gage._NeedEnchantExp - addExpBonus4Gage;
			}

			bonusExp = bonusExp - addValue;
			addExpBonus4Gage += addValue;

			gageDefault.sliderValue = Mathf.Min( 1.0f, ( float )addExpBonus4Gage / ( float )enchantData4Gage._NeedEnchantExp );

			txtExp.text = addExpBonus4Gage + " / " + enchantData4Gage._NeedEnchantExp;

			if( addExpBonus4Gage >= enchantData4Gage._NeedEnchantExp )
			{
				lvOld = lvOld + 1;

				if( mBaseItem.EnchantMaxCount <= lvOld )
				{
					return false;
				}

				enchantData4Gage = DnEnchantItem.GetEnchant( ( int )mBaseItem.m_ItemGrade, lvOld + 1, mBaseItem.enchantType );

				gageUpHit.sliderValue = Mathf.Min( 1.0f, ( float )bonusExp / ( float )enchantData4Gage._NeedEnchantExp );

				addExpBonus4Gage = 0;
			}

			return true;
		}

		// Both phases are done and the pause has elapsed.
		return false;
	}

	public void RefreshedInven()
	{
		//갱신될 때
		if( gameObject.activeSelf == false || mBaseItem == null || mBackCollider.activeSelf == true )
		{
			return;
		}

		SetBaseItem( mBaseItem, true );
	}
}

/*
 * Shows star-count rewards for a dungeon theme group: three reward boxes at the thresholds
 * _LimitedStarItem1..3 and three progress bars covering the gaps between them. Awake wraps
 * children named Progress0N and Reward_0N in Progress and Reward objects and finds the info popup.
 * Init hides the whole strip for elite dungeons. Otherwise it reads the clear-rank count from
 * DungeonTask, passes it to every box and bar, places the bar labels after the frame ends and
 * closes the popup. A box click opens the popup for that tier, and RefrashDisp re-reads the count
 * for the boxes and the popup.
 */
using UnityEngine;
using System.Collections;

public class ThemeGroupStarReward : MonoBehaviour {
	/// <summary>
	/// Arrays, child names and Reward.Init all assume tiers 1 to 3.
	/// </summary>
	public const int MAX_REWARD_CNT = 3;

	private Progress[] progressArr;
	private Reward[] rewardBoxArr;

	private UILabel curCntLabel;

	private ThemeGroupStarRewardInfo rewardInfo;
	private THtheme thTheme;	

	private void Awake()
	{
		progressArr = new Progress[MAX_REWARD_CNT];
		rewardBoxArr = new Reward[MAX_REWARD_CNT];
		
		// Loaded once here and instanced under every box by the Reward constructor.
		GameObject getEffectRes = Singleton<EtResMng>.Instance.Load<GameObject>( "Particle@/Actor/dungeon/dungeon_ui_particle/dungeon_ui_particle_01_02_prefab" );

		for( int i = 0; i < MAX_REWARD_CNT; i++ ) {
			//Progress init
			GameObject obj = ( SundriesFunc.FindChildObject( gameObject, string.Format("{0}{1}", "Progress0", (i+1)) ) );
			progressArr[i] = new Progress( obj );
			obj = ( SundriesFunc.FindChildObject( gameObject, string.Format("{0}{1}", "Reward_0", (i+1)) ) );

			//Reward Init
			Reward reward = new Reward( obj, getEffectRes );
			rewardBoxArr[i] = reward;
		}

		rewardInfo = SundriesFunc.GetComponentInChildren<ThemeGroupStarRewardInfo>( gameObject, "ThemeGroupStarRewardInfo" );			
	}

	public void Init( THtheme getThTheme )
	{
		if( getThTheme == null )
		{
			Debug.LogWarning("THtheme is Null!!");
			return;
		}

		// For elite dungeons the object is deactivated and nothing else runs, so thTheme keeps its
		// old value.
		bool isActive = Task<DungeonTask>.Instance.IsEliteDungeon( getThTheme.TableID );
		SetActive( !isActive );

		if( isActive == true ) return;

		this.thTheme = getThTheme;
		int curCount = Task<DungeonTask>.Instance.GetThemeGroupClearRankCount( thTheme.TableID );

		for( int i = 0; i < rewardBoxArr.Length; i++ ) {
			rewardBoxArr[i].Init( i+1, this.thTheme, curCount );
		}

		// Each bar covers the counts strictly between two thresholds. Example with thresholds 10,
		// 20 and 30: the ranges are 0–9, 11–19 and 21–29. With a count of 15 the first bar is full
		// and the second shows (15-11)/(19-11) = 0.5.
		progressArr[0].Init( 0, thTheme._LimitedStarItem1-1, curCount );
		progressArr[1].Init( thTheme._LimitedStarItem1+1, thTheme._LimitedStarItem2-1, curCount );
		progressArr[2].Init( thTheme._LimitedStarItem2+1, thTheme._LimitedStarItem3-1, curCount );

		// The coroutine is only started on an active object. It reads the foreground transforms
		// after the frame has finished.
		if( true == gameObject.active ) {
			StartCoroutine( co_CurentTextSet() );
		}

		OnRewardInfoClose();
	}

	/// <summary>
	/// 한 프레임이 끝난 뒤 진행도의 현재 개수 라벨을 갱신합니다.
	/// </summary>
	/// <returns>
	/// The current text set.
	/// </returns>
	private IEnumerator co_CurentTextSet()
	{
		yield return new WaitForEndOfFrame();
		for ( int i = 0 ; i < MAX_REWARD_CNT ; ++i )
		{
			progressArr[i].CurCountLabelSet();
		}
	}

	private void OnRewardInfoOpen( GameObject obj )
	{
		// The text after the first '_' is the 1-based tier, e.g. "Reward_02" gives 2. int.Parse
		// throws if the name does not follow that pattern.
		string[] srt = obj.name.Split( '_' );
		int index = int.Parse( srt[1] );
		rewardInfo.Open( thTheme, index );
	}

	private void OnRewardInfoClose()
	{
		rewardInfo.OnClose();
	}

	private void SetActive( bool isActive )
	{
		gameObject.SetActive( isActive );
	}

	/// <summary>
	/// Unlike Init, this does not check elite status or update the progress bars.
	/// </summary>
	public void RefrashDisp( THtheme getThTheme )
	{
		this.thTheme = getThTheme;
		int curCount = Task<DungeonTask>.Instance.GetThemeGroupClearRankCount( thTheme.TableID );
		for( int i = 0; i < rewardBoxArr.Length; i++ ) {
			rewardBoxArr[i].Init( i+1, thTheme, curCount );
		}

		rewardInfo.Refrash();
	}

	/// <summary>
	/// One box: its threshold, the player's count and its claim state choose the sprite and whether
	/// the star effect plays.
	/// </summary>
	public class Reward
	{
		private int count;
		private int curCount;
		private bool isGet;

		private UISprite boxSprite;
		private UILabel numLabel;

		private GameObject starEffect;
		
		public Reward( GameObject obj, GameObject getStarEffect )
		{
			this.count = 0;
			this.boxSprite = SundriesFunc.GetComponentInChildren<UISprite>( obj, "BoxSprite" );
			this.numLabel = SundriesFunc.GetComponentInChildren<UILabel>( obj, "NumLabel" );

			starEffect = NGUITools.AddChild( obj, getStarEffect );
			starEffect.SetActive( false );
			starEffect.transform.localPosition = Vector3.zero;
		}
		
		/// <summary>
		/// index is 1-based; a value outside 1..3 leaves count unchanged.
		/// </summary>
		public void Init( int index, THtheme getThTheme, int getCurCount )
		{
			//NumInit
			switch( index )
			{
			case 1:
				this.count = getThTheme._LimitedStarItem1;
				break;
			case 2:
				this.count = getThTheme._LimitedStarItem2;
				break;
			case 3:
				this.count = getThTheme._LimitedStarItem3;
				break;
			}

			this.curCount = getCurCount;
			this.isGet = Task<DungeonTask>.Instance.IsGetThemeRankReward( getThTheme.TableID, index );

			Disp();
		}

		/// <summary>
		/// Claimed gives RewBox_02 with no effect. Reached but unclaimed gives RewBox_01 with the
		/// effect. Not yet reached gives RewBox_03.
		/// </summary>
		private void Disp()
		{
			if( isGet == true ) {
				boxSprite.spriteName = "EnterD_RewBox_02";
				starEffect.SetActive( false );
			}
			else if( count <= curCount && isGet == false ) {				
				starEffect.SetActive( true );
				boxSprite.spriteName = "EnterD_RewBox_01";
			}
			else {
				boxSprite.spriteName = "EnterD_RewBox_03";
				starEffect.SetActive( false );
			}

			numLabel.text = count.ToString();
		}
	}

	/// <summary>
	/// A slider covering one gap between thresholds, with a label for the current count placed at
	/// the end of the fill.
	/// </summary>
	public class Progress 
	{
		private int min;
		private int max;
		private int curCount;

		private UISlider slider;
		private UILabel curCountLabel;
		private UISprite foreground;

		public Progress( GameObject obj )
		{
			this.slider = obj.GetComponent<UISlider>();
			this.curCountLabel = SundriesFunc.GetComponentInChildren<UILabel>( obj, "CurCntLabel" );
			foreground = SundriesFunc.GetComponentInChildren<UISprite>( obj, "Foreground" );

			curCountLabel.enabled = false;			
		}

		public void Init( int getMin, int getMax, int getCurCount )
		{
			this.min = getMin;
			this.max = getMax;
			this.curCount = getCurCount;
			Disp();
		}

		private void Disp()
		{
			// Full once the count reaches max; below that the fill is linear from min to max.
			slider.sliderValue = curCount >= max ?  1 :
				( (float)(curCount - min) / (float)(max - min) );

		}

		public void CurCountLabelSet()
		{						
			// The label shows only when the count is strictly inside the range. Its x is the
			// foreground's local x plus its x scale, which is the right end of the fill.
			if( min < curCount && curCount < max ) {
				curCountLabel.enabled = true;
				Vector3 pos = curCountLabel.transform.localPosition;
				pos.x = foreground.transform.localPosition.x + foreground.transform.localScale.x;//get Length foreground
				curCountLabel.transform.localPosition = pos;
				curCountLabel.text = curCount.ToString();
			}
			else {
				curCountLabel.enabled = false;
			}
		}
	}	
}

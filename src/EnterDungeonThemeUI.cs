/*
 * Places one stage button for each dungeonset row of a theme, on slots laid out in the scene.
 * Awake records the local positions of the placeholder sprites stage1, stage2 and so on under
 * Btns, keyed from 1, then destroys the placeholders. RefreshStage destroys the earlier buttons
 * and effects and creates a SelectStage at the next slot for each matching stage. SetEffect
 * attaches two guide effects to a given parent and reuses them until EffectClear destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnterDungeonThemeUI : MonoBehaviour {
	private List<GameObject> mStageBtnList	= new List<GameObject>();
	/// <summary>
	/// Maps slot numbers starting at 1 to local positions; Awake fills it once.
	/// </summary>
	private Dictionary<int, Vector3> mStageBtnPosList	= new Dictionary<int, Vector3>();
	private List<int> mStageIDList	= new List<int>();

	private GameObject[]	mEffectpref = new GameObject[2];

	private void Awake() {
		GameObject objBtns	= SundriesFunc.FindChildObject( gameObject, "Btns" );

		Vector3 vMyPos		= Vector3.zero;
		// Slot i matches the child sprite stage{i}; a missing sprite maps that slot to the origin.
		for( int i = 1; i <= objBtns.transform.childCount; ++i ) {
			vMyPos			= Vector3.zero;
			UISprite pSprite	= SundriesFunc.GetComponentInChildren<UISprite>( objBtns, string.Format( "stage{0}", i ) );
			if( pSprite != null ) {
				vMyPos		= pSprite.transform.localPosition;
			}

			mStageBtnPosList.Add( i, vMyPos );
		}

		Destroy( objBtns );
	}

	public void Init( int nThemeID ) {
		RefreshStage( nThemeID );
	}

	private void ClearStageBtn() {
		for( int i = 0; i < mStageBtnList.Count; ++i ) {
			Destroy( mStageBtnList[i] );
			mStageBtnList[i] = null;
		}
		mStageBtnList.Clear();
	}

	public void RefreshStage( int nThemeID ) {
		Vector3 pos;
		mStageIDList.Clear();

		EffectClear();
		ClearStageBtn();

		EtTable kTable	= Singleton<DnTableMng>.Instance.GetTable( "dungeonset" );
		int	index		= 1;
		foreach( THdungeonset item in kTable.GetItemList() ) {
			THdungeonset dungeonsetItem	= (THdungeonset)item;
			// 공용 상점 작업
			if( dungeonsetItem._Theme == 1000 ) {
				continue;
			}

			if( nThemeID != dungeonsetItem._Theme ) {
				continue;
			}

			mStageIDList.Add( dungeonsetItem.TableID );

			pos			= Vector3.zero;
			// index counts only placed stages, so the first matching row takes slot 1. Rows beyond
			// the slot count are placed at the origin.
			if( mStageBtnPosList.ContainsKey( index ) ) {
				pos		= mStageBtnPosList[index];
			}

			GameObject pObj	= SundriesFunc.Instantiate( Singleton<EtResMng>.Instance.Load<GameObject>( "UI/SelectStage" ) );
			pObj.transform.parent		= this.transform;
			pObj.transform.localScale	= Vector3.one;
			pObj.transform.localPosition	= pos;

			SelectStage kScript	= SundriesFunc.GetComponent<SelectStage>( pObj );
			kScript.Init( dungeonsetItem, this );
			kScript.Disp();

			mStageBtnList.Add(pObj);
			++index;

			// 던전 스프라이트 이름 변경 (패치)
			string[] strArray = Singleton<UIStringMng>.Instance.GetString( dungeonsetItem._Name ).Split(' ');
			if( strArray.Length > 1 ){
				pObj.name = string.Format( strArray[1] );
			}
		}
	}

	public void SetEffect( Transform parent ) {
		for( int i = 0; i < mEffectpref.Length; ++i ) {
			// Each effect is created once, from guide effect entries 8 and 9, and on later calls
			// is only reparented and repositioned.
			if( mEffectpref[i] == null ) {
				mEffectpref[i] = SundriesFunc.Instantiate( Singleton<DnGameAttribute>.Instance.uiGuideEffect[8 + i] );
			}

			SundriesFunc.ChangeLayer( mEffectpref[i], "gui" );
			SundriesFunc.SetActivate( mEffectpref[i], true, true, true );
			Transform tr		= mEffectpref[i].transform;
			tr.parent           = parent;
			// The second effect is offset from the first and turned the other way about X, 270
			// degrees against 90.
			if( i == 1 ) {
				tr.localPosition	= new Vector3(-4f, 43f, -10f );
				tr.localRotation	= Quaternion.Euler( new Vector3(270,0,0));
			}
			else {
				tr.localPosition	= new Vector3(0f, 0f, -10f );
				tr.localRotation	= Quaternion.Euler( new Vector3(90,0,0));
			}
		}
	}

	public void EffectClear() {
		for( int i = 0; i < mEffectpref.Length; ++i ) {
			if( mEffectpref[i] != null ) {
				DestroyImmediate( mEffectpref[i] );
				mEffectpref[i] = null;
			}
		}
	}
}

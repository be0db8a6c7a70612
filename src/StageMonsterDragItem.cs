/*
 * Shows one monster slot with its icon, border, mastery bar and a column of star sprites, and
 * opens the monster info popup when the slot is clicked. Awake caches the child widgets by name.
 * Set picks one of two data sources: the player's collection entry when there is one, otherwise
 * the monsterbook table row. OnClickMonster later reads whichever of the two Set stored.
 * MakeAsElite hides the stars and the bar, and must run after Set, because Set turns the stars
 * back on when a collection entry exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageMonsterDragItem : MonoBehaviour
{
	private CollectionTask.MonsterCollection	kCollection;	
	private THmonsterbook						monsterBook;
	private UISprite							monsterIcon;
	private UISprite							monsterBorder;
	private UISlider							slider;
	
	private GameObject							m_StarParent;
	private GameObject							m_Star;
	private List<UISprite>						m_StarList;

	private void Awake()
	{
		kCollection = null;
		slider = SundriesFunc.GetComponentInChildren<UISlider>(gameObject, "MasteryBar", false);
		monsterIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "MonsterIcon", false);
		monsterBorder = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "MonsterIconBorder", false);
		m_StarList	= new List<UISprite>();
		m_StarParent = SundriesFunc.FindChildObject(gameObject, "Stars");
		m_Star	= SundriesFunc.FindChildObject(m_StarParent, "Star");
	}

	public void MakeAsElite()
	{
		m_StarParent.SetActive(false);
		slider.gameObject.SetActive(false);
	}
	// 몬스터 정보 설정.
	public void Set(int monsterID)
	{
		// 몬스터 수집 정보.
		kCollection = Task<CollectionTask>.Instance.GetMonsterCollections(monsterID);

		// 몬스터 정보.
		CollectionTask.eCOLLECTION_STATE eState = CollectionTask.eCOLLECTION_STATE.NONE;
		float fValue = 0.0f;
		
		// 수집중이다. ==> 숙련도 표시.
		if (kCollection != null) {
			// The bar is shown here and then shown or hidden again by the state switch below. Only
			// NEW and COLLECTING leave it visible, with the mastery value as its fill.
			NGUITools.SetActive(slider.gameObject, true);
			monsterIcon.spriteName = kCollection.RESOURCE._Image;
			monsterBorder.spriteName = kCollection.RESOURCE._SmallBorder;

			// 수집 상태값 얻기.
			eState = kCollection.GetCollectionState();
			fValue = kCollection.GetMasteryValue();
			switch (eState)
			{
			case CollectionTask.eCOLLECTION_STATE.NONE:
				NGUITools.SetActive(slider.gameObject, false);
				break;
			case CollectionTask.eCOLLECTION_STATE.NEW:
			case CollectionTask.eCOLLECTION_STATE.COLLECTING:
				NGUITools.SetActive(slider.gameObject, true);
				slider.sliderValue = fValue;
				break;
			case CollectionTask.eCOLLECTION_STATE.MASTER:
				NGUITools.SetActive(slider.gameObject, false);
				break;
			}
			
			m_StarParent.SetActive(true);
			
			// Every monsterbook row with this _MonsterID becomes one star. For example, three
			// matching rows give three stars.
			var list = Singleton<DnTableMng>.Instance.Value2ItemList<int>("monsterbook", "_MonsterID", kCollection.RESOURCE._MonsterID);

			if (kCollection.RESOURCE._MonsterID == 95)
			{
				Debug.Log(kCollection.RESOURCE._MonsterID);
			}
			// The template star is shown only while it is cloned, so each copy starts active, and
			// it is hidden again afterwards so it never shows up as an extra star.
			m_Star.SetActive(true);
			for (int i = 0, max = list.Count; i < max; ++i)
			{
				GameObject clone = NGUITools.AddChild(m_StarParent, m_Star);

				Transform tr = clone.transform;

				Vector3 pos = tr.localPosition;
				// The stars stack downward 14 units apart. The third star (i = 2) sits at y = -28.
				pos.y = -14 * i;
				tr.localPosition = pos;
				tr.localScale = new Vector3(16, 14, 1);
				UISprite cloneSprite = clone.GetComponent<UISprite>();
				cloneSprite.spriteName =
					kCollection.RESOURCE._Level - 1 >= i + 1 ||
					kCollection.RESOURCE._Level == i + 1 && kCollection.GetCollectionState() == CollectionTask.eCOLLECTION_STATE.MASTER
					? "Icon_MonsterStar" : "Icon_MonsterStar";
				// Each clone is added to m_StarList. Nothing removes stars left by an earlier Set
				// call, so a slot is expected to be set once.
				m_StarList.Add(cloneSprite);
			}
			m_Star.SetActive(false);
		}
		// 알수 없다.
		else {
			NGUITools.SetActive(slider.gameObject, false);
			m_StarParent.SetActive(false);
			
			// With no collection entry, the icon comes from the monsterbook row. That row is kept
			// for OnClickMonster.
			monsterBook = Singleton<DnTableMng>.Instance.Value2Item<int>("monsterbook", "_MonsterID", monsterID) as THmonsterbook;
			THmonster kTable = Singleton<DnTableMng>.Instance.GetItem<THmonster>(monsterID);
			monsterIcon.spriteName = monsterBook._Image;
			monsterBorder.spriteName = monsterBook._SmallBorder;
		}
	}
	
	
	
	// 몬스터 수집 정보창 팝업.
	private void OnClickMonster()
	{
		// This needs Set to have run. It opens the popup with the collection entry's resource if
		// there is one, otherwise with the monsterbook row stored by Set.
		if (kCollection != null) {
			MonsterCollectionInfoUI.Instance.Open(kCollection.RESOURCE);
		}
		else {
			MonsterCollectionInfoUI.Instance.Open(monsterBook);
		}
	}
}

/*
 * Shows one row of the set panel's parts list: one or more part names, coloured by whether each is
 * equipped, with a group icon, a line joining stacked names, and an optional dungeon button. The
 * list form of InitName fills the first name through the single-name form and stacks cloned labels
 * under it. It then sizes the line, icon, background, collider and arrow from the total height,
 * which it returns to the caller for stacking. The single-name form stores the dungeon ID and
 * whether its stage can be entered now, which OnEnable, OnDisable and OnEnterDungeon read later.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSetEntity2UI : MonoBehaviour
{
	//	레퍼런스
	UILabel		mLabel;		// 정보
	UISlicedSprite		mImg;
	
	UISlicedSprite		mLIne;
	
	UISlicedSprite	m_sprBackGround;
	BoxCollider		m_colButton;
	UIImageButton	m_btnEnterDungeon;
	UISlicedSprite	m_sprArrowIcon;			///	버튼 누를수있다는걸 보여주는 ">" 화살표

	int m_nDungeonID;
	bool m_bCanEnterDungeon;				///	던젼입장이 가능한지

	/// <summary>
	/// Reset on every enable so that the next Update applies mEnableLine once.
	/// </summary>
	bool mFirst = false;
	
	/// <summary>
	/// Set only by the list form of InitName, so single-name rows keep the line hidden.
	/// </summary>
	bool mEnableLine = false;
	
	void Awake()
	{
		mLabel		= SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "Label", false);
		mImg		= SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "BG", false);
		mLIne		= SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "Line", false);
		m_sprBackGround	= SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "Background", false);
		m_colButton = SundriesFunc.GetComponent<BoxCollider>(gameObject);
		m_btnEnterDungeon = SundriesFunc.GetComponent<UIImageButton>(gameObject);
		m_sprArrowIcon	= SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, "ArrowIcon", false);
	}

	void OnEnable()
	{
		mFirst = false;

		if( m_sprArrowIcon ) {
			m_sprArrowIcon.gameObject.SetActive( m_bCanEnterDungeon );
		}
	}

	void OnDisable()
	{
		if( m_sprArrowIcon ) {
			m_sprArrowIcon.gameObject.SetActive( m_bCanEnterDungeon );
		}
	}
	
	void Update()
	{
		if(mFirst == false)
		{
			mFirst = true;
			
			// Applied again after each enable because a parent's SetActiveRecursively(true), as
			// the set panel's tab switch does, also turns the line on.
			mLIne.gameObject.SetActiveRecursively(mEnableLine);
		}
	}
	
	/// <summary>
	/// The lists are read in parallel by index and each must hold at least one entry. Only
	/// lstDungeonID[0] is used, so the whole row shares one dungeon button.
	/// </summary>
	public float InitName(List<string> sNameList, List<bool> bEnableNameList, List<int> lstDungeonID)
	{
		float fHeight = InitName(sNameList[0], bEnableNameList[0], lstDungeonID[0]);
		float fLineY = mLabel.transform.localPosition.y;

		for(int i = 1 ; i < sNameList.Count ; i++)
		{
			// Each extra label sits 4 below the one before it. With a label height of 20, fHeight
			// goes 20, then 24 (label at -24) and 44, then 48 (label at -48) and 68.
			fHeight += 4;

			GameObject kObj = (GameObject)GameObject.Instantiate(mLabel.gameObject);
			UILabel kLabel = SundriesFunc.GetComponent<UILabel>(kObj);

			kLabel.transform.parent = transform;
			kLabel.transform.localScale = mLabel.transform.localScale;
			kLabel.transform.localPosition = mLabel.transform.localPosition + new Vector3(0, -fHeight, 0);

			kLabel.text = sNameList[i];
			if(bEnableNameList[i])
			{
				kLabel.color = new Color32(7, 227, 239, 255);
				fLineY = mLabel.transform.localPosition.y;
			}
			else
				kLabel.color = new Color32(144, 145, 147, 255);

			fHeight += kLabel.transform.localScale.y;
		}
		
		mEnableLine = true;
		mLIne.transform.localScale = new Vector3(10, fHeight - mLabel.transform.localScale.y + 1, 0);

        //++ 2014. 2. 10. ItemInfo
        
        Vector3 kImgPos = mImg.transform.localPosition;
        // Centres the icon on the stacked labels: for 68 and 20 it moves down 34 - 10 = 24.
        kImgPos.y -= (fHeight / 2) - (mLabel.transform.localScale.y / 2);
        
        mImg.transform.localPosition = kImgPos;

        //++	Text icon
        mImg.spriteName = "Set_GroupIcon_01";

        // The _02 icon is used as soon as any listed part is equipped.
        foreach ( bool bIsEnableName in bEnableNameList ) {
            if ( bIsEnableName == true ) {
                mImg.spriteName = "Set_GroupIcon_02";
                break;
            }
        }

		// The background and collider follow the icon's new centre and the full height plus
		// padding, so the whole row takes clicks.
		m_sprBackGround.transform.localPosition = new Vector3( m_sprBackGround.transform.localPosition.x, kImgPos.y - 8, m_sprBackGround.transform.localPosition.z );
		m_sprBackGround.transform.localScale = new Vector3( m_sprBackGround.transform.localScale.x, fHeight + 6, m_sprBackGround.transform.localScale.z );

		m_colButton.center = m_sprBackGround.transform.localPosition;
		m_colButton.size = m_sprBackGround.transform.localScale;

		m_sprArrowIcon.transform.localPosition = new Vector3( m_sprArrowIcon.transform.localPosition.x, kImgPos.y, m_sprArrowIcon.transform.localPosition.z );

		return fHeight;
	}

	public float InitName(string sName, bool bEnableName, int nDungeonID)
	{
		mLabel.text = sName;
		if(bEnableName)
			mLabel.color = new Color32(7, 227, 239, 255);
		else
			mLabel.color = new Color32(144, 145, 147, 255);

        mImg.spriteName = bEnableName ? "Set_GroupIcon_02" : "Set_GroupIcon_01";

		m_nDungeonID = nDungeonID;
		// The button is clickable for any nonzero dungeon but only responds when the stage can be
		// entered now.
		m_bCanEnterDungeon = Task<DungeonTask>.Instance.CanEnterStage(m_nDungeonID);
		m_btnEnterDungeon.enabled = m_bCanEnterDungeon;
		m_colButton.enabled = (m_nDungeonID != 0);

		// The label's vertical scale is used as its line height when the caller stacks rows.
		return mLabel.transform.localScale.y;
	}

	//	던젼 버튼 눌렸을 때 호출
	public void OnEnterDungeon()
	{
		// A dungeon ID of 0 means the row has no dungeon; InitName also disables its collider.
		if(m_nDungeonID == 0)
			return;

		Debug.Log("ItemSetEntity2UI::OnEnterDungeon()");

		// Stops with the UI unchanged if the dungeon has no table row or the stage-info window has
		// no instance.
		THdungeonset stDungeonResource = Singleton<DnTableMng>.Instance.GetItem<THdungeonset>( m_nDungeonID, false );
		if( null == stDungeonResource )
		{
			return;
		}

		if( null == EnterDungeonStageInfoUIRE.Instance )
		{
			return;
		}

		// Other UI is reset and the item info window is closed before the stage-info window is
		// opened and given the dungeon ID.
		Singleton<UIMng>.Instance.ResetUI();

		if( ItemInfoUI.Instance.gameObject.activeSelf )
		{
			ItemInfoUI.Instance.Close();
		}

		MonoSingleton<UIManager>.instance.OpenUI(UIList.EnterDungeonStageInfoUIRE);
		EnterDungeonStageInfoUIRE.Instance.Init( m_nDungeonID );
	}
}

using UnityEngine;
using System.Collections.Generic;
using EternityEngine;

/// <summary>
/// One row of the skill tree. It shows the name, icon, level text, lock, plus button and equipped
/// mark for one THskill, all read from the local actor and the "skilllevel" table.
/// </summary>
public class SkillTreeItem : MonoBehaviour
{
    // 스킬 Bar
    private THskill mSkillItem;

    private UILabel mSkillName;
    private UISprite mSkillIcon;
    private UILabel mSkillLevel;
    private UIButtonMessage mButtonMessage;
    private UIDragPanelContents mDragPanelContents;
    private UISprite mSkillBG;
    private UISprite mSkillBG2;
    private UISprite mPlus;
    private UISprite mLock;
    private UISprite mBar;
    private UISpriteAnimationPingpong mPlusEffect;

    private int mMaxSkillLevel;

    private int mNeedSkillID;   // 선행 스킬 id, 레벨1의 필요 선행스킬이 선행 스킬이다

    /// <summary>
    /// Color takes components from 0 to 1, and larger values are not scaled down, so 229 and 252
    /// act the same as 1.
    /// </summary>
    public static Color MAX_LEVEL_COLOR = new Color(0, 229, 252);
    public static Color LIMIT_COLOR = new Color(255, 0, 0);
    public static Color NORMAL_COLOR = new Color(255, 255, 255);

    private GameObject mSkillEqip;

    static GameObject sPlusEffect = null;

    private const string MAX_LEVEL_STRING = "MAX";

    /// <summary>
    /// A slot index below 0 means the skill is in no slot.
    /// </summary>
    public static bool IsEquipedSkill(int tableID)
    {
        return DnActor.s_LocalActor.SkillUser.GetSlotIndex(tableID) >= 0;
    }

    public static string MakeLevelLimitString(int levelLimit)
    {
        string str = Singleton<UIStringMng>.Instance.GetString(7218);
        return string.Format(str, levelLimit);
    }

    /// <summary>
    /// 스킬 최대 레벨에 따라 스킬 레벨 라벨 색상을 지정해주러 이 함수를 불러준다
    /// </summary>
    public static void SetSkillLevelUI(UILabel skillLevel, string levelString, bool max, bool useLimitColor)
    {
        // The limit color is applied last, so it wins over the max color when both flags are set.
        if (max == true)
            skillLevel.color = MAX_LEVEL_COLOR;

        else
            skillLevel.color = NORMAL_COLOR;

        if (useLimitColor == true)
            skillLevel.color = LIMIT_COLOR;

        skillLevel.text = levelString;
    }

    void Awake()
    {
        mSkillName = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SkillName");
        mSkillIcon = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SkillIcon");
        mSkillLevel = SundriesFunc.GetComponentInChildren<UILabel>(gameObject, "SkillLevel");
        mSkillBG = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SkillBG");
        mSkillBG2 = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "SkillBG2");
        mPlus = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Plus");
        mLock = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Lock");
        mBar = SundriesFunc.GetComponentInChildren<UISprite>(gameObject, "Bar");
        mPlusEffect = SundriesFunc.GetComponentInChildren<UISpriteAnimationPingpong>(gameObject, "PlusEffect");

        mSkillEqip = SundriesFunc.FindChildObject(gameObject, "SkillEquip");

        mButtonMessage = gameObject.GetComponent<UIButtonMessage>();
        mDragPanelContents = gameObject.GetComponent<UIDragPanelContents>();

        mSkillItem = null;
    }

    /// <summary>
    /// 타이틀 스킬리스트 아이템의 레이아웃을 갱신해주는 함수
    /// </summary>
    /// <param name="draggablePanel">UIDraggablePanel 스크립트를 가지고 있는 객체</param>
    public void Init(THskill skillItem, GameObject buttonMessageTarget, UIDraggablePanel draggablePanel)
    {
        // 스킬 아이템을 설정하고, 이 스킬 아이템에 대한 정보를 넣어준다.
        mSkillItem = skillItem;

        mButtonMessage.target = buttonMessageTarget;

        // 스킬 이름 가져오기
        mSkillName.text = Singleton<UIStringMng>.Instance.GetString(skillItem._Name);

        // 스킬 이미지 가져오기
        SundriesFunc.ChangeSpriteIcon(mSkillIcon, skillItem._IconName);

        // These fields are reset before the table scan, so a skill with no level rows keeps max
        // level 0 and needed skill 0.
        mNeedSkillID = 0;
        mMaxSkillLevel = 0;
        if (mSkillItem != null)
        {
            // *** 현재 스킬의 최대레벨과, 선행스킬 가져오기
            List<ITableHeader> LstSkillLevel = Singleton<DnTableMng>.Instance.Value2ItemList<int>("skilllevel", "_SkillID", mSkillItem.TableID);
            if (LstSkillLevel != null)
            {
                foreach (ITableHeader tableHeader in LstSkillLevel)
                {
                    THskilllevel skillLevel = tableHeader as THskilllevel;

                    // 1레벨 정보를 가져와서, 선행스킬을 저장한다.
                    if (skillLevel._SkillLevel == 1)
                        mNeedSkillID = skillLevel._NeedSkillID;

                    // 최대 레벨을 저장한다.
                    if (skillLevel._SkillLevel > mMaxSkillLevel)
                        mMaxSkillLevel = skillLevel._SkillLevel;
                }
            }
            else
            {
                Debug.Log("Skill TableID is NULL : " + mSkillItem.TableID);
            }
        }

        // 드래그 패널 컨텐츠 초기화
        mDragPanelContents.draggablePanel = draggablePanel;

        // UpdateItemUI reads mSkillItem.TableID, so the item must be set before this point or the
        // call will fail.
        UpdateItemUI();
    }

    /// <summary>
    /// 스킬 트리에 있는 스킬 아이템들을 갱신합니다.
    /// </summary>
    public void UpdateItemUI()
    {
        // 레벨 UI를 갱신합니다.
        UpdateSkillLevelUI();

        // 슬롯에 장착되었는지 보여줍니다.
        mSkillEqip.SetActiveRecursively(IsEquipedSkill(mSkillItem.TableID));
    }

    /// <summary>
    /// 스킬레벨UI를 체크해서 갱신해주는 함수
    /// </summary>
    public void UpdateSkillLevelUI()
    {
        // The branches are checked in this order. A maxed skill never shows lock or plus. An
        // unlearned skill always shows the lock, and the plus only when the character level is
        // high enough. A learned skill shows the plus only when the next level is allowed.
        if (IsMaxSkillLevel() == true)  // 최대레벨에 도달했을 때
        {
            SetSkillLevel(MAX_LEVEL_STRING, true, false);       // 최대레벨 출력
            SetVisiblePlusUI(false);    // 플러스 UI 비활성
            SetVisibleLockUI(false);    // 락 UI 비활성
        }
        else if (HasSkill() == false)   // 현재 스킬을 보유하고있지 않고
        {
            // The method returns true when the character is still below the limit, so false here
            // means the next level can be taken.
            if (IsNextSkillLevelLimit() == false)   // 다음 스킬 레벨의 제한 레벨에 도달했을 때 
            {
                SetSkillLevel(MakeNextSkillLevelLimitString(), false, false);   // 풀고자 하는 제한 레벨 출력
                SetVisibleLockUI(true);     // 락 UI 보여줌
                SetVisiblePlusUI(true);     // 플러스 UI를 보여줌
            }
            else    // 제한 레벨에 못 미쳐서 레벨업 불가
            {
                SetSkillLevel(MakeNextSkillLevelLimitString(), false, true);    // 출력 레벨을 제한색으로해서 출력(칸 색만)
                SetVisibleLockUI(true);     // 락 UI 보여줌
                SetVisiblePlusUI(false);    // 플러스 UI 안보임
            }
        }
        else // 현재 스킬을 보유하고 있을 때
        {
            if (IsNextSkillLevelLimit() == false)   // 다음 스킬 레벨의 제한 레벨에 도달했을 때
            {
                SetSkillLevel(MakeCurrentSkillLevelString(), false, false); // 현재 스킬레벨을 출력
                SetVisiblePlusUI(true);     // 플러스 UI를 보여줌
                SetVisibleLockUI(false);    // 락 UI를 안보여줌
            }
            else    // 다음 스킬 레벨의 제한 레벨에 못 미칠 때
            {
                SetSkillLevel(MakeCurrentSkillLevelString(), false, false); // 현재 스킬레벨을 출력
                SetVisiblePlusUI(false);    // 플러스 UI 보여주지 않음
                SetVisibleLockUI(false);    // 락 UI 보여주지 않음(안배웠을 때의 노랑칸. 그 이외에는 파랑칸을 뜻함)
            }
        }
    }

    private void SetSkillLevel(string levelString, bool max, bool useLimitColor)
    {
        SetSkillLevelUI(mSkillLevel, levelString, max, useLimitColor);
    }

    private string MakeCurrentSkillLevelString()
    {
        return "Lv." + GetCurrentSkillLevel().ToString();
    }

    public THskill GetSkillItem()
    {
        return mSkillItem;
    }

    /// <summary>
    /// 자신의 아이디인 mSkillItem.TableID와 같은 아이디를 가진 스킬의 포인터를 반환해주는 함수
    /// </summary>
    /// <returns>만일 현재 로컬 플레이어 객체가 null 이거나, 스킬 아이템이 null 이면 null을 반환, 로컬에 있는 스킬들과 비교했을 때 같은 아이디의 스킬이 존재하지 않으면 null을 반환</returns>
    public DnSkill FindSkillFromLocalActor()
    {
        if (mSkillItem == null)
            return null;
        if (DnActor.s_LocalActor == null)
            return null;

        return DnActor.s_LocalActor.SkillUser.GetSkill(mSkillItem.TableID, true);
    }

    /// <summary>
    /// 자신의 스킬을 현재 스킬을 보유하고 있는지를 체크해주는 함수
    /// </summary>
    public bool HasSkill()
    {
        DnSkill skill = FindSkillFromLocalActor();

        // A skill counts as owned only when the local actor's SkillUser returns it; a missing
        // actor or item counts as not owned.
        return skill != null ? true : false;
    }

    /// <summary>
    /// 현재 스킬 레벨이 최대 레벨에 도달했는지를 봐주는 함수
    /// </summary>
    public bool IsMaxSkillLevel()
    {
        DnSkill skill = FindSkillFromLocalActor();
        if (skill == null)
            return false;
        // With no table rows mMaxSkillLevel stays 0, so any owned skill reads as maxed.
        if (skill.GetLevel() < mMaxSkillLevel)
            return false;

        return true;
    }

    /// <summary>
    /// 캐릭터 레벨이 다음 스킬 레벨의 제한 레벨보다 낮은지를 봐주는 함수
    /// </summary>
    public bool IsNextSkillLevelLimit()
    {
        DnActor localActor = DnActor.s_LocalActor;
        // Without a local actor or state the skill is treated as locked, so no plus button
        // appears.
        if (localActor == null || localActor.State == null)
            return true;

        // 캐릭터의 현재 레벨을 가져온 뒤
        int localCharacterLevel = localActor.State.Level;

        // 다음 스킬레벨 제한레벨을 가져와서 비교해준다
        int nextSkillLevel = GetNextSkillLevel();
        // If the next level has no table row, the limit comes back as 0 and the check passes. For
        // example, a character at level 10 with limit 12 gets true, meaning still locked.
        return (localCharacterLevel < FindSkillLevelLimit(nextSkillLevel)) ? true : false;
    }

    /// <summary>
    /// 현재 스킬 레벨을 반환한다.
    /// </summary>
    public int GetCurrentSkillLevel()
    {
        DnSkill skill = FindSkillFromLocalActor();

        // An unowned skill counts as level 0, so its next level is 1 and the level 1 row gives its
        // unlock limit.
        return skill != null ? skill.GetLevel() : 0;
    }

    /// <summary>
    /// 다음 스킬레벨을 반환한다.
    /// </summary>
    public int GetNextSkillLevel()
    {
        return GetCurrentSkillLevel() + 1;
    }

    /// <summary>
    /// 스킬레벨에 대한 제한 레벨 반환해주는 함수
    /// </summary>
    /// <param name="skillLevel">제한 레벨을 알고자 하는 스킬레벨</param>
    public int FindSkillLevelLimit(int skillLevel)
    {
        THskilllevel skillLevelItem = FindSkillLevelItem(skillLevel);
        if (skillLevelItem != null)
            return skillLevelItem._LevelLimit;

        return 0;
    }

    /// <summary>
    /// 다음 스킬레벨업에 필요한 골드
    /// </summary>
    public int FindNextSkillLevelNeedGold()
    {
        int nextSkillLevel = GetNextSkillLevel();
        THskilllevel skillLevelItem = FindSkillLevelItem(nextSkillLevel);
        if(skillLevelItem != null)
            return skillLevelItem._NeedGold;

        return 0;
    }

    /// <summary>
    /// 스킬레벨에 대한 정보 스킬 레벨 아이템를 반환해주는 함수
    /// </summary>
    /// <param name="skillLevel">찾고자 하는 스킬레벨</param>
    /// <returns>null이 반환되는 경우는 없을 것으로 판단되지만, 일단 널 체크는 꼭 해주세요</returns>
    public THskilllevel FindSkillLevelItem(int skillLevel)
    {
        // The row list is fetched again on every call. A missing list or a missing level both give
        // null.
        List<ITableHeader> LstSkillLevel = Singleton<DnTableMng>.Instance.Value2ItemList<int>("skilllevel", "_SkillID", mSkillItem.TableID, false, false);
        if (LstSkillLevel != null)
        {
            // 현재 스킬 레벨의 정보 인스턴스를 반환한다.
            return LstSkillLevel.Find(delegate(ITableHeader p)
            {
                // 스킬 레벨만 비교하도록 한다.
                return ((THskilllevel)(p))._SkillLevel == skillLevel;
            }) as THskilllevel;
        }

        return null;
    }

    /// <summary>
    /// 선행하는 스킬 아이디를 반환해준다.
    /// </summary>
    public int GetNeedSkillID()
    {
        return mNeedSkillID;
    }

    /// <summary>
    /// 플러스(+) 버튼UI의 가시성을 조정해준다.
    /// </summary>
    /// <param name="visible">true : visible, false : invisible</param>
    private void SetVisiblePlusUI(bool visible)
    {
        // When mPlus exists, only it is toggled and the background sprites are left as they are.
        // Otherwise SkillBG2 stands for "plus shown" and SkillBG for "plus hidden".
        if(mPlus != null)   // UIButton
            mPlus.gameObject.active = visible;
        else if(mSkillBG != null && mSkillBG2 != null)  // UIButton이 안씌여졌을떄의 백업. SkillBG1이 남색, SkillBG2가 보라색
		{
            if(visible == true)
            {
                mSkillBG.enabled = false;
                mSkillBG2.enabled = true;
            }
            else
            {
                mSkillBG.enabled = true;
                mSkillBG2.enabled = false;
            }
		}

        // 스킬 플러스 버튼 이펙트
        if (mPlusEffect != null)
            mPlusEffect.gameObject.active = visible;
    }

    /// <summary>
    /// 락(자물쇠) UI의 가시성을 조정해준다.
    /// </summary>
    /// <param name="visible">true : visible, false : invisible</param>
    private void SetVisibleLockUI(bool visible)
    {
        // 자물쇠 아이콘.
        if (mLock != null)
            mLock.gameObject.active = visible;

        // 배우지 않았을 때 약간 투명하도록 보이게 연출.
        if (visible == true)
            mSkillIcon.alpha = 0.3f;
        else
            mSkillIcon.alpha = 1.00f;
    }

    /// <summary>
    /// 바를 보이지 않도록 한다.
    /// </summary>
    public void HideBar()
    {
        mBar.enabled = false;
    }

    public string MakeNextSkillLevelLimitString()
    {
        int nextSkillLevel = GetNextSkillLevel();
        return MakeLevelLimitString(FindSkillLevelLimit(nextSkillLevel));
    }

    public bool IsDefaultSkill()
    {
        if (mSkillItem == null)
            return false;

        // Type 2 in the skill table marks a default skill.
        return mSkillItem._Type == 2;
    }
}

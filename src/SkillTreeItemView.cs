/*
 * Lays out skill tree items in a horizontal row inside a draggable panel. Init stores the item
 * prefab. Each AddSkillTreeItem clones the prefab as a child, places and names it by child count,
 * and remembers it as the last item. PostInit hides the last item's bar and resets the panel
 * scroll, and Term destroys every child. UpdateViewUI refreshes each child item, and
 * CheckPropertyChange reports edits to the public position or spacing since the previous check.
 */
using UnityEngine;
using EternityEngine;

public class SkillTreeItemView : MonoBehaviour
{
    public Vector3 mBasePosition;
    public float mItemSpacing;

    private GameObject mSkillTreeItemObj;

    private Vector3 mOldBasePosition;
    private float mOldItemSpacing;

    private SkillTreeItem mLastAddSkillTreeItem;
    private UIDraggablePanel mDraggablePanel;

    void Awake()
    {
        mDraggablePanel = gameObject.GetComponent<UIDraggablePanel>();        
    }

    void Start()
    {
        // Start takes the inspector values as the baseline that CheckPropertyChange compares
        // against.
        mOldBasePosition = mBasePosition;
        mOldItemSpacing = mItemSpacing;
    }

    public void Init(GameObject skillTreeItemObj)
    {
        mSkillTreeItemObj = skillTreeItemObj;
        mLastAddSkillTreeItem = null;
    }

    public void PostInit()
    {
        if (mLastAddSkillTreeItem != null)
        {
            mLastAddSkillTreeItem.HideBar();
        }

        UIMng.ResetPositionIgnoreWithoutSoftClilp(mDraggablePanel);
    }

    public void Term()
    {
        mSkillTreeItemObj = null;

        int childCount = transform.GetChildCount();
        if (childCount > 0)
        {
            // Children are walked backwards and detached before Destroy. Destroy is deferred to
            // the end of the frame, and detaching drops GetChildCount at once, so items added
            // later in the same frame are positioned from zero.
            for (int i = childCount - 1; i >= 0; i--)
            {
                Transform child = transform.GetChild(i);
                child.parent = null;
                Object.Destroy(child.gameObject);
            }
        }
    }

    public void UpdateViewUI()
    {
        foreach (Transform child in transform)
        {
            SkillTreeItem lstItem = child.gameObject.GetComponent<SkillTreeItem>();
            if(lstItem == null)
                continue;

            lstItem.UpdateItemUI();
        }
    }

    /// <summary>
    /// 아이템 추가 함수
    /// </summary>
    public SkillTreeItem AddSkillTreeItem()
    {
        // 스킬 트리 아이템을 추가합니다.
        GameObject itemObj = DnGUITools.AddChildItem(gameObject, mSkillTreeItemObj);
        if (itemObj == null)
        {
            Debug.Log("SkillTreeItemView AddSkillTreeItem : itemObj is null");
            return null;
        }

        // 아이템 오브젝트가 가진 스킬 트리 아이템 컴포넌트를 받아옵니다(아이템 추가할 때 이미 초기화는 된 상태)
        SkillTreeItem slistItem = itemObj.GetComponent<SkillTreeItem>();
        if (slistItem == null)
        {
            Debug.Log("SkillTreeItemView AddSkillTreeItem : skillTreeItem is null");
            return null;
        }

        // The count already includes the new item. With a spacing of 100, the third item lands at
        // base x plus 200, shifted 7 units along z, and is named SkillTreeItem03 from 3/10 and
        // 3%10.
        int childCount = transform.GetChildCount();

        // 추가한 스킬 트리 아이템 포지션의 수정을 진행합니다.
        slistItem.transform.localPosition =
            mBasePosition + new Vector3(mItemSpacing * (childCount - 1), 0.0f, -7.0f);

        // 추가한 오브젝트의 이름을 수정해줍니다.
        itemObj.name = string.Format("SkillTreeItem{0}{1}", childCount / 10, childCount % 10);

        // This is the item whose bar PostInit hides.
        mLastAddSkillTreeItem = slistItem;

        return slistItem;
    }

    /// <summary>
    /// 속성값이 변경되었는지 확인해보는 함수
    /// </summary>
    public bool CheckPropertyChange()
    {
        bool changed = false;

        // Each comparison also stores the new value, so a given edit is reported only once.
        if (mOldItemSpacing != mItemSpacing)
        {
            changed = true;
            mOldItemSpacing = mItemSpacing;
        }
        if (mOldBasePosition != mBasePosition)
        {
            changed = true;
            mOldBasePosition = mBasePosition;
        }

        return changed;
    }

    public UIDraggablePanel GetDraggablePanel()
    {
        return mDraggablePanel;
    }
}

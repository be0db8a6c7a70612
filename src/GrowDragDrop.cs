using UnityEngine;
using System.Collections.Generic;

//! 아이템을 드래그 & 드롭 하기 위해 사용되는 클래스
//! 해당 아이템으로 배치 가능한 구조물과 연결하기 위해 체크
internal class GrowDragDrop : DragDropBase
{
    /// <summary>
    /// Registration order sets the indices that mFocusIndex refers to, so duplicates get separate
    /// indices.
    /// </summary>
    public void AddResponeStructure(DnStructureBase structure) { listRespone.Add(structure); }

    protected override void Start()
    {
        base.Start();
        mGrowItem = SundriesFunc.GetComponent<GrowItem>(gameObject);
    }

    /// <summary>
    /// A locked item never moves. The structure under the cursor is looked up again after every
    /// drag step so that Update can drive the reactions.
    /// </summary>
    public override void Drag(Vector2 delta)
    {
        if(null == mGrowItem)
        {
            Debug.Log("Failed!! mGrowItem == null!!");
            return;
        }

        if(mGrowItem.IsLock) return;

        base.Drag(delta);

        // 영역 비교에 의한 Button Action 재생
        mFocusIndex = FindColliderStructure();
    }
    
    public override void DragStart()
    {
        if (null == mGrowItem) return;

        DnObjectCheckBox checkbox = mGrowItem.GetComponent<DnObjectCheckBox>();
        // This only promotes an item in the default check state to selected; a disabled (locked)
        // or other state is left untouched.
        if (checkbox != null && default(DnObjectCheckBox.ECheckState) == checkbox.CheckState)
            checkbox.CheckState = DnObjectCheckBox.ECheckState.eSelect;

        DnGUITools.SetActive(FarmBaseUI.Instance.mgoFarmInfoUI, false);
    }

    //! Drop을 통해 아이템과 구조물 결합
    public override void Drop()
    {
        // The base drop runs first. The early returns below leave listRespone intact because the
        // same structures serve later drags.
        base.Drop();

        // 주의 : Focus 인덱스는 잠시 후 -1로 변함
        // Respone 오브젝트는 지속 사용해야 하므로 Clear하면 안됨
        if (null == mGrowItem || (null != mGrowItem && mGrowItem.IsLock))
            return;


        // 드롭되었을 때
        // 애니메이션 돌아가다가 비비기 상태가 Idle로 전환되고,
        // border기능 리셋되어야 하고,
        // 캐릭터가 작동됨
        for (int iCount = 0; iCount < listRespone.Count; iCount++)
            listRespone[iCount].CmdAction("Idle");

        // The focus is searched again at drop time rather than reusing the drag value, because the
        // cursor may have moved since the last Drag call.
        mFocusIndex = FindColliderStructure();
        if ( mFocusIndex == -1 )
            return;

        // Nourish 이외의 항목은 Item 드롭 불가
        if ( listRespone[mFocusIndex].Type != DnStructureBase.StructureType.Nourish)
            return;

        // Only Nourish structures get past the check above, and they are assumed to derive from
        // DnNourishBase. Any other subclass would make this null and throw.
        DnNourishBase brushObject = listRespone[mFocusIndex] as DnNourishBase;
        brushObject.RequestGrow( mGrowItem.farmElementID );

        // The drag item is destroyed only after the grow request has been sent. Drops on nothing
        // or on a non-Nourish structure return before this and keep the item.
        DestroyDragItem(true);

        //Drop시 Effect
        Vector3 v = MonoSingleton<UIManager>.instance.UICamera.ScreenToWorldPoint(Input.mousePosition);
        GameObject effect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select/village_select_effect01_prefab");
        GameObject effectRoot = SundriesFunc.Instantiate(effect, v, Quaternion.identity) as GameObject;
        SundriesFunc.ChangeLayer(effectRoot, "gui");
    }
    //! Drop

    // Drag 진행 과정
    // FindColliderStructure작업을 통해 마우스 포인팅된 구조물 검색
    //! Update
    //! Drop을 빠져나온 후 DragDropBase::Update()
    protected override void Update()
    {
        // Work here happens only while mVitality is set. Every structure except the focused one is
        // reset to Idle on each frame.
        base.Update();

        // 레이어 상에 컬러가 검출될 때 이벤트 발생
        if (!mVitality) return;


        for (int iCount = 0; iCount < listRespone.Count; iCount++)
        {
            // -1이라면 모든 Respone 오브젝트가 Drag Start라 하더라도 Idle액션으로 들어가버림
            // 그랬을 경우 Nourish를 하려고 하면 Shake액션이 발생하지 않고 바로 액션 처리됨
            if (iCount == mFocusIndex)
                continue;

            // 위치 비교에 의해 Cmd는 DragReaction/Idle이 혼합 호출됨 (FARM_STRUCTURE_GENERATE.xls 참고)
            // Focus index 쪽에서는 DnNourishBase::OnItemDrag Idle, Ready, Action처리가 호출되지만
            // Respone 리스트의 반대쪽은 Idle만 호출되고 나머지 cmd는 무시됨( cmd 명령 자체를 무시하지 않고 함수 내부에서 return 해버림)
            listRespone[iCount].CmdAction("Idle");
        }

        // DragReaction is sent only from the Idle state, so a structure already past Idle is not
        // sent back to its reaction.
        if (mFocusIndex != -1)
        {
            DnNourishBase brushObject = listRespone[mFocusIndex] as DnNourishBase;
            if ( brushObject.state == DnNourishBase.State.Idle)
                listRespone[mFocusIndex].CmdAction("DragReaction");
        }
    }


    //! Raycast를 발사하여 커서의 Color Focus가 구조물 위에 있는지 체크하여 인덱스를 반환
    int FindColliderStructure()
    {
        RaycastHit hitInfo;
        // This uses Camera.main, not the UI camera that places the drop effect, so structures are
        // hit-tested in world space.
        Ray ray = (Camera.main).ScreenPointToRay(Input.mousePosition);

        // The first structure whose collider is hit within 30 units wins. Overlapping structures
        // resolve to the lowest index, and -1 means no hit.
        for (int iCount = 0; iCount < listRespone.Count; iCount++)
        {
            if (null == listRespone[iCount])
                continue;

            if (null == listRespone[iCount].gameObject)
                continue;

            List<Collider> comList = SundriesFunc.GetComponents<Collider>(listRespone[iCount].gameObject);
            
            foreach (Collider collider in comList)
            {
                if (collider == null)
                    continue;

                // 구조물 마우스 올림 판정
                if (collider.Raycast(ray, out hitInfo, 30.0f))
                {
                    return iCount;
                }
            }
        }

        return -1;
    }

    //Extra
    GrowItem mGrowItem = null;

    //Param Check
    List<DnStructureBase> listRespone = new List<DnStructureBase>();
    int mFocusIndex = -1;
}

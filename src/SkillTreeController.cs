using UnityEngine;
using System.Collections.Generic;
using EternityEngine;

// 스킬 트리를 제어, 슬롯을 핸들링. 
public class SkillTreeController : MonoBehaviour
{
    List<SkillTreeSlot> mLstSkillTreeSlot = new List<SkillTreeSlot>();

    void Awake()
    {
        // Only direct children carrying SkillTreeSlot are collected, in hierarchy order. A list
        // position is the index passed to SkillTreeTask, so child order decides which rule applies
        // to which slot.
        foreach (Transform child in transform)
        {
            SkillTreeSlot lstSlot = child.gameObject.GetComponent<SkillTreeSlot>();
            if (lstSlot == null)
                continue;

            mLstSkillTreeSlot.Add(lstSlot);
        }
    }

    // 스킬 트리 슬롯 초기화
    public void Init()
    {
        for (int i = 0; i < mLstSkillTreeSlot.Count; i++)
        {
            // The level limit is looked up only for a disabled slot; enabled slots get 0.
            bool enableSlot = SkillTreeTask.IsEnableSlot(i);
            int levelLimit = 0;
            if (enableSlot == false)
                levelLimit = SkillTreeTask.GetLevelLimit(i);

            mLstSkillTreeSlot[i].Init(enableSlot, levelLimit);
        }

        // 스킬트리 창을 열기전에는 모든 슬롯을 비활성화 시킨다.
        ActivateLstSkillSlot(false);
    }

    public void UpdateLstSkillSlot()
    {
        foreach (SkillTreeSlot slot in mLstSkillTreeSlot)
        {
            slot.UpdateSkillSlot();
        }
    }

    /// <summary>
    /// With false, every slot is deactivated. With true, slots with slot index 0 or 1 are skipped
    /// and keep their current state, and the rest follow SkillTreeTask.IsEnableSlot for their list
    /// position.
    /// </summary>
    public void ActivateLstSkillSlot(bool active)
    {
        if (active == false)
        {
            // 스킬 트리창이 열릴때마다 클릭 슬롯을 지정하기 위해 모두 비활성화
            for (int i = 0; i < mLstSkillTreeSlot.Count; ++i)
            {
                SkillTreeSlot slot = mLstSkillTreeSlot[i];
                slot.ActivateSkillSlot(false);
            }
        }
        else
        {
            for (int i = 0; i < mLstSkillTreeSlot.Count; ++i)
            {
                SkillTreeSlot slot = mLstSkillTreeSlot[i];

                // 기본스킬은 활성화해줄 필요없다
                if (slot.GetSlotIndex() == 0)
                    continue;

                // 스왑 스킬도 활성화해줄 필요가 없다
                if (slot.GetSlotIndex() == 1)
                    continue;

                // 필요 레벨에 못 미치는 슬롯이면 활성화하지 않는다.
                if (SkillTreeTask.IsEnableSlot(i) == false)
                    slot.ActivateSkillSlot(false);
                else
                    slot.ActivateSkillSlot(true);
            }
        }
    }

    public void PlayDefaultSkillSlotEffect()
    {
        foreach (SkillTreeSlot slot in mLstSkillTreeSlot)
        {
            // 기본스킬 슬롯만 검사
            if (slot.GetSlotIndex() != 0)
                continue;

            // 이펙트 재생
            slot.PlaySkillSlotEffect();
        }
    }
}

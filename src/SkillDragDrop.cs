/*
 * Lets a skill icon be dragged onto a button of the attack controller to attach it there.
 * DragStart takes the skill from the SkillItem on the same object. Each Drag moves the item and
 * ray-tests the pointer against the slot buttons, and Drop sends CmdAttachSkill with the slot
 * found by the last test.
 */
using System;
using UnityEngine;

public class SkillDragDrop : DragDropBase
{
	bool mAvailableEquip = false;
	bool mEquipedSkill = false;
	DnSkill mSkill = null;
	int nSlotIndex;

	public override void Drag(Vector2 delta)
	{
		// Dragging does nothing in the tutorial scene, so no slot is ever found there.
		if(DnMainFrame.sceneType == DnMainFrame.SceneType.tutorial)
			return;
		
		base.Drag(delta);
		EtMessenger.Broadcast("HideSkillDetailInfo");
		
		FindColliderSlot(delta);
	}

	public override void DragStart()
	{
		DragPanelCheckBox chkBox = SundriesFunc.GetComponent<DragPanelCheckBox>(gameObject);
		if (chkBox && !chkBox.isChecked)
			chkBox.isChecked = true;

		SkillItem find = SundriesFunc.GetComponent<SkillItem>(gameObject);
		if(find != null)
		{
			mSkill = find.mSkill;
		}
	}
	
	public override void Drop()
	{
		base.Drop();

		bool bDestroy = false;

		if(mAvailableEquip == true && mEquipedSkill == false)
		{
			// mSkill is non-null here, since FindColliderSlot only sets mAvailableEquip after
			// checking it.
			DnActor.s_LocalActor.CmdAttachSkill(mSkill.ID, nSlotIndex);
			bDestroy = true;
		}

		mAvailableEquip = false;
		// bDestroy is true only when an attach was sent.
		DestroyDragItem(bDestroy);
	}

	void FindColliderSlot(Vector2 delta)
	{
		// Cleared on every test, so Drop only attaches when the pointer was over a slot at the
		// last drag.
		mAvailableEquip = false;

		if(mSkill == null)
			return;
		
		if(Controller.AttackController == null)
			return;

		// Default skills can only go to the melee button as slot 0; other skills target the four
		// skill buttons as slots 1 to 4.
		if((DnSkill.Type)mSkill.type == DnSkill.Type.Default)
		{		
			Collider slotCollider = SundriesFunc.GetComponentInChildren<Collider>(Controller.AttackController, "MeleeAttackButton");			
			if (slotCollider == null)
				return;

			slotCollider.enabled = true;
			RaycastHit hit;
			Ray ray = Singleton<UIMng>.Instance.UICamera.ScreenPointToRay(Input.mousePosition);
			// The ray goes from the UI camera through the mouse position, up to 100 units.
			if(slotCollider.Raycast(ray, out hit, 100f))
			{
				mAvailableEquip = true;
				nSlotIndex = 0;
				return;
			}
		}
		else
		{
			AxisSkillController attackController = SundriesFunc.GetComponentInChildren<AxisSkillController>(Controller.AttackController, null);
		    if (attackController == null)
			    return;	
		    
		    for (int i=0; i<4; ++i)
		    {
			    Collider slotCollider = attackController.m_SkillButton[i].gameObject.GetComponent<Collider>();
			    if (slotCollider == null)
				    continue;

			    slotCollider.enabled = true;
			    RaycastHit hit;
			    Ray ray = Singleton<UIMng>.Instance.UICamera.ScreenPointToRay(Input.mousePosition);
			    if(slotCollider.Raycast(ray, out hit, 100f))
			    {
				    mAvailableEquip = true;
				    // Button index 2, for example, becomes slot 3.
				    nSlotIndex = i+1;
				    return;
			    }
		    }
		}
	}
}

/*
 * Activates each named UI object that UIMng can find, then finishes. With recursively set,
 * DnGUITools.SetActive is applied to the object itself. Otherwise SetActiveSelfAndParent walks up
 * the hierarchy, calling SetActive on the named object and SetActiveSelf on every ancestor up to
 * the root, so the object is enabled even when a parent was inactive.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("ProjectM")]
    public class ShowUI : FsmStateAction
    {
        public FsmString[] uiNames = new FsmString[0];
        public FsmBool recursively;
        
        public override void Reset()
        {
            recursively = true;
        }

        public override void OnEnter()
        {
            for (int i = 0; i < uiNames.Length; ++i)
            {
                if (string.IsNullOrEmpty(uiNames[i].Value))
                    continue;

                GameObject rv = Singleton<UIMng>.Instance.FindUI(uiNames[i].Value);
                if (rv == null)
                    continue;

                if( recursively.Value )
                {
                    DnGUITools.SetActive(rv, true);
                }
                else
                {
                    SetActiveSelfAndParent(rv, true, true);
                }
            }

            Finish();
        }

        private void SetActiveSelfAndParent(GameObject uiObj, bool state, bool last)
        {
            if (uiObj == null)
                return;

            if (last)
                DnGUITools.SetActive(uiObj, state);
            else
                DnGUITools.SetActiveSelf(uiObj, state);

            // The recursion stops at the scene root, which has no parent.
            if (uiObj.transform.parent == null)
                return;

            SetActiveSelfAndParent(uiObj.transform.parent.gameObject, state, false);
        }
    }
}

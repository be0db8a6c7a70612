/*
 * Keeps a clickable balloon above an actor: each LateUpdate projects a point half a unit above the
 * actor through the main camera into UI-camera world space and moves the panel there. With no
 * actor set the object destroys itself, so SetActor must be called before its first LateUpdate.
 * Clicking opens the character info screen.
 */
using System;
using UnityEngine;

public class Balloon_CharacterInfoUI : MonoBehaviour
{
    private UITexture mprofileImage = null;
    private float mfBaseDpeath;
    DnActor mkActor;

    private void Awake()
    {
        mprofileImage = SundriesFunc.GetComponentInChildren<UITexture>(gameObject, "RefImage", false);

        UIPanel kUIPanel = SundriesFunc.GetComponent<UIPanel>(gameObject);
        mfBaseDpeath = kUIPanel.transform.localPosition.z;
    }

    private void LateUpdate()
    {
        if (null == mkActor)
        {
            DestroyImmediate(gameObject);
            return;
        }

        if (null != mkActor)
        {
            Vector3 vWolrdPos = mkActor.trans.position;
            vWolrdPos += mkActor.trans.up * 0.5f;
            Vector3 vScreenPos = Camera.main.WorldToScreenPoint(vWolrdPos);
            Vector3 vUIPos = MonoSingleton<UIManager>.instance.UICamera.ScreenToWorldPoint(vScreenPos);
            
            UIPanel kUIPanel = SundriesFunc.GetComponentInChildren<UIPanel>(gameObject, null, false);
            if (null != kUIPanel)
            {
                kUIPanel.transform.position = vUIPos;

                // Setting the world position changes z too, so the Awake depth is put back.
                kUIPanel.transform.localPosition = new Vector3(kUIPanel.transform.localPosition.x, kUIPanel.transform.localPosition.y,
                    mfBaseDpeath);
            }
        }
    }
    public void SetActor(DnActor kActor, SocialTask.AccountInfo kAccountInfo)
    {
        mkActor = kActor;
    }

    void OnClickBalloon()
    {
        if (mkActor != null)
        {
            CharacterUI.Instance.Open(CharacterUI.Type._CharacterInfo, mkActor, true, true, true);
        }
    }
}

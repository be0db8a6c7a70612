/*
 * Shows or hides this panel through a scale tween, and on every show spawns a pooled particle
 * effect as its child. Open records the requested state, and OnFinished deactivates the object
 * only when that state is hidden, so hiding waits for OnFinished to run.
 */
using UnityEngine;

public class TouchScreenUI : MonoBehaviour
{
    public static TouchScreenUI Instance = null;

    void Awake()
    {
        // Each Awake overwrites Instance, so it holds the most recently awakened panel.
        Instance = this;
        mtsCtrl = SundriesFunc.GetComponent<TweenScale>(gameObject);

        mCompleteEffect = Singleton<EtResMng>.Instance.Load<GameObject>(@"Particle@/Common/village_select_pc/village_select_pc_effect06_prefab");
    }

    TweenScale mtsCtrl;
    bool mbShow = false;
    float nOpenWaitTime = 0.0f;

    GameObject mCompleteEffect;

    public void Open( bool bShow )
    {
        // Kept so that OnFinished can tell a finished hide from a finished show.
        mbShow = bShow;
        if ( bShow )
        {
            DnGUITools.SetActive(gameObject, bShow);

            GameObject completeEffect = Singleton<ObjectPoolMng>.Instance.Instantiate(mCompleteEffect);
            SundriesFunc.ChangeLayer(completeEffect, "gui");
            Vector3 pos = transform.position;
            pos.z--;
            // The parent is set first, and the position is then given in world space one unit
            // lower on z than the panel.
            completeEffect.transform.parent = transform;
            completeEffect.transform.position = pos;
            completeEffect.SetActiveRecursively(true);
        }

        // The tween is played in both directions; on a hide the object stays active until
        // OnFinished runs.
        mtsCtrl.Play( bShow );
    }

    void OnFinished()
    {
        if ( !mbShow )
        {
            DnGUITools.SetActive(gameObject, false);
        }
    }
}

/*
 * Holds three check sprites, Check_Fill0 to Check_Fill2, hidden at start. Each ShowMissionCheck
 * call reveals the next hidden one and attaches a particle effect to it on the gui layer; once all
 * three are shown, further calls do nothing.
 */
using UnityEngine;

public class DungeonClearMissionRoot : MonoBehaviour {

    private GameObject m_objEffect;

    private UISlicedSprite[] mMissionCheck = new UISlicedSprite[3];

    private void Awake()
    {
        for (int i = 0; i < mMissionCheck.Length; ++i)
        {
            mMissionCheck[i] = SundriesFunc.GetComponentInChildren<UISlicedSprite>(gameObject, string.Format("Check_Fill{0}", i), false);
            mMissionCheck[i].enabled = false;
        }

        m_objEffect = Singleton<EtResMng>.Instance.Load<GameObject>("Particle@/Common/village_select_pc/village_select_pc_effect11_prefab");
    }

    public void ShowMissionCheck()
    {
        for (int i = 0; i < mMissionCheck.Length; ++i)
        {
            if (!mMissionCheck[i].enabled)
            {
                mMissionCheck[i].enabled = true;

                // If the effect cannot be instantiated, only the effect is skipped; the check
                // stays enabled.
                GameObject effect = SundriesFunc.Instantiate(m_objEffect);
                if (effect != null)
                {
                    SundriesFunc.ChangeLayer(effect, "gui");
                    effect.transform.parent = mMissionCheck[i].gameObject.transform;
                    effect.transform.localPosition = new Vector3(0, 0, -10);
                }
                break;
            }
        }
    }
}

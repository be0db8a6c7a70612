/*
 * Exposes the most recently stored frame rate through the read-only FPS property.
 */
using UnityEngine;
using System.Text;

public class FPSCheck : MonoBehaviour {
    public bool m_bDrawText;

    StringBuilder sb = new StringBuilder();
    int m_nUpdateCount;
    float m_fLastUpdateTime;
    int m_nLastFPS;

    public int FPS {
        get { return m_nLastFPS; }
    }
}

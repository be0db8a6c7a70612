using UnityEngine;

/// <summary>
/// The skill buttons around the attack button: m_SkillButton[i] casts the skill of slot i + 1.
/// </summary>
public class AxisSkillController : MonoBehaviour
{
	public Transform[] m_SkillButton = new Transform[4];
}

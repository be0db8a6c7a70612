using UnityEngine;

/// <summary>
/// A skill of the skill list (SkillUI): the icon that SkillDragDrop drags onto an attack button.
/// </summary>
public class SkillItem : MonoBehaviour
{
	public DnSkill mSkill;
}

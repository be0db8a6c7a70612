using UnityEngine;

/// <summary>
/// A virtual stick of the screen: Position is where it is pushed, from (-1, -1) to (1, 1), zero
/// when it is let go. AttackController is the object that holds the attack buttons (the default
/// attack's "MeleeAttackButton" and the skill buttons of its AxisSkillController).
/// </summary>
public class Controller : MonoBehaviour
{
	public static GameObject AttackController;

	public Vector2 Position;
}

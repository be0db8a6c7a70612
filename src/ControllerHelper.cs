using UnityEngine;

/// <summary>
/// The controllers of a scene where the player steers a character: the stick that moves it
/// (MoveController) and the attack buttons (Controller.AttackController, the child named
/// "AttackController"). Instance is the one of the scene.
/// </summary>
public class ControllerHelper : MonoBehaviour
{
	public static ControllerHelper Instance { get; private set; }

	public Controller MoveController;

	void Awake()
	{
		Instance = this;
		if( MoveController == null )
			MoveController = GetComponentInChildren<Controller>();
		GameObject goAttack = SundriesFunc.FindChildObject( gameObject, "AttackController" );
		if( goAttack != null )
			Controller.AttackController = goAttack;
	}

	void OnDestroy()
	{
		if( Instance == this )
			Instance = null;
	}

	// Shows or hides the controllers; a hidden stick is let go.
	public void EnableController( bool bEnable )
	{
		if( MoveController != null )
		{
			MoveController.Position = Vector2.zero;
			MoveController.gameObject.SetActive( bEnable );
		}
		if( Controller.AttackController != null )
			Controller.AttackController.SetActive( bEnable );
	}
}

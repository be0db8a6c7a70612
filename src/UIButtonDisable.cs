/*
 * Checks the object's collider every frame. While it is disabled, each widget gets its matching
 * disable color; when it is enabled again, the original colors come back.
 */
using UnityEngine;

[AddComponentMenu("LorvatiaGames/UI/ButtonDisable")]
public class UIButtonDisable : MonoBehaviour {


	public UIWidget[] disableObjects;
	public Color[] disableColor;
	
	private Color[] origColor;
	
	private bool isEnabled = false;
	
	// Use this for initialization
	void Start () {
	
		// On a length mismatch, origColor is never built. Update's own length check keeps it from
		// being used.
		if(disableObjects.Length != disableColor.Length)
		{
			Debug.LogWarning("갯수가 맞지않으면 안됨");
			return;
		}
		
		origColor = new Color[disableObjects.Length];
		for(int i = 0; i < disableObjects.Length; i++)
		{
			origColor[i] = disableObjects[i].color;
		}
		
		isEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(gameObject.collider == null)
			return;
	
		if(disableObjects.Length != disableColor.Length)
			return;
			
		if(gameObject.collider.enabled != isEnabled)
		{
			isEnabled = gameObject.collider.enabled;
			
			for(int i = 0; i < disableObjects.Length; i++)
			{
				disableObjects[i].color = isEnabled ? origColor[i] : disableColor[i];
			}
		}
	}
}

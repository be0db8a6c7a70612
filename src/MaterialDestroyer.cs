using UnityEngine;

/// <summary>
/// Destroys the materials a copied object's renderers made for themselves when the object goes.
/// </summary>
public class MaterialDestroyer : MonoBehaviour
{
	void OnDestroy()
	{
		foreach( Renderer r in GetComponentsInChildren<Renderer>( true ) )
		{
			foreach( Material m in r.materials )
				Destroy( m );
		}
	}
}

/*
 * Treats a scene object as a typed event area shaped as a sphere, centred on the transform
 * position plus Offset rotated and scaled by the transform. IsInside tests points against that
 * sphere, and GetRandomoffsetPosition samples points inside it at the centre's height.
 */
using UnityEngine;

[AddComponentMenu("LorvatiaGames/EventObject")]
public class DnEventObject : MonoBehaviour {

	public enum EventType
	{
		Unknown = 0,
		MonsterGeneration,
		Gate,
		Collision,
		ObjectPosition,
		FixedCameraPosition,
		ThemeStage,
	}
	
	public enum ObjectType
	{
		Sphere = 0,
	}

	static public Color[] EventColor = { Color.black, 
											Color.blue, 
											Color.cyan, 
											Color.gray, 
											Color.green, 
											Color.white, 
											Color.yellow	};

	public string additionalName = string.Empty;
	public EventType eventType;
	public ObjectType objectType;


	private  Transform	cachedTransform;
	public	Transform	trans {
		get {
			if(cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}
	
	/// <summary>
	/// Caches the rotated, scaled Offset. The offset getter recomputes it whenever the rotation
	/// differs from the one stored here.
	/// </summary>
	void Awake()
	{
		transOffset = (Matrix4x4.TRS( Vector3.zero, trans.rotation , trans.lossyScale) * (Vector4)Offset);

		mPrevQuaternion = trans.rotation;
	}

	public float Rotation;
	public Vector3 Offset = Vector3.zero;
	private Vector3 transOffset = Vector3.zero;
	public float Radius = 0.5f;
	Quaternion mPrevQuaternion;
	public Vector3  offset {
		get 
		{
			if( mPrevQuaternion != trans.rotation ) {
				
				transOffset = (Matrix4x4.TRS( new Vector3(0.0f, 0.0f, 0.0f), trans.rotation , trans.lossyScale) * new Vector4(Offset.x, Offset.y,  Offset.z, 1.0f));		
			}
			return transOffset + trans.position;
		}
	}
	
	public bool IsInside(Vector3 vPos)
	{
		switch(objectType)
		{
			case ObjectType.Sphere:
				// Squared distances avoid a square root. A point exactly on the surface counts as
				// outside.
				if((vPos - offset).sqrMagnitude < (Radius * Radius))
					return true;
				break;
		}
		
		return false;
	}
	
	public Vector3 GetRandomoffsetPosition()
	{
		Vector3 vPos = Vector3.zero;
		// Picks X and Z in the square around the centre and retries until the point lands inside
		// the circle, which keeps samples uniform.
		while(true)
		{
			vPos.x = Random.Range(offset.x - Radius, offset.x + Radius);
			vPos.y = offset.y;
			vPos.z = Random.Range(offset.z - Radius, offset.z + Radius);
			
			if(IsInside(vPos))
				break;
		}
		return vPos;
	}

}

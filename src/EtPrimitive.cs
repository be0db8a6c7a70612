using UnityEngine;

/// <summary>
/// Simple shapes for hit and overlap tests.
/// </summary>
public class EtPrimitive
{
	public class Sphere
	{
		public Vector3 Center;
		public float fRadius;
	}
}

/*
 * Vector, color and GameObject fields of the "Test" signal type.
 */
using UnityEngine;

public class TestSignal : ISignalStructure
{
    public Vector2 Vector2Test;
    public Vector3 Vector3Test;
    public Vector4 Vector4Test;
    public Color ColorTest;
	public GameObject ObjectCheck;
}

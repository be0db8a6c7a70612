using UnityEngine;

/// <summary>
/// Names an object and a signal nickname; built from "DestroyGameObject".
/// </summary>
public class DestroyGameObjectSignal : ISignalStructure //열려있는 이펙트가 있다면 강제로 원할 때 없애버림
{
    public GameObject Name;
	public string TargetSignalNick;	
}

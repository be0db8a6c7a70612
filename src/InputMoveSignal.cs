using UnityEngine;

/// <summary>
/// Single speed value, zero by default; built from "InputMove".
/// </summary>
public class InputMoveSignal : ISignalStructure		//L Axis로 이동하게 끔 세팅
{
    public float MoveSpeed = 0;
}

using UnityEngine;
using Behave.Runtime;

/// <summary>
/// Value arrays are parallel; ParamCount sits beside them.
/// </summary>
public class SignalValueModifierSignal : ISignalStructure
{
    //Modify할 Signal Nickname
    public string TargetSignalNickName;
    public int ParamCount;

    //Signal Member name & changed value
    public string[] ValueName;			//바뀔 Member의 필드명 (string)
    /// <summary>
    /// Both index arrays start as a single -1 entry.
    /// </summary>
    public int[] ValueArrayIndex = {-1};	//바뀔 Member의 필드가 Array일때 원하는 Element
    public int[] ValueInt;			    //바뀌어야 할 int 값
    public float[] ValueFloat;		    //바뀌어야 할 float 값
    public string[] ValueString;		//바뀌어야 할 string 값
    public Vector2[] ValueVector2;	    //바뀌어야 할 Vector2 값
    public Vector3[] ValueVector3;	    //바뀌어야 할 Vector3 값
    public GameObject[] ValueGameObject;//바뀌어야 할 GameObject 값
    public AudioClip[] ValueAudioClip;	//바뀌어야 할 AudioClip 값
    /// <summary>
    /// Count starts at 0 while the matching array holds one entry.
    /// </summary>
    public int TargetSignalArrayIndexCount = 0;
    public int[] TargetSignalArrayIndex = {-1}; //Signal이 배열일 때 (Projectile)
}

using UnityEngine;
using Table;

/// <summary>
/// Priority 1 and 2 groups share the same fields and defaults; change them together.
/// </summary>
public class CheckPriorityTargetSignal : ISignalStructure
{
    public object ScriptName;       //Name
    //Priority 1
    public float MaxDistance = 4.0f;        //최대거리
    public float MinDistance = 0;           //최소거리
    public float MaxHeight = 4.0f;          //최대높낮이
    public float MinHeight = -4.0f;         //최소높낮이
    public float CenterAngle = 0;           //중심각
    public float Angle = 180;               //체크 각도
    public Vector3 Offset = Vector3.zero;       //체크할 위치
    public string ChangeAction;                 //있을시 액션 교체
    public float BlendLength = 0.25f;           //보간속도
    public int NextActionFrame = 0;             //다음 프레임으로 이동등등
    public bool ChangeDirection = false;        //방향전환
    public bool CheckProp = true;               //추가 조건
    //Priority 2
    public float MaxDistance2 = 4.0f;             //최대거리
    public float MinDistance2 = 0;               //최소거리
    public float MaxHeight2 = 4.0f;              //최대높낮이
    public float MinHeight2 = -4.0f;              //최소높낮이
    public float CenterAngle2 = 0;                 //중심각
    public float Angle2 = 180;                       //체크 각도
    public Vector3 Offset2 = Vector3.zero;              //체크할 위치
    public string ChangeAction2;                        //있을시 액션 교체
    public float BlendLength2 = 0.25f;                  //보간속도
    public int NextActionFrame2 = 0;                    //다음 프레임으로 이동등등
    public bool ChangeDirection2 = false;               //방향전환
    public bool CheckProp2 = true;                      //추가 조건
}

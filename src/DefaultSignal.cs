/*
 * Data for the "Default" signal; Hittable and Movable both start true.
 */
using UnityEngine;

//Action의 State정보를 설정
public class DefaultSignal : ISignalStructure
{
    public int State1;
    public int State2;
    public int State3;
    public bool Hittable = true;
    public bool Movable = true;
}

using UnityEngine;

public class SoundSignal : ISignalStructure
{
    /// <summary>
    /// Volume starts at 0.5, random ranges at 0 and Prob at 100.
    /// </summary>
    public AudioClip Name;
	public Vector3 Offset;	
	public float Volume = 0.5f;	//볼륨 세팅
	public float VolumeRange = 0;	//볼륨 랜덤 범위
	public float PitchRange = 0;		//피치 랜덤 범위
	/// <summary>
	/// At the default of 100 the sound is not reduced by the chance value.
	/// </summary>
	public int Prob = 100;			//나올 확률
    public bool PlayIdleSoundEveryMonster = false;
}

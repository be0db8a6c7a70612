using UnityEngine;

/// <summary>
/// Start marks start or end; MPProb sits beside it.
/// </summary>
public class SkillSignal : ISignalStructure
{
	public bool Start;	//Skill Start인지 End인지
	public float MPProb;
}

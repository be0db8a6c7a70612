using System;

/// <summary>
/// A state result: the state effect (the "stateeffect" row whose _Effect it names) that a skill or
/// an item gives, with its value and whether the value is absolute or a share
/// (DnStateEffect.ValueType). The rows of an item set's bonus share a _StateResultID.
/// </summary>
[Serializable]
public class THstateresult : ITableHeader
{
	public int _StateResultID;
	public string _Effect = string.Empty;
	public int _EffectValueType;
	public float _EffectValue1;
}

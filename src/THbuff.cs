/// <summary>
/// Serializable ITableHeader row: buff id, name and stack number, two _NoRotate flags, and five
/// state effect strings. It also holds an icon and an int color, two effect objects that each have
/// a bone and a scale string, a stack effect object, and action and sound names; unset strings are
/// empty, not null.
/// </summary>
[System.Serializable]
public class THbuff : ITableHeader
{
	public int _BuffID;
	public int _Name;
	public int _StackNo;
	public bool _NoRotate1;
	public bool _NoRotate2;
	public string _StateEffect1 = string.Empty;
	public string _StateEffect2 = string.Empty;
	public string _StateEffect3 = string.Empty;
	public string _StateEffect4 = string.Empty;
	public string _StateEffect5 = string.Empty;
	public string _BuffIcon = string.Empty;
	public int _Color;
	public string _EffectObject1 = string.Empty;
	public string _EffectObject2 = string.Empty;
	public string _EffectObjectBone1 = string.Empty;
	public string _EffectObjectBone2 = string.Empty;
	public string _EffectObjectScale1 = string.Empty;
	public string _EffectObjectScale2 = string.Empty;
	public string _StackEffectObject = string.Empty;
	public string _ActionName = string.Empty;
	public string _SoundName = string.Empty;
}

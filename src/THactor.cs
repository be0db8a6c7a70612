/// <summary>
/// Serializable ITableHeader row: object and action names, size and hit offsets kept as strings,
/// and height, unit size, rotate speed, press values and team.
/// </summary>
[System.Serializable]
public class THactor : ITableHeader
{
	public int _ActorType;
	public string _ObjectName = string.Empty;
	public string _ActionName = string.Empty;
	public string _UnitSizeOffset = string.Empty;
	public string _HitOffset = string.Empty;
	public float _Height;
	public float _UnitSize;
	public int _RotateSpeed;
	public int _PressLevel;
	public float _PressAttenuation;
	public int _Team;
}

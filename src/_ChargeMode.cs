/// <summary>
/// Four charge modes, from Once at zero to PingPong at three.
/// </summary>
public enum _ChargeMode
{
	Once,
	Clamp,
	Loop,
	PingPong
}

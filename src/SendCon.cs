/// <summary>
/// Values of the requests the client sends.
/// </summary>
public static class SendCon
{
	// An account or character unique that names none (nothing chosen yet).
	public const long SEND_INVALID_VALUE = -1;
}

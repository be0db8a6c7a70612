namespace CustomData
{
	/// <summary>
	/// The result codes of the exchange replies; R_SUCCESS is the server's success code.
	/// </summary>
	public enum eResult : uint
	{
		R_SUCCESS = 2147483547,
	}
}

/// <summary>
/// Holds two integers, len and val, each behind a plain get/set property with no checks.
/// </summary>
internal struct BitString
{

	private int _lenVal;

	private int _valVal;

	public int len
	{

		get
		{
			return _lenVal;
		}
		set
		{
			_lenVal = value;
		}

	}

	public int val
	{

		get
		{
			return _valVal;
		}
		set
		{
			_valVal = value;
		}

	}

}

/// <summary>
/// Account kinds, with None at zero and GooglePlay at four.
/// </summary>
public enum UserType
{
	None = 0,
	Fenvirio = 1,
	Guest = 2,
	Facebook = 3,
	GooglePlay = 4
}

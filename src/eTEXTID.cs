/// <summary>
/// UI string ids that the code names.
/// </summary>
public enum eTEXTID
{
	// "Clear {0} first": the format that EnterDungeonWorldUINew asks for as 10173 too.
	RaidSectionLimit = 10173,
}

using UnityEngine;

/// <summary>
/// The ranking screen: its rows (RankingObject) show the kind of ranking it shows now (curType),
/// each kind with a view of its own.
/// </summary>
public class RankingUI : MonoBehaviour
{
	// The kinds of ranking; a row holds one view for each kind from Power up to Max.
	public enum Type
	{
		None = -1,
		Power,
		TeamLevel,
		Pvp,
		Max,
	}

	public Type curType = Type.Power;
}

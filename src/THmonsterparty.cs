/*
 * Holds three bool flags, then five numbered slots of monster ID, minimum, maximum and leader
 * flag, then summon fields, with no behavior.
 */
using System;

[Serializable]
public class THmonsterparty : ITableHeader {
	public bool _Normal = false;
	public bool _Champion = false;
	public bool _Rare = false;
	/// <summary>
	/// Slots 1 to 5 each repeat _MonID, _Min, _Max and _Leader. The class neither orders min and
	/// max nor limits how many leader flags are set.
	/// </summary>
	public int _MonID1 = 0;
	public int _Min1 = 0;
	public int _Max1 = 0;
	public bool _Leader1 = false;
	public int _MonID2 = 0;
	public int _Min2 = 0;
	public int _Max2 = 0;
	public bool _Leader2 = false;
	public int _MonID3 = 0;
	public int _Min3 = 0;
	public int _Max3 = 0;
	public bool _Leader3 = false;
	public int _MonID4 = 0;
	public int _Min4 = 0;
	public int _Max4 = 0;
	public bool _Leader4 = false;
	public int _MonID5 = 0;
	public int _Min5 = 0;
	public int _Max5 = 0;
	public bool _Leader5 = false;
	public int _SummonPartyID = 0;
	public int _SummonPartyCooltime = 0;
	public int _SummonPartyRemainCooltime = 0;
	public float _SummonPartyRemainMonsterRatio = 0;
	public int _SummonPartyCount = 0;
}

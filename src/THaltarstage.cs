/// <summary>
/// Serializable ITableHeader row: player rank and stage, three picking-reward box ids with their
/// rates, and minimum and maximum ranking bounds, each a value type plus a value.
/// </summary>
[System.Serializable]
public class THaltarstage : ITableHeader
{
	public int _PlayerRank;
	public int _Stage;
	public int _PickingReward1_RandomBoxID;
	public int _PickingReward2_RandomBoxID;
	public int _PickingReward3_RandomBoxID;
	public int _PickingReward1_Rate;
	public int _PickingReward2_Rate;
	public int _PickingReward3_Rate;
	public int _MinRanking_ValueType;
	public int _MinRanking_Value;
	public int _MaxRanking_ValueType;
	public int _MaxRanking_Value;
}

[System.Serializable]
public class THgem : ITableHeader
{
	public int _SocketItemType; //SocketItemType;
	public int _SocketItemSubType; //SocketItemSubType;
	public int _CombinePrice; //CombinePrice;
	public int _RemovePrice; //RemovePrice;
	public int _TakebackCash; //TakebackCash;
	public int _EffectValueType; //EffectValueType;
	/// <summary>
	/// The only fractional column; the prices and type codes are whole numbers.
	/// </summary>
	public float _EffectValue; //EffectValue;
	public string _Effect = string.Empty; //Effect;
}

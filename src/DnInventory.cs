/// <summary>
/// The player's wealth and bag sizes, as the login reply and the buying replies give them.
/// </summary>
public class DnInventory
{
	public long Gold { get; private set; }
	public int ChargeCash { get; private set; }
	public int GameCash { get; private set; }
	public short Star { get; private set; }
	public short BaseInvenCount { get; set; }
	public short ClearRankInvenCount { get; set; }

	// Bought and earned cash together.
	public int Cash
	{
		get { return ChargeCash + GameCash; }
	}

	public void SetWealth( long nGold, int nChargeCash, int nGameCash, short nStar )
	{
		Gold = nGold;
		SetCash( nChargeCash, nGameCash );
		Star = nStar;
	}

	public void SetCash( int nChargeCash, int nGameCash )
	{
		ChargeCash = nChargeCash;
		GameCash = nGameCash;
	}
}

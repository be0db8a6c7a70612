/// <summary>
/// An offer of the event shop (DnResEventShopInfo), named by the id that DnReqEventShopBuy sends.
/// </summary>
public class DnEventShopNet
{
	public long m_nID;
}

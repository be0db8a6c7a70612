/// <summary>
/// Leads the body of a relayed packet: to whom the packet goes (DnProtocol.eOption_PacketRelay)
/// and that one's unique id. PmNetworkManager.OnDespatchPacketRelay reads it and hands the rest of
/// the packet to that one's net message operator.
/// </summary>
public class RelayInfo
{
	public byte		m_nRelayOption;
	public long		m_nUnique;
}

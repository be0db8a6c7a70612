using UnityEngine;

/// <summary>
/// The frame of the loading scene. Only its hooks on the web requests are here so far:
/// WebPacketManager tells it of each request it sends and of each that ends (answered, timed out or
/// failed), and the frame counts the requests still out, which loading waits for.
/// </summary>
public class DnLoadingFrame : MonoBehaviour
{
	private static int s_nWaitPacketCount = 0;

	public static void PacketSend()
	{
		++s_nWaitPacketCount;
	}

	public static void PacketRecieve()
	{
		if( s_nWaitPacketCount > 0 )
			--s_nWaitPacketCount;
	}
}

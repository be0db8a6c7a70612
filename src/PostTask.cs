/// <summary>
/// The task of the player's mail: how many unread posts wait.
/// </summary>
public class PostTask : Task<PostTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public int newPostCount;

	public PostTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	// Asks the server how many new posts wait, after something may have sent the player a post.
	public void CheckRequestPost()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketSystem( DnProtocol.eSubCommand_System.POST_NEW_COUNT );
	}

	[DnRPC_System( DnProtocol.eSubCommand_System.POST_NEW_COUNT )]
	private void OnResPostNewCount( DnResSystemPostNewCount kResponse )
	{
		int nCount = 0;
		for( int i = 0; i < kResponse.m_kMailCounts.Length; ++i )
			nCount += kResponse.m_kMailCounts[i].m_nNewCount;
		newPostCount = nCount;
	}
}

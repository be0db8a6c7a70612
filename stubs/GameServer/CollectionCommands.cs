// Stand-in for the game server's Collection commands: the account's monster collection (MONSTER).
// Needs a session.
namespace GameServer
{
	public class CollectionCommands
	{
		[DnRPC_Collection( DnProtocol.eSubCommand_Collection.MONSTER )]
		private object OnMonster( GameRequest kRequest )
		{
			DnResCollectionMonster kResponse = new DnResCollectionMonster();
			if( kRequest.Session == null )
			{
				kResponse.m_nResult = ResultCode.NO_SESSION;
				return kResponse;
			}

			kResponse.m_nResult = ResultCode.SUCCESS;
			kResponse.m_kCollections = kRequest.Session.Account.Collections.ToArray();
			return kResponse;
		}
	}
}

/// <summary>
/// The task of the skill tree: which of the skill slots the local character's level has opened,
/// and the server's replies to learning a skill and putting one in a slot (DnActor.CmdAddSkill,
/// CmdAttachSkill) and to putting a skill card in the deck (CmdEquipCard, CmdUnEquipCard), which
/// it gives the character's actor. The slots are those of
/// SkillTreeController, in order: the default attack, the tumble and the three skills.
/// </summary>
public class SkillTreeTask : Task<SkillTreeTask>, IDnNetMsg, IDnNetMsgWorker
{
	// The character level that opens each slot.
	private static readonly int[] SLOT_LEVEL_LIMIT = { 1, 1, 1, 10, 20 };

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public SkillTreeTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	public static int GetLevelLimit( int nSlot )
	{
		if( nSlot < 0 || nSlot >= SLOT_LEVEL_LIMIT.Length )
			return 0;
		return SLOT_LEVEL_LIMIT[nSlot];
	}

	public static bool IsEnableSlot( int nSlot )
	{
		if( DnActor.s_LocalActor == null || DnActor.s_LocalActor.State == null )
			return false;
		return DnActor.s_LocalActor.State.Level >= GetLevelLimit( nSlot );
	}

	// The player's character of the unique ID, when its actor is made.
	private static DnActor FindActor( long nCharacterUnique )
	{
		if( DnActor.s_LocalActor != null && DnActor.s_LocalActor.UniqueID == nCharacterUnique )
			return DnActor.s_LocalActor;
		return CSmartList<DnActor>.FindFromUniqueID( nCharacterUnique );
	}

	private static bool CheckResult( string szCommand, int nResult )
	{
		if( nResult == (int)DnProtocol.eResult.SUCCESS )
			return true;
		UnityEngine.Debug.Log( string.Format( "[{0}] RESULT : {1}", szCommand, nResult ) );
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( 5019 ), string.Format( "ErrorCode : {0}", nResult ) );
		return false;
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.ADD_SKILL )]
	void OnResCharAddSkill( DnResCharAddSkill kResponse )
	{
		if( !CheckResult( "ADD_SKILL", kResponse.m_nResult ) )
			return;

		Task<PlayerTask>.Instance.Inventory.SetGold( kResponse.m_nResultGold );
		ItemTask.ApplyUsedItems( kResponse.m_kUseItems );
		DnActorBaseNet kBase = Task<PlayerTask>.Instance.GetActorBaseNet( kResponse.m_nCharacterUnique );
		if( kBase != null )
			kBase.ResetSkillNet( kResponse.m_kSkill );

		DnActor kActor = FindActor( kResponse.m_nCharacterUnique );
		if( kActor != null && kActor.SkillUser != null )
			kActor.SkillUser.SetSkill( kResponse.m_kSkill );
		EtMessenger.Broadcast( "OnResChar_AddSkill_Success", MessengerMode.DONT_REQUIRE_LISTENER );
		EtMessenger.Broadcast( "Refresh LevelUp List", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.ATTACH_SKILL )]
	void OnResCharAttachSkill( DnResCharAttachSkill kResponse )
	{
		if( !CheckResult( "ATTACH_SKILL", kResponse.m_nResult ) )
			return;

		DnActor kActor = FindActor( kResponse.m_nCharacterUnique );
		if( kActor == null || kActor.SkillUser == null || !kActor.SkillUser.AttachSkill( kResponse.m_nSkillID, kResponse.m_nSlotIndex ) )
			return;

		DnActorBaseNet kBase = Task<PlayerTask>.Instance.GetActorBaseNet( kResponse.m_nCharacterUnique );
		if( kBase != null )
		{
			// The slots of the character's skills as they are now, for its actor when it is made again.
			foreach( DnSkill kSkill in kActor.SkillUser.GetSkillList() )
			{
				DnSkillNet kNet = new DnSkillNet();
				kNet.m_nSkillID = kSkill.ID;
				kNet.m_nLevel = (short)kSkill.GetLevel();
				kNet.m_nSlotIndex = (sbyte)kActor.SkillUser.GetSlotIndex( kSkill.ID );
				kBase.ResetSkillNet( kNet );
			}
		}
		EtMessenger.Broadcast( "OnResChar_AddSkill_Success", MessengerMode.DONT_REQUIRE_LISTENER );
	}

	[DnRPC_Char( DnProtocol.eSubCommand_Char.EQUIP_CARD )]
	void OnResCharEquipCard( DnResCharEquipCard kResponse )
	{
		if( !CheckResult( "EQUIP_CARD", kResponse.m_nResult ) )
			return;

		DnActorBaseNet kBase = Task<PlayerTask>.Instance.GetActorBaseNet( kResponse.m_nCharacterUnique );
		if( kBase != null )
			kBase.m_nCardDeck = kResponse.m_nDeck;
		DnPlayerActor kPlayer = FindActor( kResponse.m_nCharacterUnique ) as DnPlayerActor;
		if( kPlayer == null )
			return;
		kPlayer.SetDeck( kResponse.m_nDeck );

		DnCard kCard = Task<PlayerTask>.Instance.Inventory.GetSkillCardList().Find( c => c.uniqueID == kResponse.m_nCardUniqueID );
		if( kCard != null && SkillCardUI.Instance != null && DnGUITools.IsActive( SkillCardUI.Instance.gameObject ) )
			SkillCardUI.Instance.RefreshList( kCard );
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party screen's hand on the party (EnterDungeonPartyUI adds it to itself): it keeps which
/// character stands in which of the screen's five places (0 the master, 1 and 2 the party, 3 and 4
/// the relay), writes the members into PartyTask, and shows each member's model at its place
/// ("character01" to "character05"). A friend's model is made for the screen and stands under the
/// place; the player's own characters are lent: they are moved there, not put under the screen,
/// and go back where they stood.
/// </summary>
public class DnPartyCreate : MonoBehaviour
{
	public class PartyMember
	{
		public long m_nAccountId;
		public long charID;
		public DnActor actor;
		public string positionName;
		public int slotIndex;
		public bool isParty;

		// Whether the model was made for the screen, and where a lent one stood before.
		public bool bMadeActor;
		public Vector3 vOldPosition;
		public Quaternion qOldRotation;
		public bool bOldActive;
		public bool bMoved;
	}

	List<PartyMember> m_listMember = new List<PartyMember>();

	/// <summary>
	/// Puts the player's actor in the master's place.
	/// </summary>
	public void AddPartyMaster()
	{
		DnActor kActor = DnActor.s_LocalActor;
		if( kActor == null )
			return;

		DelPartyMember( 0 );
		AddMember( Singleton<PmNetworkManager>.Instance.AccountUnique, kActor.UniqueID, kActor, false, true, true, 0 );
	}

	/// <summary>
	/// Puts the character of actorBase (of the account nAccountUnique) in place nSlotIndex of the
	/// party (bParty) or of the relay; bViewActor shows its model there.
	/// </summary>
	public void AddPartyMember( long nAccountUnique, DnActorBaseNet actorBase, bool bViewActor, bool bParty, int nSlotIndex )
	{
		if( actorBase == null )
			return;

		DelPartyMember( nSlotIndex );

		bool bMade = false;
		DnActor kActor = CSmartList<DnActor>.FindFromUniqueID( actorBase.CharacterUnique );
		if( kActor == null )
		{
			kActor = actorBase.MakeActor( EtActionBase.USE_ELENEMT.Village );
			bMade = kActor != null;
		}

		AddMember( nAccountUnique, actorBase.CharacterUnique, kActor, bMade, bViewActor, bParty, nSlotIndex );
	}

	void AddMember( long nAccountUnique, long nCharacterUnique, DnActor kActor, bool bMade, bool bViewActor, bool bParty, int nSlotIndex )
	{
		PartyMember member = new PartyMember();
		member.m_nAccountId = nAccountUnique;
		member.charID = nCharacterUnique;
		member.actor = kActor;
		member.slotIndex = nSlotIndex;
		member.isParty = bParty;
		member.positionName = string.Format( "character{0:D2}", nSlotIndex + 1 );
		member.bMadeActor = bMade;
		m_listMember.Add( member );

		// The master's place is 0.
		Task<PartyTask>.Instance.AddPartyMember( nAccountUnique, nCharacterUnique, kActor, bParty, nSlotIndex == 0 );

		if( bViewActor )
			ShowActor( member );
	}

	/// <summary>
	/// Takes the character out of the party; false when it is not in it.
	/// </summary>
	public bool DelPartyMember( long nAccountId, long nCharacterId )
	{
		PartyMember member = m_listMember.Find( m => m.m_nAccountId == nAccountId && m.charID == nCharacterId );
		if( member == null )
			return false;

		RemoveMember( member );
		return true;
	}

	// Empties place nSlotIndex.
	bool DelPartyMember( int nSlotIndex )
	{
		PartyMember member = GetPartyMember( nSlotIndex );
		if( member == null )
			return false;

		RemoveMember( member );
		return true;
	}

	public void DeleteAllPartyMember()
	{
		foreach( PartyMember member in m_listMember.ToArray() )
			RemoveMember( member );
		m_listMember.Clear();

		if( Task<PartyTask>.IsValid() )
			Task<PartyTask>.Instance.ClearParty();
	}

	/// <summary>
	/// The member that is the character nCharacterUnique; null when it is not in the party.
	/// </summary>
	public PartyMember GetPartyMember( long nCharacterUnique )
	{
		return m_listMember.Find( m => m.charID == nCharacterUnique );
	}

	/// <summary>
	/// The member in place nSlotIndex; null for an empty place.
	/// </summary>
	public PartyMember GetPartyMember( int nSlotIndex )
	{
		return m_listMember.Find( m => m.slotIndex == nSlotIndex );
	}

	void RemoveMember( PartyMember member )
	{
		m_listMember.Remove( member );
		if( Task<PartyTask>.IsValid() )
			Task<PartyTask>.Instance.RemovePartyMember( member.m_nAccountId, member.charID );

		HideActor( member );
	}

	void OnDestroy()
	{
		foreach( PartyMember member in m_listMember.ToArray() )
			HideActor( member );
		m_listMember.Clear();
	}

	// Stands the member's model at its place on the screen.
	void ShowActor( PartyMember member )
	{
		if( member.actor == null || EnterDungeonPartyUI.Instance == null )
			return;

		Transform kPlace = EnterDungeonPartyUI.Instance.GetCharacterTransform( member.positionName );
		if( kPlace == null )
			return;

		Transform trans = member.actor.gameObject.transform;
		if( member.bMadeActor )
		{
			trans.parent = kPlace;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.Euler( 0f, 180f, 0f );
		}
		else
		{
			member.vOldPosition = trans.position;
			member.qOldRotation = trans.rotation;
			member.bOldActive = member.actor.gameObject.activeSelf;
			member.bMoved = true;

			trans.position = kPlace.position;
			trans.rotation = kPlace.rotation * Quaternion.Euler( 0f, 180f, 0f );
		}
		member.actor.gameObject.SetActive( true );
	}

	// Takes the member's model off the screen: a made one goes, a lent one goes back.
	void HideActor( PartyMember member )
	{
		if( member.actor == null )
			return;

		if( member.bMadeActor )
		{
			Destroy( member.actor.gameObject );
			member.actor = null;
			return;
		}

		if( !member.bMoved )
			return;

		Transform trans = member.actor.gameObject.transform;
		trans.position = member.vOldPosition;
		trans.rotation = member.qOldRotation;
		member.actor.gameObject.SetActive( member.bOldActive );
		member.bMoved = false;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The party of the dungeon at the side of the screen: one slot for each member other than the
/// player's own actor, with the member's level and class. The screen of the dungeon's result hides
/// it.
/// </summary>
public class PartyMemberInfoUI : MonoBehaviour
{
	public static string _MY_NAME = "PartyMemberInfoUI";
	private static PartyMemberInfoUI m_Instance = null;

	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}

	public static PartyMemberInfoUI Instance
	{
		get { return m_Instance; }
	}

	// The slots, in order: the slot's object, shown while a member fills it, and its label.
	public GameObject[] memberSlots = new GameObject[0];
	public UILabel[] memberLabels = new UILabel[0];

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}

	void OnEnable()
	{
		Refresh();
	}

	/// <summary>
	/// Fills the slots from the party of the run.
	/// </summary>
	public void Refresh()
	{
		List<PartyTask.PartyMemberInfo> list = Task<PartyTask>.IsValid() ? Task<PartyTask>.Instance.GetTotalPartyMemberInfoList() : new List<PartyTask.PartyMemberInfo>();

		int nSlot = 0;
		foreach( PartyTask.PartyMemberInfo member in list )
		{
			if( member == null || member.mActor == null )
				continue;
			if( DnActor.s_LocalActor != null && member.mCharacterUnique == DnActor.s_LocalActor.UniqueID )
				continue;
			if( nSlot >= memberSlots.Length )
				break;

			if( memberSlots[nSlot] != null )
				memberSlots[nSlot].SetActive( true );
			if( nSlot < memberLabels.Length && memberLabels[nSlot] != null )
				memberLabels[nSlot].text = string.Format( "Lv.{0} {1}", member.mActor.State.Level, DnGameAttribute.ActorType2String( (DnActorState.ActorType)member.mActor.State.ClassID ) );
			++nSlot;
		}

		for( ; nSlot < memberSlots.Length; ++nSlot )
		{
			if( memberSlots[nSlot] != null )
				memberSlots[nSlot].SetActive( false );
		}
	}
}

/*
 * Shows an actor's ten rune slots. Disp activates the panel and initialises each slot with this
 * panel, the actor's rune at that index and a 1-based slot number, so m_lstRune needs at least ten
 * entries. IsMyActor compares the stored actor with the local actor.
 */
using UnityEngine;

public class EquipRuneInfoUI : MonoBehaviour
{
	private DnActor actor;
	private RuneSlotUI[] runeSlots = new RuneSlotUI[10];
	
	
	void Awake()
	{		
		GameObject runesRoot = SundriesFunc.FindChildObject(this.gameObject, "Runes");
		
		for( int i=0; i<runeSlots.Length; ++i)
		{
			runeSlots[i] = SundriesFunc.GetComponentInChildren<RuneSlotUI>( runesRoot, string.Format("Rune{0}", i+1) );
		}
		
	}

	public void Disp(DnActor getActor)
	{
		gameObject.SetActiveRecursively(true);
		
		actor = getActor;
		
		for (int i = 0; i < runeSlots.Length; ++i)
		{
			runeSlots[i].Init( this, actor.m_lstRune[i], i + 1 );
		}
	}

	public bool IsMyActor()
	{
		return (actor == DnActor.s_LocalActor);
	}

}

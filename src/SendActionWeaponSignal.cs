/*
 * Holds the ActionName string of a "SendActionWeapon" signal.
 */
using UnityEngine;

public class SendActionWeaponSignal : ISignalStructure
{
	public string ActionName;
}

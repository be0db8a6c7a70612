/*
 * Holds int fields that start at 0 and two strings, _MissionImage and _MissionIcon, that start
 * empty; the class has no methods.
 */
using System;

[Serializable]
public class THmissiontext : ITableHeader {
	public int _MissionSummary = 0;
	public string _MissionImage = string.Empty;
	public int _MissionDescription = 0;
	public int _MissionClearText = 0;
	public int _MissionClearCreature = 0;
	public int _MissionOfferType = 0;
	public int _MissionOffer = 0;
	public string _MissionIcon = string.Empty;
}

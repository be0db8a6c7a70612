/*
 * Holds one record of ints and strings, all starting at 0 or string.Empty, with no methods. Every
 * list or ratio is kept as a single string, so any splitting into items is left to the code that
 * reads it.
 */
using System;

[Serializable]
public class THrandomdungeon : ITableHeader {
	public string _Environment = string.Empty;
	public string _PlayerEnvironment = string.Empty;
	public string _AmbientColor = string.Empty;
	public string _BackgroundObject = string.Empty;
	public int _BlockSize = 0;
	public int _Width = 0;
	public int _Height = 0;
	/// <summary>
	/// Each _Block_?_List string has a matching _Block_?_Ratio string, and the same pairing holds
	/// for _Room_ and _LastRoom_. The class has no check that a list and its ratio contain the same
	/// number of entries.
	/// </summary>
	public string _Block_I_List = string.Empty;
	public string _Block_I_Ratio = string.Empty;
	public string _Block_ICut_List = string.Empty;
	public string _Block_ICut_Ratio = string.Empty;
	public string _Block_L_List = string.Empty;
	public string _Block_L_Ratio = string.Empty;
	public string _Block_T_List = string.Empty;
	public string _Block_T_Ratio = string.Empty;
	public string _Block_X_List = string.Empty;
	public string _Block_X_Ratio = string.Empty;
	/// <summary>
	/// _Sparseness, _Randomness, _BlockCount and _TreasureBox each come as separate Min and Max
	/// ints that the class never compares.
	/// </summary>
	public int _Sparseness_Min = 0;
	public int _Sparseness_Max = 0;
	public int _Randomness_Min = 0;
	public int _Randomness_Max = 0;
	public int _DeadendsRemove = 0;
	public int _BlockCountMin = 0;
	public int _BlockCountMax = 0;
	public int _RoomCount = 0;
	public string _Room_List = string.Empty;
	public string _Room_Ratio = string.Empty;
	public string _Room_LoadTroop = string.Empty;
	public string _LastRoom_List = string.Empty;
	public string _LastRoom_Ratio = string.Empty;
	public string _LastRoom_LoadTroop = string.Empty;
	public int _PropOrbDropRate = 0;
	public int _PropOrbDropCount = 0;
	public int _PropOrbDropValue = 0;
	public string _PropGroupID = string.Empty;
	public string _GateObjectName = string.Empty;
	public string _BGM = string.Empty;
	public string _LastRoomBGM = string.Empty;
	public int _MonsterInfo = 0;
	public int _ClearTableID = 0;
	public int _NextFloorTableID = 0;
	public int _Seed = 0;
	/// <summary>
	/// Material and texture names pair by their trailing number, 1 to 4, and the pairing holds only
	/// by name.
	/// </summary>
	public string _ChangeMaterialName1 = string.Empty;
	public string _ChangeTextureName1 = string.Empty;
	public string _ChangeMaterialName2 = string.Empty;
	public string _ChangeTextureName2 = string.Empty;
	public string _ChangeMaterialName3 = string.Empty;
	public string _ChangeTextureName3 = string.Empty;
	public string _ChangeMaterialName4 = string.Empty;
	public string _ChangeTextureName4 = string.Empty;
	public int _TreasureBoxMin = 0;
	public int _TreasureBoxMax = 0;
	public int _TreasureClassID = 0;
	public int _FixedDropID = 0;
}

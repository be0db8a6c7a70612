/*
 * Holds one item record as public fields with no methods, so every read and write goes straight to
 * a field. The [Serializable] attribute lets .NET serializers that honor it write and read back
 * all of these fields. Each string starts as string.Empty, each int at 0 and each bool at false,
 * so a fresh instance has no null field.
 */
using System;

[Serializable]
public class THitem : ITableHeader {
	public string _Class = string.Empty;
	public int _Description = 0;
	public int _Name = 0;
	public string _AtlasName = string.Empty;
	public string _IconName = string.Empty;
	public string _ObjectName = string.Empty;
	public int _EquipPosition = 0;
	public int _ItemType = 0;
	public int _ItemSubType = 0;
	public int _ItemGrade = 0;
	public int _Level = 0;
	public int _WpAtkMin = 0;
	public int _WpAtkMax = 0;
	public int _DefenseMin = 0;
	public int _DefenseMax = 0;
	public int _Critical = 0;
	public int _WPElemental = 0;
	public int _WPElementalAtk = 0;
	public string _ActionName = string.Empty;
	/// <summary>
	/// _MinSocket, _RandomLimitSocket and _MaxSocket are independent ints, and nothing in the class
	/// keeps them in order.
	/// </summary>
	public int _MinSocket = 0;
	public int _RandomLimitSocket = 0;
	public int _MaxSocket = 0;
	public int _SocketUnlockCash = 0;
	public int _DropObjectType = 0;
	public int _ColorId = 0;
	public int _WeaponHitEffectID = 0;
	public string _StoreID = string.Empty;
	public int _SellPrice = 0;
	public bool _ItemUseYN = false;
	public int _MaxOverlapCount = 0;
	public int _EnchantType = 0;
	public bool _EnchantMaterialYN = false;
	public bool _UpgradeResultYN = false;
	public int _CraftRecipeID = 0;
	public bool _Drop = false;
	public bool _SellYN = false;
	public int _EnchantExp = 0;
	public int _SetID = 0;
	public int _TreasureClassID = 0;
}

/// <summary>
/// An item worn on the body (armour, costume, hair): MAPartsBody keeps it in the place of its
/// sub type.
/// </summary>
public class DnParts : DnItem
{
}

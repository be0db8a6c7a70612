using System.Collections.Generic;

/// <summary>
/// The changes (DnStateEffect.Property) that one source gives (an item, named by szName, or a
/// skill's signal).
/// </summary>
public class DnStateEffectPropertyGroup
{
	public string Name;
	public List<DnStateEffect.Property> PropertyList = new List<DnStateEffect.Property>();

	public DnStateEffectPropertyGroup( string szName )
	{
		Name = szName;
	}

	// Copies the changes into another group.
	public void CloneSignalPropertyList( DnStateEffectPropertyGroup kTarget )
	{
		foreach( DnStateEffect.Property kProperty in PropertyList )
			kTarget.PropertyList.Add( kProperty.Clone() );
	}

	// The group becomes one of the state effect's.
	public void AddPropertyGroup( DnStateEffect kStateEffect )
	{
		if( kStateEffect != null && !kStateEffect.listPropertyGroup.Contains( this ) )
			kStateEffect.listPropertyGroup.Add( this );
	}
}

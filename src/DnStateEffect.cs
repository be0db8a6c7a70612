using System.Collections.Generic;

/// <summary>
/// A state effect: a change of an actor's values (a buff, a debuff) that skills, items, sets and
/// collections give. Each change is a Property: which value (state, the _Effect name of the
/// "stateeffect" table) changes by how much (an absolute amount, or a share in hundredths of a
/// percent). MakeEffectString writes a change as the screens show it: the stateeffect row's
/// _Description, a text with {0} where the amount goes.
/// </summary>
public class DnStateEffect
{
	// The name of a changed value (the _Effect of a "stateeffect" row).
	public class EffectType
	{
		public readonly string Name;

		public EffectType( string szName )
		{
			Name = szName;
		}

		public static explicit operator EffectType( string szName )
		{
			return new EffectType( szName );
		}

		public static implicit operator string( EffectType kType )
		{
			return kType != null ? kType.Name : string.Empty;
		}
	}

	public enum ValueType
	{
		Abs,
		Per,
	}

	public enum ResultType
	{
		Buff,
		Debuff,
	}

	public class ValueInfo
	{
		public ValueType valueType;
		public float value1;
	}

	public class Property
	{
		public string state = string.Empty;
		public ValueInfo valueInfo = new ValueInfo();
		public ResultType resultType = ResultType.Buff;
		public int maxStatck;
		// Seconds the change lasts (0: as long as its source).
		public int time;

		public Property Clone()
		{
			Property kProperty = (Property)MemberwiseClone();
			kProperty.valueInfo = new ValueInfo();
			kProperty.valueInfo.valueType = valueInfo.valueType;
			kProperty.valueInfo.value1 = valueInfo.value1;
			return kProperty;
		}

		// The change as the screens show it; without bShowValue, only the name of the value.
		public string MakeDesc( bool bShowValue )
		{
			return MakeEffectString( state, valueInfo.valueType, (int)valueInfo.value1, false, false, !bShowValue );
		}
	}

	public string iconName = string.Empty;
	public int stackCount;
	public List<DnStateEffectPropertyGroup> listPropertyGroup = new List<DnStateEffectPropertyGroup>();

	// The change of a state result row; nMaxStack times it may stack, for nTime seconds.
	public static Property CreateProperty( THstateresult kResult, int nMaxStack = 0, int nTime = 0 )
	{
		Property kProperty = new Property();
		kProperty.state = kResult._Effect;
		kProperty.valueInfo.valueType = (ValueType)kResult._EffectValueType;
		kProperty.valueInfo.value1 = kResult._EffectValue1;
		kProperty.resultType = kResult._EffectValue1 < 0f ? ResultType.Debuff : ResultType.Buff;
		kProperty.maxStatck = nMaxStack;
		kProperty.time = nTime;
		return kProperty;
	}

	// The first change of the effect (the one its icon stands for); null when it has none.
	public Property GetProperty()
	{
		foreach( DnStateEffectPropertyGroup kGroup in listPropertyGroup )
		{
			if( kGroup.PropertyList.Count > 0 )
				return kGroup.PropertyList[0];
		}
		return null;
	}

	// The change of szEffect by nValue: the effect's description with the amount ("+5", "+3%"). With
	// bAbsolute the amount has no sign; bValueOnly gives the amount alone and bNameOnly the
	// description without it.
	public static string MakeEffectString( string szEffect, ValueType eValueType, int nValue, bool bAbsolute = false, bool bValueOnly = false, bool bNameOnly = false )
	{
		string szValue;
		int nShown = bAbsolute ? System.Math.Abs( nValue ) : nValue;
		string szSign = !bAbsolute && nValue >= 0 ? "+" : string.Empty;
		if( eValueType == ValueType.Per )
			szValue = string.Format( "{0}{1}%", szSign, nShown / 100f );
		else
			szValue = string.Format( "{0}{1}", szSign, nShown );
		if( bValueOnly )
			return szValue;

		THstateeffect kEffect = null;
		List<ITableHeader> list = Singleton<DnTableMng>.Instance.Value2ItemList<string>( "stateeffect", "_Effect", szEffect, false, false );
		if( list != null && list.Count > 0 )
			kEffect = list[0] as THstateeffect;
		if( kEffect == null )
			return bNameOnly ? szEffect + " " : szEffect + " " + szValue;
		if( bNameOnly )
			return Singleton<UIStringMng>.Instance.GetStringFormat( kEffect._Description, string.Empty ).TrimEnd() + " ";
		return Singleton<UIStringMng>.Instance.GetStringFormat( kEffect._Description, szValue );
	}
}

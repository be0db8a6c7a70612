/*
 * Encodes and decodes the primitives and strings that PmPacketConverter passes down, using two
 * delegate tables keyed by Type and filled once in the private constructor. Numbers go through
 * BitConverter, so they are fixed-width and in the machine's byte order. Each decoder reports the
 * bytes it consumed through its ref size argument so callers can advance their read cursor.
 * Strings are UTF-8 followed by a single '=' byte marking their end. Lookups use the exact Type,
 * and an unregistered type throws NotSupportedException.
 */
using System;
using System.Text;
using System.Collections.Generic;

public class PmValueConverter : Singleton<PmValueConverter>
{
	/// <summary>
	/// nTypeSize works as an extra result: the decoder sets it to the number of bytes consumed from
	/// nStartIndex, whatever value came in.
	/// </summary>
	private delegate object BytesToValueFunction(byte[] bytValue, int nStartIndex, ref int nTypeSize);
	private delegate byte[] ValueToBytesFunction(object valueObj);

	/// <summary>
	/// Both tables are written only during construction and only read afterwards. Keys are exact
	/// Types, so an enum never matches its underlying integer type.
	/// </summary>
	private Dictionary<Type, BytesToValueFunction> m_dicBytesToValueFunctions = new Dictionary<Type, BytesToValueFunction>();
	private Dictionary<Type, ValueToBytesFunction> m_dicValueToBytesFunctions = new Dictionary<Type, ValueToBytesFunction>();

	/// <summary>
	/// Both tables must be filled before any lookup, so registration runs here, once per instance.
	/// </summary>
	private PmValueConverter()
	{
		_RegisterBytesToValueFunction();
		_RegisterValueToBytesFucntion();
	}
	
	//================================================================================//
	//-	Bytes To Value				
	//================================================================================//
	private object _BytesToBool(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		// One byte; BitConverter.ToBoolean treats any nonzero byte as true, so only 0 reads as
		// false.
		nTypeSize = 1;
		return BitConverter.ToBoolean(bytValue, nStartIndex);
	}

	private object _BytesToByte(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 1;
		return bytValue[nStartIndex];
	}

	private object _BytesToSByte(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 1;
		// The cast keeps the bit pattern, so 0xFF reads back as -1, mirroring _SByteToBytes.
		return (sbyte)bytValue[nStartIndex];
	}

	private object _BytesToChar(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		// Two bytes holding one UTF-16 code unit, as BitConverter.GetBytes(char) writes it.
		nTypeSize = 2;
		return BitConverter.ToChar(bytValue, nStartIndex);
	}

	private object _BytesToFloat(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 4;
		return BitConverter.ToSingle(bytValue, nStartIndex);
	}

	private object _BytesToDouble(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 8;
		return BitConverter.ToDouble(bytValue, nStartIndex);
	}

	private object _BytesToShort(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 2;
		return BitConverter.ToInt16(bytValue, nStartIndex);
	}

	private object _BytesToInt(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 4;
		return BitConverter.ToInt32(bytValue, nStartIndex);
	}

	private object _BytesToLong(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 8;
		return BitConverter.ToInt64(bytValue, nStartIndex);
	}

	private object _BytesToUShort(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 2;
		return BitConverter.ToUInt16(bytValue, nStartIndex);
	}

	private object _BytesToUInt(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 4;
		return BitConverter.ToUInt32(bytValue, nStartIndex);
	}

	private object _BytesToULong(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		nTypeSize = 8;
		return BitConverter.ToUInt64(bytValue, nStartIndex);
	}

	/// <summary>
	/// Scans from nStartIndex to the first '=' byte, or to the end of the array, and decodes the
	/// bytes before it as UTF-8. nTypeSize counts the terminator too, so "ab=" returns "ab" and
	/// consumes 3. When no '=' is found, the size is still the scanned length plus 1.
	/// </summary>
	private object _BytesToString(byte[] bytValue, int nStartIndex, ref int nTypeSize)
	{
		int nEndIndex = nStartIndex;

		while(nEndIndex < bytValue.Length)
		{
			if(bytValue[nEndIndex] == (byte)'=')
				break;

			nEndIndex++;
		}

		nTypeSize = nEndIndex - nStartIndex + 1;
	
		return UTF8Encoding.UTF8.GetString(bytValue, nStartIndex, nEndIndex - nStartIndex);
	}

	private byte[] _StringToBytes(object valueObj)
	{
		// The terminator is added before encoding, so the output is the text's UTF-8 bytes
		// followed by one '=' byte, and an empty string yields that single byte.
		StringBuilder kStringBuilder = new StringBuilder((string)valueObj);
		kStringBuilder.Append("=");

		return UTF8Encoding.UTF8.GetBytes(kStringBuilder.ToString());
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each type is registered once. This set must
	/// match _RegisterValueToBytesFucntion for values to round-trip.
	/// </summary>
	private void _RegisterBytesToValueFunction()
	{
		m_dicBytesToValueFunctions.Add(typeof(bool), _BytesToBool);
		m_dicBytesToValueFunctions.Add(typeof(byte), _BytesToByte);
		m_dicBytesToValueFunctions.Add(typeof(sbyte), _BytesToSByte);
		m_dicBytesToValueFunctions.Add(typeof(char), _BytesToChar);
		m_dicBytesToValueFunctions.Add(typeof(float), _BytesToFloat);
		m_dicBytesToValueFunctions.Add(typeof(double), _BytesToDouble);
		m_dicBytesToValueFunctions.Add(typeof(short), _BytesToShort);
		m_dicBytesToValueFunctions.Add(typeof(int), _BytesToInt);
		m_dicBytesToValueFunctions.Add(typeof(long), _BytesToLong);
		m_dicBytesToValueFunctions.Add(typeof(ushort), _BytesToUShort);
		m_dicBytesToValueFunctions.Add(typeof(uint), _BytesToUInt);
		m_dicBytesToValueFunctions.Add(typeof(ulong), _BytesToULong);
		m_dicBytesToValueFunctions.Add(typeof(string), _BytesToString);


	}

	//-	Bytes To Value
	public object BytesToValue(Type valueType, byte[] bytValue, int nStartIndex, ref int nReadLength)
	{
		// ContainsKey throws ArgumentNullException for a null valueType, before the
		// NotSupportedException check is reached.
		if(m_dicBytesToValueFunctions.ContainsKey(valueType) == false)
			throw new System.NotSupportedException(string.Format("[BytesToValue] Not Supported Type : {0}", valueType.ToString()));

		return m_dicBytesToValueFunctions[valueType](bytValue, nStartIndex, ref nReadLength);
	}

	//-	Bytes To Value
	public _T BytesToValue<_T>(byte[] bytValue, int nStartIndex, ref int nReadLength)
	{
		// Dispatch uses typeof(_T), so the stored delegate returns a boxed _T that unboxes
		// directly.
		Type valueType = typeof(_T);

		if(m_dicBytesToValueFunctions.ContainsKey(valueType) == false)
			throw new System.NotSupportedException(string.Format("[BytesToValue] Not Supported Type : {0}", valueType.ToString()));

		return (_T)m_dicBytesToValueFunctions[valueType](bytValue, nStartIndex, ref nReadLength);
	}
	
	//-	Value To Bytes
	private byte[] _BoolToBytes(object valueObj)
	{
		return BitConverter.GetBytes((bool)valueObj);
	}

	private byte[] _ByteToBytes(object valueObj)
	{
		byte[] bytTemp = { (byte)valueObj };

		return bytTemp;
	}

	private byte[] _SByteToBytes(object valueObj)
	{
		sbyte sbTemp = (sbyte)valueObj;
		// The cast keeps the bit pattern, so -1 is written as the single byte 0xFF.
		byte byTemp = (byte)sbTemp;
		byte[] bytTemp = { byTemp };

		return bytTemp;
	}

	private byte[] _CharToBytes(object valueObj)
	{
		return BitConverter.GetBytes((char)valueObj);
	}

	private byte[] _FloatToBytes(object valueObj)
	{
		return BitConverter.GetBytes((float)valueObj);
	}

	private byte[] _DoubleToBytes(object valueObj)
	{
		return BitConverter.GetBytes((double)valueObj);
	}

	private byte[] _ShortToBytes(object valueObj)
	{
		return BitConverter.GetBytes((short)valueObj);
	}

	private byte[] _IntToBytes(object valueObj)
	{
		return BitConverter.GetBytes((int)valueObj);
	}

	private byte[] _LongToBytes(object valueObj)
	{
		return BitConverter.GetBytes((long)valueObj);
	}

	private byte[] _UShortToBytes(object valueObj)
	{
		return BitConverter.GetBytes((ushort)valueObj);
	}

	private byte[] _UIntToBytes(object valueObj)
	{
		return BitConverter.GetBytes((uint)valueObj);
	}

	private byte[] _ULongToBytes(object valueObj)
	{
		return BitConverter.GetBytes((ulong)valueObj);
	}	

	private void _RegisterValueToBytesFucntion()
	{
		m_dicValueToBytesFunctions.Add(typeof(bool), _BoolToBytes);
		m_dicValueToBytesFunctions.Add(typeof(byte), _ByteToBytes);
		m_dicValueToBytesFunctions.Add(typeof(sbyte), _SByteToBytes);
		m_dicValueToBytesFunctions.Add(typeof(char), _CharToBytes);
		m_dicValueToBytesFunctions.Add(typeof(float), _FloatToBytes);
		m_dicValueToBytesFunctions.Add(typeof(double), _DoubleToBytes);
		m_dicValueToBytesFunctions.Add(typeof(short), _ShortToBytes);
		m_dicValueToBytesFunctions.Add(typeof(int), _IntToBytes);
		m_dicValueToBytesFunctions.Add(typeof(long), _LongToBytes);
		m_dicValueToBytesFunctions.Add(typeof(ushort), _UShortToBytes);
		m_dicValueToBytesFunctions.Add(typeof(uint), _UIntToBytes);
		m_dicValueToBytesFunctions.Add(typeof(ulong), _ULongToBytes);
		m_dicValueToBytesFunctions.Add(typeof(string), _StringToBytes);	
	}

	//- Value To Bytes
	public byte[] ValueToBytes(object valueObj)
	{
		// valueObj must not be null, since GetType is called on it; PmPacketConverter substitutes
		// string.Empty for null strings before calling here.
		Type valueType = valueObj.GetType();
		if(m_dicValueToBytesFunctions.ContainsKey(valueType) == false)
			throw new System.NotSupportedException(string.Format("[ValueToBytes] Not Supported Type : {0}", valueType.ToString()));

		// Dispatch uses the runtime type, so a boxed int 1 goes to _IntToBytes and becomes 01 00
		// 00 00 on a little-endian machine.
		return m_dicValueToBytesFunctions[valueType](valueObj);
	}
	
}

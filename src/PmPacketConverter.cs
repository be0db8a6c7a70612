/*
 * Converts packet objects to and from byte arrays by reflecting over the public instance fields
 * each type declares, recursing into nested classes, structs and arrays. _GetConvertType
 * classifies every value first. Strings, primitives and enums go through PmValueConverter,
 * IPacketSerializable types write and read themselves through PacketSerializer and
 * PacketDeserializer, and arrays carry an Int32 count. Writing appends to a PmBytesList. Reading
 * moves one PmBufferInfo cursor, passed by ref, so each nested read continues where the previous
 * one stopped, and both directions depend on GetFields returning the same fields in the same
 * order.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security;

public class PmPacketConverter : Singleton<PmPacketConverter>
{	

	/// <summary>
	/// Wire categories chosen by _GetConvertType; None arises only for a null type with no "String"
	/// field name, and no switch handles it, so such a value is neither written nor read.
	/// </summary>
	private enum eConvertType
	{
		Class,
		Struct,
		Array,
		Value,
		SerializeInterface,
		String,
		None
	}

	/// <summary>
	/// Read cursor over a shared buffer; as a struct it must be passed by ref, otherwise the
	/// consumed length recorded by callees is lost.
	/// </summary>
	private struct PmBufferInfo
	{
		byte[] m_bytBuffer;
		int m_nStartIndex;
		int m_nReadLength;

		public PmBufferInfo(byte[] bytDatas, int nStartIndex)
		{
			m_bytBuffer = bytDatas;
			m_nStartIndex = nStartIndex;
			m_nReadLength = 0;
		}

		public byte[] Buffer { get { return m_bytBuffer; } }
		public int StartIndex { get { return m_nStartIndex; } }
		public int ReadLength { get { return m_nReadLength; } }
		/// <summary>
		/// Absolute read position, e.g. start 10 after 6 bytes read gives 16.
		/// </summary>
		public int CurrentIndex { get { return m_nStartIndex + m_nReadLength; } }

		public void AppendReadLength(int nReadLength)
		{
			m_nReadLength += nReadLength;
		}		
	}
	
	/// <summary>
	/// Private, so other code cannot create instances with new.
	/// </summary>
	private PmPacketConverter()
	{
		
	}

	/// <summary>
	/// Cached for the IsAssignableFrom checks in _GetConvertType and BytesToPacket(Type[]).
	/// </summary>
	private static System.Type m_PacketSerializeType = typeof(IPacketSerializable);
	private static System.Type m_PacketHelperType = typeof(PacketHelper);

	//================================================================================//
	//	To Bytes																	  //
	//================================================================================//

	public byte[] PacketToBytes(object objPacket)
	{
		PmBytesList pmBytesList = new PmBytesList(128);
		_PacketToByteHelper(objPacket, pmBytesList);
		return pmBytesList.GetByteArray();
	}

	/// <summary>
	/// Packets are concatenated with no separators or type tags, so the reader must request the
	/// same types in the same order.
	/// </summary>
	public byte[] PacketToBytes(params object[] objPackets)
	{
		PmBytesList pmBytesList = new PmBytesList(512);
		foreach(object objPacket in objPackets)
		{
			_PacketToByteHelper(objPacket, pmBytesList);
		}	

		return pmBytesList.GetByteArray();
	}

	/// <summary>
	/// fieldName lets a null string field still be classified as String, because a null value has
	/// no runtime type; any other null value lands in None and writes nothing.
	/// </summary>
	private void _PacketToByteHelper(object objValue, PmBytesList byteList, string fieldName = "")
	{
		Type valueType = null;
		if(null != objValue)
			valueType = objValue.GetType();

		switch(_GetConvertType(valueType, fieldName))
		{
		case eConvertType.Class :
		case eConvertType.Struct :
			_PacketToByteHelper_ClassOrStruct(objValue, byteList);
			break;

		case eConvertType.Array :
			_PacketToByteHelper_Array((Array)objValue, byteList, valueType.GetElementType());
			break;

		case eConvertType.String :
			if(objValue == null)
				objValue = string.Empty;

			byteList.Append(Singleton<PmValueConverter>.Instance.ValueToBytes(objValue));
			break;

		case eConvertType.Value :
			byteList.Append(Singleton<PmValueConverter>.Instance.ValueToBytes(objValue));
			break;
			
		case eConvertType.SerializeInterface :
			_PacketTobyteHelper_SerializeInterface(objValue, byteList);
			break;
		}
	}

	private void _PacketToByteHelper_Array(Array objArray, PmBytesList byteList, Type elementType)
	{
		if(null == objArray)
			return;

		// object[] arrays get no count prefix, while _BytesToPacketHelper_Array always reads one.
		if(elementType != typeof(object))
			byteList.Append(BitConverter.GetBytes(objArray.Length));

		foreach(object objElement in objArray)
		{
			_PacketToByteHelper(objElement, byteList);
		}
	}

	private void _PacketToByteHelper_ClassOrStruct(object objClassOrStruct, PmBytesList byteList)
	{
		if(null == objClassOrStruct)
			return;

		Type classOrStructType = objClassOrStruct.GetType();

		//Field Infos
		FieldInfo[] members = classOrStructType.GetFields(BindingFlags.Public |
														  BindingFlags.Instance |
														  BindingFlags.DeclaredOnly);
		
		object value = null;
		foreach(FieldInfo member in members)
		{
			// [NonSerialized] fields are skipped here and on the read side alike.
			if(member.IsNotSerialized)
				continue;

			value = member.GetValue(objClassOrStruct);

			// A null array becomes an empty one so a zero count is still written, and a null class
			// field becomes an uninitialized instance whose default fields are written, keeping
			// the byte layout the same as for a populated object.
			if(null == value && member.FieldType.IsArray)
				value = Array.CreateInstance(member.FieldType.GetElementType(), 0);
			else if(null == value && _GetConvertType(member.FieldType) == eConvertType.Class)
				value = FormatterServices.GetUninitializedObject(member.FieldType);

			_PacketToByteHelper(value, byteList, member.FieldType.Name);
		}
	}

	private void _PacketTobyteHelper_SerializeInterface(object objValue, PmBytesList byteList)
	{
		if(null == objValue)
			return;

		// The object writes its own bytes, appended with no length prefix; reading relies on the
		// deserializer advancing its PacketHelper to find the end.
		PacketSerializer kPacketSerializer = new PacketSerializer();
		((IPacketSerializable)objValue).PacketSerialize(kPacketSerializer);
		byteList.Append(kPacketSerializer.GetBytes());		
	}

	//================================================================================//
	//	From Bytes																	  //
	//================================================================================//

	public _T BytesToPacket<_T>(byte[] bytDatas, int nStartIndex)
	{
		// Convenience overload that discards the consumed byte count.
		int nReadLength = 0;
		return BytesToPacket<_T>(bytDatas, nStartIndex, ref nReadLength);
	}

	public _T BytesToPacket<_T>(byte[] bytDatas, int nStartIndex, ref int nReadLength)
	{
		// Types classified as SerializeInterface or None have no case here, so the result stays
		// default(_T).
		_T tPacket = default(_T);
		Type packetType = typeof(_T);

		switch(_GetConvertType(packetType))
		{
		case eConvertType.Class :
		case eConvertType.Struct :
			PmBufferInfo bufferInfo = new PmBufferInfo(bytDatas, nStartIndex);
			tPacket = (_T)_BytesToPacketHelper_ClassOrStruct(packetType, ref bufferInfo);
			nReadLength = bufferInfo.ReadLength;
			break;

		case eConvertType.Array :
			PmBufferInfo arrayBufferInfo = new PmBufferInfo(bytDatas, nStartIndex);
			// Going through object is needed because an Array cannot be cast straight to the
			// generic parameter.
			tPacket = (_T)(object)_BytesToPacketHelper_Array(packetType.GetElementType(), ref arrayBufferInfo);
			nReadLength = arrayBufferInfo.ReadLength;
			break;

		case eConvertType.Value :
			int nConvertReadLength = 0;
			tPacket = (_T)Singleton<PmValueConverter>.Instance.BytesToValue(packetType, bytDatas, nStartIndex, ref nConvertReadLength);
			nReadLength = nConvertReadLength;
			break;

		case eConvertType.String :
			int nStringConvertReadLength = 0;
			tPacket = (_T)Singleton<PmValueConverter>.Instance.BytesToValue(typeof(string), bytDatas, nStartIndex, ref nStringConvertReadLength);
			nReadLength = nStringConvertReadLength;
			break;
		}

		return tPacket;
	}

	/// <summary>
	/// Decodes a parameter list in order: IPacketSerializable types read through a deserializer on
	/// the helper, a PacketHelper slot receives the helper itself without consuming bytes, and all
	/// other types are decoded at the helper's current start index.
	/// </summary>
	public object[] BytesToPacket(Type[] packetTypes, PacketHelper kPacketHelper)
	{
		List<object> listPackets = new List<object>();		

		int nReadLength = 0;
		foreach(Type packetType in packetTypes)
		{
			if(m_PacketSerializeType.IsAssignableFrom(packetType))
			{
				//+ IPacketSerializable Type
				object objPacket = FormatterServices.GetUninitializedObject(packetType);
				PacketDeserializer kDeserializer = new PacketDeserializer(kPacketHelper);				

				((IPacketSerializable)objPacket).PacketDeserialize(kDeserializer);

				listPackets.Add(objPacket);


			}
			else if(packetType == m_PacketHelperType)
			{
				//+ PacketHelper
				listPackets.Add(kPacketHelper);
			}
			else
			{
				//+ Packet Type
				object objPacket = BytesToPacket(packetType, kPacketHelper.m_bytDatas, kPacketHelper.m_nStartIndex, ref nReadLength);
				listPackets.Add(objPacket);

				// The next iteration reads from m_nStartIndex again, so this call must move the
				// helper past the value just decoded.
				kPacketHelper.AddReadSize(nReadLength);
			}
		}

		return listPackets.ToArray();
	}

	/// <summary>
	/// Runtime-type counterpart of the generic overload, with the same cases and the same
	/// SerializeInterface gap.
	/// </summary>
	public object BytesToPacket(Type packetType, byte[] bytDatas, int nStartIndex, ref int nReadLength)
	{
		object objPacket = null;		

		switch(_GetConvertType(packetType))
		{
		case eConvertType.Class :
		case eConvertType.Struct :
			PmBufferInfo bufferInfo = new PmBufferInfo(bytDatas, nStartIndex);
			objPacket = _BytesToPacketHelper_ClassOrStruct(packetType, ref bufferInfo);
			nReadLength = bufferInfo.ReadLength;
			break;

		case eConvertType.Array :
			PmBufferInfo arrayBufferInfo = new PmBufferInfo(bytDatas, nStartIndex);
			objPacket = _BytesToPacketHelper_Array(packetType.GetElementType(), ref arrayBufferInfo);
			nReadLength = arrayBufferInfo.ReadLength;
			break;

		case eConvertType.Value :			
			int nConvertReadLength = 0;
			objPacket = Singleton<PmValueConverter>.Instance.BytesToValue(packetType, bytDatas, nStartIndex, ref nConvertReadLength);
			nReadLength = nConvertReadLength;
			break;

		case eConvertType.String :			
			int nStringConvertReadLength = 0;
			objPacket = Singleton<PmValueConverter>.Instance.BytesToValue(typeof(string), bytDatas, nStartIndex, ref nStringConvertReadLength);
			nReadLength = nStringConvertReadLength;
			break;
		}

		return objPacket;
	}

	private object _BytesToPacketHelper_ClassOrStruct(Type cosType, ref PmBufferInfo kBufferInfo)
	{
		// No constructor or field initializer runs, so skipped [NonSerialized] fields keep zero or
		// null defaults.
		object cosObject = FormatterServices.GetUninitializedObject(cosType);
		FieldInfo[] members = cosType.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

		// Shared out-value, overwritten by every PmValueConverter call before it is appended.
		int nConvertLength = 0;
		object objMemberValue = null;
		Type fieldType = null;
		foreach(FieldInfo member in members)
		{
			if(member.IsNotSerialized)
				continue;

			fieldType = member.FieldType;
			switch(_GetConvertType(fieldType))
			{
			case eConvertType.String :
				//- String
				objMemberValue = Singleton<PmValueConverter>.Instance.BytesToValue(typeof(string), kBufferInfo.Buffer, kBufferInfo.CurrentIndex, ref nConvertLength);
				kBufferInfo.AppendReadLength(nConvertLength);
				break;

			case eConvertType.Class :	
			case eConvertType.Struct :	
				//- Class, Struct
				objMemberValue = _BytesToPacketHelper_ClassOrStruct(fieldType, ref kBufferInfo);
				break;
				
			case eConvertType.Array :
				//- Array
				objMemberValue = _BytesToPacketHelper_Array(fieldType.GetElementType(), ref kBufferInfo);
				break;

			case eConvertType.SerializeInterface :
				//- IPacketSerializable
				objMemberValue = _BytesToPacketHelper_SerializeInterface(fieldType, ref kBufferInfo);
				break;

			case eConvertType.Value :		
				//- Value
				objMemberValue = Singleton<PmValueConverter>.Instance.BytesToValue(fieldType, kBufferInfo.Buffer, kBufferInfo.CurrentIndex, ref nConvertLength);
				kBufferInfo.AppendReadLength(nConvertLength);				
				break;
			}			

			// cosObject is a boxed reference even for structs, so SetValue updates the box that is
			// returned.
			member.SetValue(cosObject, objMemberValue);
		}

		return cosObject;
	}

	private Array _BytesToPacketHelper_Array(Type elementType, ref PmBufferInfo kBufferInfo)
	{
		// Every array is preceded by its 4-byte element count, matching the writer's prefix.
		int arrayLength = System.BitConverter.ToInt32(kBufferInfo.Buffer, kBufferInfo.CurrentIndex);
		kBufferInfo.AppendReadLength(4);

		// Rejects negative counts and counts larger than the bytes left, e.g. buffer length 100
		// with the cursor at 24 allows at most 76.
		if(arrayLength < 0 || arrayLength > kBufferInfo.Buffer.Length - kBufferInfo.CurrentIndex)
			throw new System.InvalidOperationException(string.Format("[BytesToPacket] Array Length Is Wrong : {0}", arrayLength));

		Array elementArray = Array.CreateInstance(elementType, arrayLength);
		object elementValue = null;
		int nConvertLength = 0;

		for(int i = 0; i < arrayLength; i++)
		{
			// Element kinds mirror the field kinds in _BytesToPacketHelper_ClassOrStruct, reading
			// each element at the advancing cursor.
			switch(_GetConvertType(elementType))
			{
			case eConvertType.String :
				elementValue = Singleton<PmValueConverter>.Instance.BytesToValue(typeof(string), kBufferInfo.Buffer, kBufferInfo.CurrentIndex, ref nConvertLength);
				kBufferInfo.AppendReadLength(nConvertLength);
				break;

			case eConvertType.Class :	
			case eConvertType.Struct :
				elementValue = _BytesToPacketHelper_ClassOrStruct(elementType, ref kBufferInfo);
				break;

			case eConvertType.SerializeInterface :
				elementValue = _BytesToPacketHelper_SerializeInterface(elementType, ref kBufferInfo);
				break;
				
			case eConvertType.Value :		
				elementValue = Singleton<PmValueConverter>.Instance.BytesToValue(elementType, kBufferInfo.Buffer, kBufferInfo.CurrentIndex, ref nConvertLength);
				kBufferInfo.AppendReadLength(nConvertLength);
				break;
			}

			elementArray.SetValue(elementValue, i);
		}

		return elementArray;
	}

	/// <summary>
	/// The object reads through a temporary PacketHelper that starts at the cursor; the
	/// deserializer moves the helper's m_nStartIndex, and the difference is the number of bytes
	/// consumed.
	/// </summary>
	private object _BytesToPacketHelper_SerializeInterface(Type serializeType, ref PmBufferInfo kBufferInfo)
	{
		PacketHelper kPacketHelper = new PacketHelper();
		kPacketHelper.m_bytDatas = kBufferInfo.Buffer;
		kPacketHelper.m_nStartIndex = kBufferInfo.CurrentIndex;

		object objPacket = FormatterServices.GetUninitializedObject(serializeType);
		((IPacketSerializable)objPacket).PacketDeserialize(new PacketDeserializer(kPacketHelper));

		// E.g. cursor at 40 and helper ending at 52 appends 12.
		kBufferInfo.AppendReadLength(kPacketHelper.m_nStartIndex - kBufferInfo.CurrentIndex);
		return objPacket;
	}

	/// <summary>
	/// Order matters: string is tested before Class because string is a class, and
	/// IPacketSerializable before Array or Class so such types use their own methods; the String
	/// test compares only the simple type name.
	/// </summary>
	private eConvertType _GetConvertType(Type objType, string fieldName = "")
	{
		if(fieldName == "String" || (objType != null && objType.Name == "String"))
		{
			return eConvertType.String;
		}
		
		if(objType == null)
			return eConvertType.None;

		if(m_PacketSerializeType.IsAssignableFrom(objType))
			return eConvertType.SerializeInterface;

		if(objType.IsArray)
			return eConvertType.Array;

		if(objType.IsClass)
			return eConvertType.Class;

		// Non-primitive, non-enum value types such as decimal or DateTime count as Struct and are
		// split into their public fields, while enums and primitives fall through to Value.
		if(objType.IsValueType)
		{
			if(!objType.IsEnum && !objType.IsPrimitive)
				return eConvertType.Struct;
		}		

		return eConvertType.Value;
	}

}

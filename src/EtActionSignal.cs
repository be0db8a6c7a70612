/*
 * Describes one timed signal loaded from an XML element. LoadSignal reads its frame range and
 * flags, builds a signal structure by name, and fills that structure's public fields from Value
 * children. It does the same for an optional shared structure from SharedValue children. Every
 * parsed value is also kept in one name-keyed dictionary, which later entries use to look up array
 * lengths. At run time callers set currentActionBase, and CheckSignal then tells whether the
 * signal fires between two frame times; ignore flags and backed-up field values are kept per
 * action base, so each can be switched and restored on its own.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;

public class EtActionSignal : System.IComparable
{
	private ISignalStructure m_SignalStructure;
	private ISignalStructure m_SharedSignalStructure;

	/// <summary>
	/// Values from both Value and SharedValue children go into this one dictionary by attribute
	/// name, so a name used in both fails on the second Add. Integer entries here also serve as
	/// array lengths for later entries.
	/// </summary>
	private Dictionary<string, object> m_DicValue = new Dictionary<string, object>();

	/// <summary>
	/// Per action base, the field values captured by BackupTempValue, which ResetTempValue writes
	/// back and then empties.
	/// </summary>
	private Dictionary<EtActionBase, List<TempValueInfo>> m_DicTempValue = new Dictionary<EtActionBase, List<TempValueInfo>>();


	/// <summary>
	/// Ignore flags per action base; an action base with no entry counts as not ignored.
	/// </summary>
	private Dictionary<EtActionBase, bool> m_DicIgnore = new Dictionary<EtActionBase, bool>();



	public EtActionSignal()
	{

	}

	public string SignalName { get; set; }
	public short SignalListArrayIndex { get; set; }
	public short StartFrame { get; set; }
	public short EndFrame { get; set; }
	public byte Order { get; set; }
	public bool FixedFrameCheck { get; set; }
	public string SharedSignal { get; set; }
	public short GroupID { get; set; }
	public string Nick { get; set; }
	public int hashCode { get; set; }

	public bool IsIgnore(EtActionBase actionBase)
	{
		if (actionBase == null)
		{
			return false;
		}

		if (m_DicIgnore.ContainsKey(actionBase) == false)
		{
			return false;
		}

		return m_DicIgnore[actionBase];
	}

	/// <summary>
	/// Adds the flag or overwrites an existing one; a null action base is skipped without effect.
	/// </summary>
	public void IsIgnore(EtActionBase actionBase, bool ignore)
	{
		if (actionBase == null)
		{
			return;
		}

		if (m_DicIgnore.ContainsKey(actionBase) == false)
		{
			m_DicIgnore.Add(actionBase, ignore);
		}
		else
		{
			m_DicIgnore[actionBase] = ignore;
		}
	}

	/// <summary>
	/// Key for all per-action-base state: CheckSignal, BackupTempValue and ResetTempValue act on
	/// whatever is set here, and the last two do nothing while it is null.
	/// </summary>
	public EtActionBase currentActionBase;
	/// <summary>
	/// Raised by BackupTempValue when autoClear is true; nothing in this class lowers it.
	/// </summary>
	public bool modifyTempValue;

	/// <summary>
	/// Returns typeof(object) rather than null when no structure was loaded.
	/// </summary>
	public Type GetSignalStructureType()
	{
		if (m_SignalStructure == null)
		{
			return typeof(System.Object);
		}
		return m_SignalStructure.GetType();
	}

	public Type GetSharedSignalStructureType()
	{
		if (m_SharedSignalStructure == null)
		{
			return typeof(System.Object);
		}
		return m_SharedSignalStructure.GetType();
	}

	/// <summary>
	/// Unchecked cast, so it throws InvalidCastException if the loaded structure is not a T.
	/// </summary>
	public T GetSignalStructure<T>() where T : ISignalStructure
	{
		return (T)m_SignalStructure;
	}

	public T GetSharedSignalStructure<T>() where T : ISignalStructure
	{
		return (T)m_SharedSignalStructure;
	}

	/// <summary>
	/// Assigning through the protected setter has no effect, and reads always return the dictionary
	/// that InsertValue fills.
	/// </summary>
	public Dictionary<string, object> Value
	{
		get
		{
			return m_DicValue;
		}
		protected set
		{
		}
	}

	/// <summary>
	/// One captured value. An index of -1 means the whole field; any other index means that element
	/// of the array held in the field.
	/// </summary>
	private class TempValueInfo
	{
		public FieldInfo fieldInfo;
		public object obj;
		public int index;
		public object Value;
	}

	/// <summary>
	/// Reads the value now in obj's field, or in one array element of it, and appends it to
	/// currentActionBase's list, so backups are kept in call order.
	/// </summary>
	public void BackupTempValue(FieldInfo fieldInfo, object obj, int index, bool autoClear = true)
	{
		if (currentActionBase == null)
		{
			return;
		}

		TempValueInfo info = new TempValueInfo();
		info.fieldInfo = fieldInfo;
		info.obj = obj;
		info.index = index;

		if (info.index == -1)
		{
			info.Value = info.fieldInfo.GetValue(info.obj);
		}
		else
		{
			object value = info.fieldInfo.GetValue(info.obj);
			System.Array array = (System.Array)value;
			info.Value = array.GetValue(info.index);
		}

		if (m_DicTempValue.ContainsKey(currentActionBase) == false)
		{
			m_DicTempValue.Add(currentActionBase, new List<TempValueInfo>());
		}

		m_DicTempValue[currentActionBase].Add(info);

		if (autoClear)
		{
			modifyTempValue = true;
		}
	}

	/// <summary>
	/// Writes every backed-up value back in the order it was captured, then empties the list, so a
	/// second call restores nothing. If one field was backed up twice, the later backup's value is
	/// the one left in place.
	/// </summary>
	public void ResetTempValue()
	{
		if (currentActionBase == null)
		{
			return;
		}
		
		if (m_DicTempValue.ContainsKey(currentActionBase) == false)
		{
			return;
		}

		List<TempValueInfo> tempValue = m_DicTempValue[currentActionBase];
		foreach(TempValueInfo info in tempValue)
		{
			if (info.index == -1)
			{
				info.fieldInfo.SetValue(info.obj, info.Value);
			}
			else
			{
				// The array is fetched from the field again, so the element is written into
				// whichever array the field holds now.
				object value = info.fieldInfo.GetValue(info.obj);
				System.Array array = (System.Array)value;
				array.SetValue(info.Value, info.index);
			}
		}

		tempValue.Clear();
	}

	/// <summary>
	/// Removing the entry makes IsIgnore report false again for this action base.
	/// </summary>
	public void ResetIgnore(EtActionBase actionBase)
	{
		if (m_DicIgnore.ContainsKey(actionBase))
		{
			m_DicIgnore.Remove(actionBase);
		}
	}

	/// <summary>
	/// Sorts by Order ascending, then by StartFrame descending: with equal Order, a signal starting
	/// at frame 10 sorts before one starting at frame 3.
	/// </summary>
	public int CompareTo(object obj)
	{
		EtActionSignal signal = obj as EtActionSignal;

		if (this.Order < signal.Order)
		{
			return -1;
		}
		else if (this.Order > signal.Order)
		{
			return 1;
		}
		else if (this.StartFrame < signal.StartFrame)
		{
			return 1;
		}
		else if (this.StartFrame > signal.StartFrame)
		{
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// Returns false when any required attribute (Name, StartFrame, EndFrame, Order or
	/// FixedFrameCheck) is missing or unparsable, because the null attribute or failed Convert
	/// throws into the catch below. Properties set before the failure keep their new values.
	/// </summary>
	public bool LoadSignal(XmlElement SignalElement)
	{
		try
		{

			this.SignalName = SignalElement.Attributes["Name"].Value;
			this.StartFrame = System.Convert.ToInt16(SignalElement.Attributes["StartFrame"].Value);
			this.EndFrame = System.Convert.ToInt16(SignalElement.Attributes["EndFrame"].Value);

			this.Order = System.Convert.ToByte(SignalElement.Attributes["Order"].Value);

			this.FixedFrameCheck = System.Convert.ToBoolean(SignalElement.Attributes["FixedFrameCheck"].Value);

			// Optional attributes fall back to None, 0 and an empty string.
			if (SignalElement.HasAttribute("SharedSignal"))
			{
				this.SharedSignal = SignalElement.Attributes["SharedSignal"].Value;
			}
			else
			{
				this.SharedSignal = "None";
			}

			if (SignalElement.HasAttribute("GroupID"))
			{
				this.GroupID = System.Convert.ToInt16(SignalElement.Attributes["GroupID"].Value);
			}
			else
			{
				this.GroupID = 0;
			}

			if (SignalElement.HasAttribute("Nick"))
			{
				this.Nick = SignalElement.Attributes["Nick"].Value;
			}
			else
			{
				this.Nick = string.Empty;
			}

			m_SignalStructure = ISignalStructure.CreateSignalStructure(this.SignalName);

			// GetElementsByTagName searches all descendants, not only direct children.
			foreach (XmlNode node in SignalElement.GetElementsByTagName("Value"))
			{
				XmlElement ValueElement = (XmlElement)node;

				// Each Value element needs a Type attribute plus the value attribute itself; any
				// other element is logged and skipped.
				if (ValueElement.HasAttribute("Type") == false || ValueElement.Attributes.Count < 2)
				{
					Debug.LogWarning("시그널의 속성을 읽어들일 수 없습니다.");
					continue;
				}

				// The first attribute is taken as both name and value, so the value attribute must
				// come before Type in the XML. That name is also the dictionary key and, with
				// hyphens turned into underscores, the field name.
				string szName = ValueElement.Attributes[0].Name;
				string szValue = ValueElement.Attributes[0].Value;
				string szType = ValueElement.Attributes["Type"].Value;
				string szCustomValue = ValueElement.HasAttribute("Custom") ? ValueElement.Attributes["Custom"].Value : string.Empty;
				string szArray = ValueElement.HasAttribute("Array") ? ValueElement.Attributes["Array"].Value : string.Empty;

				// Failures for Type object are not logged here, though the SharedValue loop below
				// does log them.
				if (InsertValue(szValue, szName, szType, szCustomValue, szArray, m_SignalStructure) == false && szType.ToLower() != "object")
				{
					Debug.LogWarning(szValue + ", " +  szName + ", " + szType + ", " + szCustomValue);
				}
				continue;
			}

			if (string.IsNullOrEmpty(SharedSignal) == false && this.SharedSignal != "None")
			{
				m_SharedSignalStructure = ISignalStructure.CreateSignalStructure(this.SharedSignal);
				// If no shared structure can be made, loading still counts as a success and
				// SharedValue children are not read.
				if (m_SharedSignalStructure == null)
				{
					return true;
				}

				foreach (XmlNode node in SignalElement.GetElementsByTagName("SharedValue"))
				{
					XmlElement ValueElement = (XmlElement)node;

					if (ValueElement.HasAttribute("Type") == false || ValueElement.Attributes.Count < 2)
					{
						Debug.LogWarning("시그널의 속성을 읽어들일 수 없습니다.");
						continue;
					}

					string szName = ValueElement.Attributes[0].Name;
					string szValue = ValueElement.Attributes[0].Value;
					string szType = ValueElement.Attributes["Type"].Value;
					string szCustomValue = ValueElement.HasAttribute("Custom") ? ValueElement.Attributes["Custom"].Value : string.Empty;
					string szArray = ValueElement.HasAttribute("Array") ? ValueElement.Attributes["Array"].Value : string.Empty;

					if (InsertValue(szValue, szName, szType, szCustomValue, szArray, m_SharedSignalStructure) == false)
					{
						Debug.LogWarning(szValue + ", " + szName + ", " + szType + ", " + szCustomValue);
					}
					continue;
				}
			}

		}
		catch
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Parses szValue according to szType, stores it in m_DicValue under szName, and copies it into
	/// currentStructure's matching public field. Returns false on an unknown scalar type or on any
	/// exception, such as a bad number, a missing key or a duplicate name.
	/// </summary>
	private bool InsertValue(string szValue, string szName, string szType, string szCustomValue, string szArray, ISignalStructure currentStructure)
	{
		object value = null;

		try
		{
			int iArrayCount = 0;
			// The array form applies only when szArray names an entry already loaded. That entry
			// must hold a boxed int, otherwise the cast throws and the call returns false. If
			// szArray names nothing loaded yet, the value is parsed as a scalar instead.
			if (string.IsNullOrEmpty(szArray) == false && m_DicValue.ContainsKey(szArray))
			{
				iArrayCount = (int)m_DicValue[szArray];

				// Elements are separated by '|': count 3 with type int and value 1|2|3 gives
				// int[]{1,2,3}. Fewer pieces than the count throws, and extra pieces are ignored.
				string[] splitValues = szValue.Split('|');

				// In the array form an unknown type leaves value null, and that null is still
				// stored and assigned.
				switch (szType.ToLower())
				{
				case "int":
					value = new int[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((int[])value)[i] = System.Convert.ToInt32(splitValues[i]);
					}
					break;
				case "intminmax":
					value = new int[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((int[])value)[i] = System.Convert.ToInt32(splitValues[i]);
					}
					break;
				case "float":
					value = new float[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((float[])value)[i] = System.Convert.ToSingle(splitValues[i]);
					}
					break;
				case "floatminmax":
					value = new float[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((float[])value)[i] = System.Convert.ToSingle(splitValues[i]);
					}
					break;
				case "bool":
					value = new bool[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((bool[])value)[i] = System.Convert.ToBoolean(splitValues[i]);
					}
					break;
				case "boolean":
					value = new bool[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((bool[])value)[i] = System.Convert.ToBoolean(splitValues[i]);
					}
					break;
				case "string":
					value = new string[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((string[])value)[i] = splitValues[i];
					}
					break;
				case "stringtoint":
					System.Collections.Generic.Dictionary<string, int> dicID = new System.Collections.Generic.Dictionary<string, int>();
					// Custom holds name=number pairs separated by ';', such as A=1;B=2. Pieces
					// without '=' are skipped, and a repeated name throws.
					string[] szDic = szCustomValue.Split(';');

					foreach (string szTemp in szDic)
					{
						string[] splitValue = szTemp.Split('=');

						if (splitValue.Length < 2)
						{
							continue;
						}

						dicID.Add(splitValue[0], System.Convert.ToInt32(splitValue[1]));
					}

					// Each element is looked up by name, so with A=1;B=2 the value A|B gives
					// {1,2}; an unknown name throws.
					value = new int[iArrayCount];
					for (int i = 0; i < iArrayCount; ++i)
					{
						((int[])value)[i] = dicID[splitValues[i]];
					}
					break;
				case "vector2":
					value = new UnityEngine.Vector2[iArrayCount];
					// vTemp lives outside the loop, so an element without exactly two components
					// repeats the previous element's vector, or zero for the first element.
					UnityEngine.Vector2 vTemp = UnityEngine.Vector2.zero;
					for (int i = 0; i < iArrayCount; ++i)
					{
						string[] splitPos = splitValues[i].Split(',');
						if (splitPos.Length == 2)
						{
							vTemp = new UnityEngine.Vector2((float)System.Convert.ToDouble(splitPos[0]), (float)System.Convert.ToDouble(splitPos[1]));
						}
						((UnityEngine.Vector2[])value)[i] = vTemp;
					}
					break;
				case "vector3":
					value = new UnityEngine.Vector3[iArrayCount];
					UnityEngine.Vector3 vTemp2 = UnityEngine.Vector3.zero;

					for (int i = 0; i < iArrayCount; ++i)
					{
						string[] splitPos = splitValues[i].Split(',');
						if (splitPos.Length == 3)
						{
							vTemp2 = new UnityEngine.Vector3((float)System.Convert.ToDouble(splitPos[0]), (float)System.Convert.ToDouble(splitPos[1]), (float)System.Convert.ToDouble(splitPos[2]));
						}
						((UnityEngine.Vector3[])value)[i] = vTemp2;
					}
					break;
				case "vector4":
					value = new UnityEngine.Vector4[iArrayCount];
					UnityEngine.Vector4 vTemp3 = UnityEngine.Vector4.zero;

					for (int i = 0; i < iArrayCount; ++i)
					{
						string[] splitPos = splitValues[i].Split(',');
						if (splitPos.Length == 4)
						{
							vTemp3 = new UnityEngine.Vector4((float)System.Convert.ToDouble(splitPos[0]), (float)System.Convert.ToDouble(splitPos[1]), (float)System.Convert.ToDouble(splitPos[2]), (float)System.Convert.ToDouble(splitPos[3]));
						}
						((UnityEngine.Vector4[])value)[i] = vTemp3;
					}
					break;
				case "color":
					value = new UnityEngine.Color[iArrayCount];
					// As with the vectors, a malformed element repeats the previous colour,
					// starting from white.
					UnityEngine.Color cTemp = UnityEngine.Color.white;

					for (int i = 0; i < iArrayCount; ++i)
					{
						string[] splitPos = splitValues[i].Split(',');
						if (splitPos.Length == 4)
						{
							cTemp = new UnityEngine.Color((float)System.Convert.ToDouble(splitPos[0]), (float)System.Convert.ToDouble(splitPos[1]), (float)System.Convert.ToDouble(splitPos[2]), (float)System.Convert.ToDouble(splitPos[3]));
						}
						((UnityEngine.Color[])value)[i] = cTemp;
					}
					break;
				case "object":
					// An unrecognised Custom kind leaves value null.
					switch (szCustomValue.ToLower())
					{
					case "gameobject":
						value = new UnityEngine.GameObject[iArrayCount];
						for (int i = 0; i < iArrayCount; ++i)
						{
							((UnityEngine.GameObject[])value)[i] = SundriesFunc.LoadObjectResource<UnityEngine.GameObject>(splitValues[i]);
						}
						break;
					case "textasset":
						// An object array is used because an element may end up a string instead
						// of a TextAsset.
						value = new object[iArrayCount];
						for (int i = 0; i < iArrayCount; ++i)
						{
							((object[])value)[i] = SundriesFunc.LoadObjectResource<UnityEngine.TextAsset>(splitValues[i]);
							// If loading fails for a path starting with Assets/Script/, the bare
							// file name is stored instead: Assets/Script/Foo.txt becomes Foo.
							if (((object[])value)[i] == null && splitValues[i].IndexOf("Assets/Script/") == 0)
							{
								((object[])value)[i] = System.IO.Path.GetFileNameWithoutExtension(splitValues[i]);
							}
						}
						break;
					case "texture":
						value = new UnityEngine.Texture[iArrayCount];
						for (int i = 0; i < iArrayCount; ++i)
						{
							((UnityEngine.Texture[])value)[i] = SundriesFunc.LoadObjectResource<UnityEngine.Texture>(splitValues[i]);
						}
						break;
					case "audioclip":
						value = new UnityEngine.AudioClip[iArrayCount];
						for (int i = 0; i < iArrayCount; ++i)
						{
							((UnityEngine.AudioClip[])value)[i] = SundriesFunc.LoadObjectResource<UnityEngine.AudioClip>(splitValues[i]);
						}
						break;
					case "mesh":
						value = new UnityEngine.Mesh[iArrayCount];
						for (int i = 0; i < iArrayCount; ++i)
						{
							((UnityEngine.Mesh[])value)[i] = SundriesFunc.LoadObjectResource<UnityEngine.Mesh>(splitValues[i]);
						}
						break;
					case "material":
						value = new UnityEngine.Material[iArrayCount];
						for (int i = 0; i < iArrayCount; ++i)
						{
							((UnityEngine.Material[])value)[i] = SundriesFunc.LoadObjectResource<UnityEngine.Material>(splitValues[i]);
						}
						break;
					}
					break;
				}
			}
			else
			{
				switch (szType.ToLower())
				{
				case "int":
					value = System.Convert.ToInt32(szValue);
					break;
				case "intminmax":
					value = System.Convert.ToInt32(szValue);
					break;
				// Convert parses with the current culture, so the decimal separator follows the
				// machine's settings.
				case "float":
					value = System.Convert.ToSingle(szValue);
					break;
				case "floatminmax":
					value = System.Convert.ToSingle(szValue);
					break;
				case "bool":
					value = System.Convert.ToBoolean(szValue);
					break;
				case "boolean":
					value = System.Convert.ToBoolean(szValue);
					break;
				case "string":
					value = szValue;
					break;
				case "stringtoint":
					System.Collections.Generic.Dictionary<string, int> dicID = new System.Collections.Generic.Dictionary<string, int>();
					string[] szDic = szCustomValue.Split(';');

					foreach (string szTemp in szDic)
					{
						string[] splitValue = szTemp.Split('=');

						if (splitValue.Length < 2)
						{
							continue;
						}

						dicID.Add(splitValue[0], System.Convert.ToInt32(splitValue[1]));
					}

					// Throws KeyNotFoundException when szValue is not one of the Custom names,
					// which makes the call return false.
					value = dicID[szValue];
					break;
				case "vector2":
					// A value without exactly two comma-separated parts yields zero rather than an
					// error.
					Vector2 v2 = Vector2.zero;
					string[] splitPos = szValue.Split(',');
					if (splitPos.Length == 2)
					{
						v2 = new Vector2((float)System.Convert.ToDouble(splitPos[0]), (float)System.Convert.ToDouble(splitPos[1]));
					}
					value = v2;
					break;
				case "vector3":
					Vector3 v3 = Vector3.zero;
					splitPos = szValue.Split(',');
					if (splitPos.Length == 3)
					{
						v3 = new Vector3((float)System.Convert.ToDouble(splitPos[0]), (float)System.Convert.ToDouble(splitPos[1]), (float)System.Convert.ToDouble(splitPos[2]));
					}
					value = v3;
					break;
				case "vector4":
					Vector4 v4 = Vector4.zero;
					splitPos = szValue.Split(',');
					if (splitPos.Length == 4)
					{
						v4 = new Vector4((float)System.Convert.ToDouble(splitPos[0]), (float)System.Convert.ToDouble(splitPos[1]), (float)System.Convert.ToDouble(splitPos[2]), (float)System.Convert.ToDouble(splitPos[3]));
					}
					value = v4;
					break;
				case "color":
					// The colour stays white when the value lacks four parts.
					Color c = Color.white;
					string[] split = szValue.Split(',');
					if (split.Length == 4)
					{
						c = new Color((float)System.Convert.ToDouble(split[0]), (float)System.Convert.ToDouble(split[1]), (float)System.Convert.ToDouble(split[2]), (float)System.Convert.ToDouble(split[3]));
					}
					value = c;
					break;
				case "object":
					switch (szCustomValue.ToLower())
					{
					case "gameobject":
						// Only this single GameObject load passes the extra true argument.
						value = SundriesFunc.LoadObjectResource<UnityEngine.GameObject>(szValue, true);
						break;
					case "textasset":
						value = SundriesFunc.LoadObjectResource<UnityEngine.TextAsset>(szValue);
						if (value == null && szValue.IndexOf("Assets/Script/") == 0)
						{
							value = System.IO.Path.GetFileNameWithoutExtension(szValue);
						}
						break;
					case "texture":
						value = SundriesFunc.LoadObjectResource<UnityEngine.Texture>(szValue);
						break;
					case "audioclip":
						value = SundriesFunc.LoadObjectResource<UnityEngine.AudioClip>(szValue);
						break;
					case "mesh":
						value = SundriesFunc.LoadObjectResource<UnityEngine.Mesh>(szValue);
						break;
					case "material":
						value = SundriesFunc.LoadObjectResource<UnityEngine.Material>(szValue);
						break;
					}
					break;
				default:
					return false;
				}
			}

			// The dictionary entry is added before the field is set, so a later reflection failure
			// still leaves the value stored. A repeated name throws here, and nothing is assigned.
			m_DicValue.Add(szName, value);

			System.Type type = currentStructure.GetType();
			string szField = szName.Replace("-", "_");
			// GetField with only a name finds public fields only, and a missing field leaves the
			// value just in the dictionary. For example, Move-Speed is written to a field named
			// Move_Speed.
			FieldInfo info = type.GetField(szField);
			if (info != null)
			{
				info.SetValue(currentStructure, value);
			}
		}
		catch
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Decides whether the signal fires as time moves from fPrev to fCur, checking
	/// currentActionBase's ignore flag first.
	/// </summary>
	public bool CheckSignal(float fPrev, float fCur)
	{
		if (IsIgnore(currentActionBase))
		{
			return false;
		}

		// The active range is StartFrame inclusive to EndFrame exclusive.
		if (fCur >= StartFrame && fCur < EndFrame)
		{
			// With FixedFrameCheck, a step that stays inside one whole frame does not fire: Start
			// 2, End 5, fPrev 2.3 and fCur 2.7 gives false, while 1.9 to 2.1 gives true. An fCur
			// of exactly 0 inside the range still fires.
			if (FixedFrameCheck == false)
			{
				return true;
			}
			else if((int)fPrev == (int)fCur && fCur != 0.0f)
			{
				return false;
			}
			return true;
		}
		else if (fCur >= EndFrame && fPrev < StartFrame) // 너무 Time이 차이 많이 나면 EndFrame을 거쳐 바로 다음 StartFrame으로 넘어간다. 그래서 시간차이가 많이 나도 수행해 줄 수 있도록 한다.
		{
			// With Start 2 and End 5, fPrev 1 and fCur 6 fire even though neither time lies in the
			// range.
			return true;
		}
		return false;
	}
}

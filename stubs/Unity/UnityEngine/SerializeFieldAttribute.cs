// Stand-in for UnityEngine.SerializeFieldAttribute (Unity 4 API): marks a private field that Instantiate copies.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeFieldAttribute : Attribute
	{
	}
}

// Stand-in for UnityEngine.HideInInspectorAttribute (Unity 4 API): an editor hint, held and not acted on.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspectorAttribute : Attribute
	{
	}
}

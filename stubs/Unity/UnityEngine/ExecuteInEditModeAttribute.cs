// Stand-in for UnityEngine.ExecuteInEditModeAttribute (Unity 4 API): an editor hint, held and not acted on.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditModeAttribute : Attribute
	{
	}
}

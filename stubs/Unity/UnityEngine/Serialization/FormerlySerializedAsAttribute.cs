// Stand-in for UnityEngine.Serialization.FormerlySerializedAsAttribute (Unity API): the type that
// makes `using UnityEngine.Serialization;` resolve; an editor rename hint, not acted on.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName)
		{
		}
	}
}

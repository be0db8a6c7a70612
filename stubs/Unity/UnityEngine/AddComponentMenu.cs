// Stand-in for UnityEngine.AddComponentMenu (Unity 4 API): an editor menu entry, held and not acted on.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}

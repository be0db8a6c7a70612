// Replacement for PlayMaker's ActionCategoryAttribute (HutongGames.PlayMaker API): the category that
// an action is listed under in the editor's action browser. Held and not acted on.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		readonly string m_Category;

		public ActionCategoryAttribute(string category)
		{
			m_Category = category;
		}
	}
}

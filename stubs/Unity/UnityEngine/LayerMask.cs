// Stand-in for UnityEngine.LayerMask (Unity 4 API): a layer bit mask, with Unity's built-in layer names
// and the game's own user layers.
namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		// Unity's built-in layers, then from 8 the user layers that the game's project settings name
		// (the game asks for them by name); any other name gives -1.
		private static readonly string[] s_BuiltinNames = new string[]
		{
			"Default",
			"TransparentFX",
			"Ignore Raycast",
			null,
			"Water",
			"UI",
			null,
			null,
			"gui",
			"monster",
			"background",
			"prop",
		};

		public int value
		{
			get
			{
				return m_Mask;
			}
			set
			{
				m_Mask = value;
			}
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			if (layerName == null)
			{
				return -1;
			}
			for (int i = 0; i < s_BuiltinNames.Length; i++)
			{
				if (s_BuiltinNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}
	}
}

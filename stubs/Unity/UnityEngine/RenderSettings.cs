// Stand-in for UnityEngine.RenderSettings (Unity 4 API): the scene's lighting settings, kept.
namespace UnityEngine
{
	public static class RenderSettings
	{
		static Color s_AmbientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		public static Color ambientLight
		{
			get { return s_AmbientLight; }
			set { s_AmbientLight = value; }
		}
	}
}

// Stand-in for UnityEngine.KeyCode (Unity 4 API): the keys the game asks for.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}

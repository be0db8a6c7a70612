// Stand-in for UnityEngine.YieldInstruction (Unity 4 API): what a coroutine yields to wait.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}

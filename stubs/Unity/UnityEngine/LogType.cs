// Stand-in for UnityEngine.LogType (Unity 4 API), with Unity's numbering.
namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}
}

// Stand-in for UnityEngine.RuntimePlatform (Unity 4 API), with Unity's numbering.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}
}

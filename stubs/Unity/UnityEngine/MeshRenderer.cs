// Stand-in for UnityEngine.MeshRenderer (Unity 4 API): a Renderer for the object's MeshFilter mesh.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}

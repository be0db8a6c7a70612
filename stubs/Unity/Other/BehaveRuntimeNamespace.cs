// Stand-in for the Behave behaviour-tree runtime: src only has `using Behave.Runtime;` and uses no
// type from it. A namespace with no type in it does not reach another assembly, so this empty
// internal class is here only to make Behave.Runtime exist for src's using.
namespace Behave.Runtime
{
	internal static class BehaveRuntimeNamespace
	{
	}
}

// Stand-in for the AssetBundles manager scripts: src only has `using AssetBundles;` and uses no type
// from it. A namespace with no type in it does not reach another assembly, so this empty internal
// class is here only to make AssetBundles exist for src's using.
namespace AssetBundles
{
	internal static class AssetBundlesNamespace
	{
	}
}

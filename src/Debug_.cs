/// <summary>
/// The game's log under a class's name: a file names it as its Debug (using Debug = Debug_<T>;).
/// It holds only what those files call, and UpgradeResultUI, the one file that names it, calls
/// nothing of it.
/// </summary>
public static class Debug_<T>
{
}

// Stand-in for the MessengerMode enum of the Advanced C# Messenger script (the library that src's
// EtMessenger renames): whether a Broadcast that finds no listener for its event is an error
// (REQUIRE_LISTENER) or passes quietly (DONT_REQUIRE_LISTENER, as every call site in src asks).
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}

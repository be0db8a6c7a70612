// Stand-in for the Callback delegates of the Advanced C# Messenger script (the library that src's
// EtMessenger renames): void handlers taking no argument up to three. ButtonUI keeps one of them
// as a plain Delegate and calls it after an `as` test, so each arity is its own delegate type.
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

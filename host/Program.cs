using System;
using System.Collections.Concurrent;
using System.Threading;

/// <summary>
/// The start: boots the game in its first scene and runs about 30 frames a second until the game
/// quits, reading commands from standard input:
///   click PATH       click the object at PATH as a touch would (NGUI's OnPress and OnClick);
///                    where siblings share a name, PATH names the Nth of them as Name#N
///   drag FROM TO     drag the object at FROM onto the object at TO as a touch would (press on
///                    FROM, the pointer moved over frames to TO, release there)
///   type PATH TEXT   type TEXT into the input field at PATH and submit it
///   key NAME         press a key (e.g. Escape) in the next frame
///   wait N           let N frames run before the next command
///   show             print the text of every drawn label, the state of every active checkbox
///                    and the path of every active button
///   quit             stop
/// The game's log is printed as it comes. At the end of the input the host stops.
/// </summary>
public static class Program
{
	public static int Main()
	{
		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread( () =>
		{
			string line;
			while( ( line = Console.ReadLine() ) != null )
				commands.Add( line );
			commands.CompleteAdding();
		} );
		reader.IsBackground = true;
		reader.Start();

		GameHost host = new GameHost();
		host.Boot();
		int waitFrames = 0;
		while( !host.HasQuit )
		{
			string command;
			if( waitFrames == 0 && commands.TryTake( out command ) )
			{
				waitFrames = Run( host, command.Trim() );
				if( waitFrames < 0 )
					break;
				continue;
			}
			if( waitFrames == 0 && commands.IsCompleted )
				break;
			host.Step();
			if( waitFrames > 0 )
				--waitFrames;
			Thread.Sleep( 33 );
		}
		return 0;
	}

	// Runs one command; returns the frames to wait before the next, or -1 to stop.
	static int Run( GameHost host, string command )
	{
		if( command.Length == 0 || command.StartsWith( "#" ) )
			return 0;
		Console.WriteLine( "> " + command );
		string[] parts = command.Split( new char[] { ' ' }, 3 );
		switch( parts[0] )
		{
			case "click":
				if( parts.Length < 2 || !host.Click( command.Substring( 6 ) ) )
					Console.WriteLine( "host: nothing to click at " + ( parts.Length < 2 ? "" : command.Substring( 6 ) ) );
				return 1;
			case "drag":
				if( parts.Length < 3 || !host.Drag( command.Substring( 5 ) ) )
				{
					Console.WriteLine( "host: nothing to drag at " + ( parts.Length < 2 ? "" : command.Substring( 5 ) ) );
					return 1;
				}
				return UICamera.dragFrames + 1;
			case "type":
				if( parts.Length < 3 || !host.Type( parts[1], parts[2] ) )
					Console.WriteLine( "host: no input field at " + ( parts.Length < 2 ? "" : parts[1] ) );
				return 1;
			case "key":
				if( parts.Length < 2 || !host.Key( parts[1] ) )
					Console.WriteLine( "host: no key " + ( parts.Length < 2 ? "" : parts[1] ) );
				return 1;
			case "wait":
				int frames;
				return parts.Length > 1 && int.TryParse( parts[1], out frames ) && frames > 0 ? frames : 1;
			case "show":
				foreach( string line in host.Show() )
					Console.WriteLine( line );
				return 0;
			case "quit":
				return -1;
			default:
				Console.WriteLine( "host: unknown command " + parts[0] );
				return 0;
		}
	}
}

/*
 * Runs the built Host.dll as a separate dotnet process, types the given commands into its standard
 * input and captures everything it prints. Each run gets the server port, the resource folder and
 * a new data folder under the temp path through environment variables. Input is closed after the
 * last command, and the process is killed with its children after two minutes. Output and exit
 * code come back in a new HostProcess.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

/// <summary>
/// The host program run as the player starts it, with typed commands on its input, for the jobs
/// that end the program (quitting).
/// </summary>
public class HostProcess
{
	public string Output;
	public int ExitCode;

	public static HostProcess Run( int serverPort, params string[] commands )
	{
		string hostDll = Path.Combine( AppContext.BaseDirectory, "Host.dll" );
		ProcessStartInfo info = new ProcessStartInfo( "dotnet", "\"" + hostDll + "\"" );
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.UseShellExecute = false;
		info.Environment["GAME_SERVER_PORT"] = serverPort.ToString();
		info.Environment["GAME_RESOURCES"] = UnityEngine.Resources.RootFolder;
		info.Environment["GAME_DATA_PATH"] = Path.Combine( Path.GetTempPath(), "game-host-" + Guid.NewGuid().ToString( "N" ) );

		using( Process process = Process.Start( info ) )
		{
			StringBuilder output = new StringBuilder();
			// Both handlers run off the test thread and may overlap, so they append under the same
			// lock that guards the final read.
			process.OutputDataReceived += ( s, e ) => { lock( output ) output.AppendLine( e.Data ); };
			process.ErrorDataReceived += ( s, e ) => { lock( output ) output.AppendLine( e.Data ); };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			foreach( string command in commands )
				process.StandardInput.WriteLine( command );
			process.StandardInput.Close();
			if( !process.WaitForExit( 120000 ) )
				process.Kill( true );
			// The untimed wait also lets the redirected-output handlers finish before Output is
			// read.
			process.WaitForExit();

			HostProcess run = new HostProcess();
			lock( output )
				run.Output = output.ToString();
			run.ExitCode = process.ExitCode;
			return run;
		}
	}
}

// Starts the menu in the example host, presses the buttons named on the command line (a message
// name, with ":true" or ":false" for one that takes a flag) and prints what the screen shows.
using System;
using System.Linq;

Scene scene = new Scene( "prefs.txt", args.Contains( "--amazon" ) ? AndroidPlatform.Amazon : AndroidPlatform.Google );
Console.WriteLine( "start: " + scene.Report() );
foreach( string arg in args.Where( a => a != "--amazon" ) )
{
	string[] parts = arg.Split( ':' );
	scene.Press( parts[0], parts.Length > 1 ? bool.Parse( parts[1] ) : null );
	Console.WriteLine( arg + ": " + scene.Report() );
}
// Unity writes the saved preferences when the app quits.
CodeStage.AntiCheat.PlayerPrefsObscured.Save();

/*
 * Writes preference lines to a temporary file, builds a Scene from it on a chosen platform, and
 * asserts which single screen is showing.
 */
using System.IO;
using System.Linq;
using Xunit;

static class TestScene
{
	public static Scene Start( params string[] prefs )
	{
		return Start( AndroidPlatform.Google, prefs );
	}

	public static Scene Start( AndroidPlatform platform, params string[] prefs )
	{
		string path = Path.GetTempFileName();
		File.WriteAllLines( path, prefs );
		return new Scene( path, platform );
	}

	public static void AssertScreen( Scene scene, string screen )
	{
		// The Scene.Screens entries found in Shown, without duplicates, must be exactly this
		// screen.
		Assert.Equal( new[] { screen }, scene.Shown.Intersect( Scene.Screens ) );
		Assert.False( scene.Menu.m_UIManager.blockInput );
	}
}

/*
 * Checks the first menu on a fresh start and on saved entries, and that the program's entry point
 * writes prefs.txt when it ends. The assembly attribute turns off parallel runs, because the tests
 * share static state such as PlayerPrefsObscured.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class StartTests
{
	[Fact]
	public void FreshStartShowsTheMainMenuAndASecondStartLoadsTheSavedMissionAndArmour()
	{
		Scene scene = TestScene.Start();
		Assert.Equal( new[] { "MainMenuRight", "MainMenuTop" }, scene.Shown );
		Assert.Equal( "Mission 1", scene.Menu.m_MissionMenuLabel.Text );
		Assert.Equal( "Easy", scene.Menu.HighscoresDifficultyButtonText.Text );
		Assert.All( scene.Menu.SkillDisplays, skill => Assert.Equal( SkillDisplay.AvailableToUnlock, CodeStage.AntiCheat.PlayerPrefsObscured.GetInt( skill.Key ) ) );
		Assert.True( AdMob.BannerShown );

		// Stored mission 2 reads Mission 3, difficulty 2 reads Hard, and only the head piece
		// stored as Equipped is worn.
		scene = TestScene.Start( Game.MissionKey + "=2", "HeadDisplayList2=" + ArmoringDisplay.Equipped, MenuScript.DifficultyKey + "=2" );
		Assert.Equal( "Mission 3", scene.Menu.m_MissionMenuLabel.Text );
		Assert.Equal( "Hard", scene.Menu.HighscoresDifficultyButtonText.Text );
		Assert.Equal( new[] { "HeadDisplayList2" }, scene.Worn );
	}

	[Fact]
	public void TheHostSavesThePreferencesWhenItEnds()
	{
		// prefs.txt is read by a relative path, so a fresh directory keeps it apart from earlier
		// runs.
		Directory.SetCurrentDirectory( Directory.CreateTempSubdirectory().FullName );
		typeof( Scene ).Assembly.EntryPoint.Invoke( null, new object[] { new[] { "SetDifficulty" } } );
		Assert.Contains( MenuScript.DifficultyKey + "=1", File.ReadAllLines( "prefs.txt" ) );
	}
}

/*
 * Walks the main menu's screens: first play and the tutorial, the choices that start a fight, the
 * armoury, the skill tree from the menu and during a fight, the simple panels, and the options.
 * After each step the expected screen name is passed to TestScene.AssertScreen. Shown is
 * intersected with Scene.Screens to prove that no menu screen stays up during a fight. What was
 * stored is checked by building a new Scene from the saved file, apart from the state the running
 * scene holds.
 */
using System.Linq;
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;

public class MenuScreenTests
{
	/// <summary>
	/// This entry is given to Start so that Play skips the tutorial, which a fresh start runs, as
	/// the first test shows.
	/// </summary>
	const string SeenTutorial = "SeenTutorial=1";

	[Fact]
	public void FirstPlayRunsTheTutorialAndLaterPlayShowsTheDifficultiesWhoseBackReturns()
	{
		// A fresh start has not seen the tutorial, so Play opens it in free play. The SeenTutorial
		// key is recorded at once, without any further press.
		Scene scene = TestScene.Start();
		scene.Press( "OnPlayClicked" );
		Assert.Equal( MenuState.Tutorial, scene.Menu.m_eMenuState );
		Assert.True( PlayerPrefsObscured.HasKey( "SeenTutorial" ) );
		Assert.Equal( Game.Mode.FreePlay, scene.Game.m_CurrentMode );
		Assert.Contains( "Tutorial", scene.Shown );
		Assert.DoesNotContain( "ScoreDisplay", scene.Shown );

		// With SeenTutorial set, Play opens the difficulty screen, and its Back returns to the
		// right-hand main menu. The top bar stays up both ways.
		scene = TestScene.Start( SeenTutorial );
		scene.Press( "OnPlayClicked" );
		TestScene.AssertScreen( scene, "MainMenuPlay" );
		Assert.Contains( "MainMenuTop", scene.Shown );
		scene.Press( "OnBackDifficultyClicked" );
		TestScene.AssertScreen( scene, "MainMenuRight" );
		Assert.Contains( "MainMenuTop", scene.Shown );
	}

	[Fact]
	public void ADifficultyStartsTheFightWhileASecondTapDuringTheJumpDoesNothing()
	{
		Scene scene = TestScene.Start( SeenTutorial );
		scene.Press( "OnPlayClicked" );
		// Press gets 0.5 as a third argument here. The ninja is still jumping after it; only the
		// later Time.Advance( 1 ) brings it to standing.
		scene.Press( "OnNormalDifficultyClicked", null, 0.5f );
		Assert.Equal( MenuState.Fight, scene.Menu.m_eMenuState );
		Assert.Same( scene.Menu.m_Difficulties[1], scene.Game.m_Difficulty );
		Assert.Equal( Game.Mode.Normal, scene.Game.m_CurrentMode );
		Assert.True( GlyphManager.Instance.m_bGameStarted );
		Assert.False( scene.Menu.enabled );
		// Scene.Screens lists the menu screens, so an empty intersection means the fight shows
		// none of them, only the game displays checked next.
		Assert.Empty( scene.Shown.Intersect( Scene.Screens ) );
		foreach( string display in new[] { "BackToMenuButton", "ScoreDisplay", "ScoreCountDisplay", "SparkDisplay", "SparkCountDisplay" } )
			Assert.Contains( display, scene.Shown );

		Assert.Equal( BaseNinja.State.Jumping, scene.Game.m_Ninja.GetCurrentState() );
		// The number of played SFX clips is taken before the second ExitMenu call, to prove that a
		// tap during the jump plays nothing.
		int sounds = scene.Game.SFXAudioSource.Played.Count;
		scene.Menu.ExitMenu();
		Assert.Equal( sounds, scene.Game.SFXAudioSource.Played.Count );
		// Advancing the stub clock by one second moves Time.time and runs every coroutine due by
		// then. After that the ninja stands.
		Time.Advance( 1 );
		Assert.Equal( BaseNinja.State.Standing, scene.Game.m_Ninja.GetCurrentState() );
	}

	[Fact]
	public void MissionContinueFightsTheSavedMissionAndRestartAsksFirst()
	{
		// With mission 2 stored, Continue fights at difficulty index 3, and GetMission gives 2,
		// while the label on the play screen reads Mission 3.
		Scene scene = TestScene.Start( SeenTutorial, Game.MissionKey + "=2" );
		scene.Press( "OnPlayClicked" );
		scene.Press( "OnMissionContinueClicked" );
		Assert.Equal( MenuState.Fight, scene.Menu.m_eMenuState );
		Assert.Same( scene.Menu.m_Difficulties[3], scene.Game.m_Difficulty );
		Assert.Equal( 2, scene.Game.GetMission() );

		scene = TestScene.Start( SeenTutorial, Game.MissionKey + "=2" );
		scene.Press( "OnPlayClicked" );
		// Restart asks first. No goes back to the play screen with the label unchanged. Yes starts
		// the fight, stores mission 0 and shows Mission 1, again the stored value plus one.
		scene.Press( "OnMissionRestartClicked" );
		TestScene.AssertScreen( scene, "MainMenuConfirmation" );
		scene.Press( "OnConfirmationNo" );
		TestScene.AssertScreen( scene, "MainMenuPlay" );
		Assert.Equal( "Mission 3", scene.Menu.m_MissionMenuLabel.Text );
		scene.Press( "OnMissionRestartClicked" );
		scene.Press( "OnConfirmationYes" );
		Assert.Equal( MenuState.Fight, scene.Menu.m_eMenuState );
		Assert.Equal( "Mission 1", scene.Menu.m_MissionMenuLabel.Text );
		Assert.Equal( 0, PlayerPrefsObscured.GetInt( Game.MissionKey ) );
	}

	[Fact]
	public void ArmoryOpensAtItsCameraPointAndItsShopReturnsToIt()
	{
		Scene scene = TestScene.Start();
		scene.Press( "ArmoryButtonClick" );
		TestScene.AssertScreen( scene, "Armory" );
		Assert.Equal( scene.Menu.m_ArmoryCameraPoint.position, scene.Menu.m_Camera.transform.position );
		Assert.Equal( scene.Menu.MenuSparkDisplayPoint.position.y, scene.Menu.SparkCountDisplay.position.y );
		Assert.True( scene.Menu.HeadDisplayList[0].gameObject.activeSelf );
		Assert.True( scene.Menu.m_ArmorDetailsDisplay.gameObject.activeSelf );
		// The cost at index 1 is checked as a multiple of MenuScript.ArmorCostStep. A change to
		// that step, or to how the list prices its items, shows up here.
		Assert.Equal( 2 * MenuScript.ArmorCostStep, scene.Menu.HeadDisplayList[1].Cost );

		// The shop opened from the armoury returns to the armoury on Back, not to the main menu as
		// it does when opened from the menu itself.
		scene.Press( "OnArmoryShopClicked" );
		TestScene.AssertScreen( scene, "MainMenuShop" );
		scene.Press( "OnShopBackClicked" );
		TestScene.AssertScreen( scene, "Armory" );

		scene.Press( "ExitArmory" );
		TestScene.AssertScreen( scene, "MainMenuRight" );
		Assert.Contains( "MainMenuTop", scene.Shown );
		Assert.Equal( scene.Game.MenuCameraPosition, scene.Menu.m_Camera.transform.position );
	}

	[Fact]
	public void SkillTreeOpensFromTheMenuWithRefreshedSkillsAndItsShopReturnsToIt()
	{
		// SkillDisplays2=3 seeds the skill at index 1, which opening the tree reads back as state
		// 3. The key's number is the index plus one, as HeadDisplayList2 is in the start tests.
		Scene scene = TestScene.Start( "SkillDisplays2=3" );
		scene.Press( "SkillTreeButtonClick" );
		TestScene.AssertScreen( scene, "MenuSkillScroll" );
		Assert.Equal( 3, scene.Menu.SkillDisplays[1].m_iState );
		Assert.Contains( "SparkCountDisplay", scene.Shown );
		Assert.Equal( scene.Menu.MenuSparkDisplayPoint.position.y, scene.Menu.SparkCountDisplay.position.y );

		scene.Press( "OnSkillTreeShopClicked" );
		TestScene.AssertScreen( scene, "MainMenuShop" );
		scene.Press( "OnShopBackClicked" );
		TestScene.AssertScreen( scene, "MenuSkillScroll" );
		scene.Press( "ExitSkillTreeButtonClick" );
		TestScene.AssertScreen( scene, "MainMenuRight" );
		// The spark counter shown inside the tree is hidden again on leaving it from the menu,
		// unlike the in-game tree below.
		Assert.DoesNotContain( "SparkCountDisplay", scene.Shown );
	}

	[Fact]
	public void InGameSkillTreePausesTheFightAndItsExitResumesIt()
	{
		Scene scene = TestScene.Start( SeenTutorial );
		scene.Press( "OnPlayClicked" );
		scene.Press( "OnEasyDifficultyClicked" );
		// The counter's height during the fight is kept so the in-game tree can be shown not to
		// move it. The tree opened from the menu moves it to MenuSparkDisplayPoint instead.
		float gameSparkHeight = scene.Menu.SparkCountDisplay.position.y;

		scene.Press( "InGameSkillTreeButtonClick" );
		TestScene.AssertScreen( scene, "MenuSkillScroll" );
		Assert.True( scene.Game.IsPaused() );
		Assert.True( scene.Menu.IsInInGameSkillTree() );
		Assert.DoesNotContain( "BackToMenuButton", scene.Shown );
		Assert.Equal( gameSparkHeight, scene.Menu.SparkCountDisplay.position.y );

		// Leaving the in-game tree returns to the fight: the back button and spark counter come
		// back, the pause ends and input is no longer blocked.
		scene.Press( "ExitSkillTreeButtonClick" );
		Assert.Equal( MenuState.InGame, scene.Menu.m_eMenuState );
		Assert.Empty( scene.Shown.Intersect( Scene.Screens ) );
		Assert.Contains( "BackToMenuButton", scene.Shown );
		Assert.Contains( "SparkCountDisplay", scene.Shown );
		Assert.False( scene.Game.IsPaused() );
		Assert.False( scene.Menu.IsInInGameSkillTree() );
		Assert.False( scene.Menu.m_UIManager.blockInput );
	}

	/// <summary>
	/// Each row pairs an open handler with its back handler and the screen between them. Challenges
	/// and Credits are each reached by two different handler pairs.
	/// </summary>
	[Theory]
	[InlineData( "ChallengeButtonClick", "ExitChallengeButtonClick", "MainMenuChallenges" )]
	[InlineData( "ChallengesPressed", "ExitChallengesPressed", "MainMenuChallenges" )]
	[InlineData( "OnCredits", "OnCreditsBack", "MainMenuCredits" )]
	[InlineData( "CreditsPressed", "CreditsBackPressed", "MainMenuCredits" )]
	[InlineData( "ShopPressed", "ShopBackPressed", "MainMenuShop" )]
	public void PanelOpensAndItsBackReturnsToTheMainMenu( string open, string back, string screen )
	{
		Scene scene = TestScene.Start();
		scene.Press( open );
		TestScene.AssertScreen( scene, screen );
		scene.Press( back );
		TestScene.AssertScreen( scene, "MainMenuRight" );
		Assert.Contains( "MainMenuTop", scene.Shown );
	}

	[Fact]
	public void OptionsAcceptSavesTheVolumesAndCancelRestoresThem()
	{
		Scene scene = TestScene.Start();
		OptionsManager options = scene.Menu.m_OptionsManager;
		scene.Press( "OptionsPressed" );
		TestScene.AssertScreen( scene, "OptionsManager" );
		Assert.Equal( scene.Game.MainAudioSource.volume, options.MusicVolumeSlider.Value );
		Assert.Equal( scene.Game.SFXVolume, options.SFXVolumeSlider.Value );

		// Accept is checked through a new Scene from the saved file, so 0.2 must have been stored,
		// not just set on the running source.
		options.MusicVolumeSlider.Value = 0.2f;
		scene.Press( "UpdateMusicVolume" );
		scene.Press( "AcceptOptionsPressed" );
		TestScene.AssertScreen( scene, "MainMenuRight" );
		Assert.Equal( 0.2f, new Scene( PlayerPrefsObscured.FilePath ).Game.MainAudioSource.volume );

		// The slider change to 0.9 applies to the music at once, and Cancel then restores 0.2, the
		// volume loaded when this scene was built.
		scene = new Scene( PlayerPrefsObscured.FilePath );
		options = scene.Menu.m_OptionsManager;
		scene.Press( "OptionsPressed" );
		options.MusicVolumeSlider.Value = 0.9f;
		scene.Press( "UpdateMusicVolume" );
		Assert.Equal( 0.9f, scene.Game.MainAudioSource.volume );
		scene.Press( "CancelOptionsPressed" );
		TestScene.AssertScreen( scene, "MainMenuRight" );
		Assert.Equal( 0.2f, scene.Game.MainAudioSource.volume );
	}
}

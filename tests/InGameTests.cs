/*
 * Checks what the menu does once a fight has begun, and also the options panel, the high score
 * panel and the smoke particles. Each test builds a scene with TestScene.Start and drives it by
 * passing handler names to Press. It then reads menu fields, the display names in Shown, the
 * recording stub audio sources and the stored preferences. What was stored is checked in two ways:
 * by reading the file at PlayerPrefsObscured.FilePath, or by building a new Scene from that path.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;

public class InGameTests
{
	[Fact]
	public void BackToMenuAsksFirstAndYesReturnsToTheMenuWhileNoResumesOnlyAnUnpausedGame()
	{
		Scene scene = TestScene.Start( "SeenTutorial=1" );
		// The fight is started first, so the back button belongs to a running, unpaused game when
		// it is pressed.
		scene.Press( "OnPlayClicked" );
		scene.Press( "OnEasyDifficultyClicked" );
		scene.Press( "BackToMenuButtonClick" );
		Assert.True( scene.Game.IsPaused() );
		Assert.False( scene.Menu.BackToMenuButton.controlIsEnabled );
		Assert.Contains( "BackToMenuConfirmationDisplay", scene.Shown );
		scene.Press( "OnNo" );
		Assert.DoesNotContain( "BackToMenuConfirmationDisplay", scene.Shown );
		Assert.True( scene.Menu.BackToMenuButton.controlIsEnabled );
		Assert.False( scene.Game.IsPaused() );

		// In the second round the game is already paused before the question, and it stays paused
		// after No. So No restores the pause state from before the question; it does not always
		// resume.
		scene.Game.Pause();
		scene.Press( "BackToMenuButtonClick" );
		scene.Press( "OnNo" );
		Assert.True( scene.Game.IsPaused() );

		// Mission 4 is stored just before Yes, so the label read after returning shows 4 + 1 = 5.
		// The rain is switched on so that its check below shows that going back to the menu turns
		// it off.
		PlayerPrefsObscured.SetInt( Game.MissionKey, 4 );
		scene.Game.m_WeatherManager.m_RainManager.SetActive( true );
		scene.Press( "BackToMenuButtonClick" );
		scene.Press( "OnYes" );
		Assert.False( scene.Game.IsPaused() );
		Assert.True( scene.Menu.enabled );
		Assert.True( scene.Menu.BackToMenuButton.controlIsEnabled );
		Assert.Equal( MenuState.MainMenu, scene.Menu.m_eMenuState );
		// Shown is compared as an ordered array, so these two names must be everything shown, in
		// this order.
		Assert.Equal( new[] { "MainMenuRight", "MainMenuTop" }, scene.Shown );
		Assert.True( scene.Menu.MenuButtons[0].gameObject.activeSelf );
		Assert.Equal( "Mission 5", scene.Menu.m_MissionMenuLabel.Text );
		Assert.False( scene.Game.m_WeatherManager.m_RainManager.activeSelf );
	}

	[Fact]
	public void PositionIsOnTheInterfaceOnlyOnTheBackButton()
	{
		MenuScript menu = TestScene.Start().Menu;
		// (6.5, 4.2) counts as on the interface. (7.2, 4) is lower but further right, and (6, 4.8)
		// is further left but higher; both fall outside. So the area ends somewhere between x 6.5
		// and 7.2 and between y 4.2 and 4.8.
		Assert.True( menu.IsPositionOnInterface( new Vector2( 6.5f, 4.2f ) ) );
		Assert.False( menu.IsPositionOnInterface( new Vector2( 7.2f, 4 ) ) );
		Assert.False( menu.IsPositionOnInterface( new Vector2( 6, 4.8f ) ) );
	}

	[Fact]
	public void OptionSlidersSetTheVolumesAtOnceDefaultIsStoredOnlyOnComfirm()
	{
		Scene scene = TestScene.Start();
		OptionsManager options = scene.Menu.m_OptionsManager;
		scene.Press( "OptionsPressed" );
		options.SFXVolumeSlider.Value = 0.3f;
		options.VoiceVolumeSlider.Value = 0.4f;
		// The Update handlers are pressed after the sliders are set, because the asserts read the
		// game's volumes, not the sliders.
		scene.Press( "UpdateSFXVolume" );
		scene.Press( "UpdateVoiceVolume" );
		Assert.Equal( 0.3f, scene.Game.SFXVolume );
		Assert.Equal( 0.4f, scene.Game.VoiceVolume );

		// ResetToDefault puts the base volumes into the game and the sliders. Yet the SFX key is
		// absent from the file saved right after it, so the reset on its own stores nothing.
		scene.Press( "ResetToDefault" );
		Assert.Equal( scene.Game.BaseSFXVolume, scene.Game.SFXVolume );
		Assert.Equal( scene.Game.BaseMusicVolume, options.MusicVolumeSlider.Value );
		PlayerPrefsObscured.Save();
		Assert.DoesNotContain( scene.Game.SFXVolumeKey, File.ReadAllText( PlayerPrefsObscured.FilePath ) );

		options.VoiceVolumeSlider.Value = 0.6f;
		scene.Press( "UpdateVoiceVolume" );
		scene.Press( "AcceptOptionsPressed" );
		// A new Scene loaded from the saved file shows what Accept stored: the defaults from the
		// reset, plus the voice volume 0.6 set after it.
		Game game = new Scene( PlayerPrefsObscured.FilePath ).Game;
		Assert.Equal( game.BaseSFXVolume, game.SFXVolume );
		Assert.Equal( game.BaseMusicVolume, game.MainAudioSource.volume );
		Assert.Equal( 0.6f, game.VoiceVolume );
	}

	[Fact]
	public void OptionTestButtonsPlayAtTheirVolumeAndStartNarrowsOnlyAWideScroll()
	{
		Scene scene = TestScene.Start();
		OptionsManager options = scene.Menu.m_OptionsManager;
		scene.Game.VoiceVolume = 0.7f;
		// The button is shrunk to 0.5 first, so the later y of 1 shows that pressing TestVoice set
		// its scale back to full.
		options.m_TestVoiceButton.transform.localScale = new Vector3( 0.5f, 0.5f, 1 );
		scene.Press( "TestVoice" );
		Assert.Equal( scene.Game.m_Ninja.m_AttackVoice, scene.Game.m_Ninja.m_VoiceAudioSource.Played[0] );
		// The stub AudioSource records its volume times the one-shot scale. So 0.7 comes either
		// from a source volume of 0.7 or from a full-volume source played at scale 0.7.
		Assert.Equal( 0.7f, scene.Game.m_Ninja.m_VoiceAudioSource.LastVolume );
		Assert.Equal( 1, options.m_TestVoiceButton.transform.localScale.y );
		scene.Press( "TestSFX" );
		Assert.Equal( scene.Game.TestSound, scene.Game.SFXAudioSource.Played[^1] );

		Assert.Equal( 1, options.transform.localScale.x );
		// With the stub Renderer's bounds left at zero, the panel keeps scale 1. Making the top
		// scroll 30 wide and running Start again halves the panel's scale to 0.5.
		options.m_TopScroll.renderer.bounds.size.x = 30;
		options.Start();
		Assert.Equal( 0.5f, options.transform.localScale.x );
	}

	[Fact]
	public void HighScoresExitEmptiesTheListAndDifficultyStepsAroundAndIsSaved()
	{
		Scene scene = TestScene.Start();
		UIScrollList list = scene.Menu.m_HSDisplay.m_ScrollList;
		// A row is added and the panel is shown so that the exit has something to clear. The score
		// counter is moved to y 1 so that its return to the game point's height can be seen.
		list.Items.Add( new GameObject( "row" ) );
		scene.Menu.m_HSDisplay.gameObject.SetActive( true );
		scene.Menu.ScoreCountDisplay.position = new Vector3( 0, 1, 0 );
		scene.Press( "ExitHighScoreDisplay" );
		Assert.Empty( list.Items );
		Assert.DoesNotContain( "HSDisplay", scene.Shown );
		Assert.Equal( scene.Menu.ScoreCountDisplayGamePoint.position.y, scene.Menu.ScoreCountDisplay.position.y );

		scene.Press( "SetDifficulty" );
		Assert.Equal( "Normal", scene.Menu.HighscoresDifficultyButtonText.Text );
		Assert.Same( scene.Menu.m_Difficulties[1], scene.Game.m_Difficulty );
		// Four presses in all come back to Easy, so the length of the difficulty cycle divides
		// four. The stored index 0 matches Easy.
		for( int i = 0; i < 3; ++i )
			scene.Press( "SetDifficulty" );
		Assert.Equal( "Easy", scene.Menu.HighscoresDifficultyButtonText.Text );
		Assert.Equal( 0, PlayerPrefsObscured.GetInt( MenuScript.DifficultyKey, -1 ) );
	}

	[Fact]
	public void SmokeIsPlacedAlongTheStrokeAndTheOldestParticleIsReused()
	{
		ParticleController particles = TestScene.Start().Particles;
		// ParticleList is private, so it is read by reflection. made is the live list, so it can
		// be checked after each Emit.
		List<Transform> made = (List<Transform>)typeof( ParticleController ).GetField( "ParticleList", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( particles );
		// The stroke from (0,0) to (3,4) is 5 long and gives 5 particles, one per unit. Particle i
		// sits at i/5 of the stroke: made[2] is 0.4 × (3,4) = (1.2, 1.6). Its z counts up from
		// 100, so made[2] has z 102.
		particles.Emit( new Vector2( 0, 0 ), new Vector2( 3, 4 ) );
		Assert.Equal( 5, made.Count );
		Assert.Equal( new Vector3( 0, 0, 100 ), made[0].position );
		Assert.Equal( new Vector3( 1.2f, 1.6f, 102 ), made[2].position );
		Assert.NotSame( particles.SmokePrefab, made[0] );

		// This stroke is 2 long, so it makes two particles. They take the two oldest slots, 0 and
		// 1, at (10,0) and (10,1), while the count stays 5. Their z carries on from the first
		// stroke as 105 and 106, and made[2] is left as it was.
		particles.Emit( new Vector2( 10, 0 ), new Vector2( 10, 2 ) );
		Assert.Equal( 5, made.Count );
		Assert.Equal( new Vector3( 10, 0, 105 ), made[0].position );
		Assert.Equal( new Vector3( 10, 1, 106 ), made[1].position );
		Assert.Equal( new Vector3( 1.2f, 1.6f, 102 ), made[2].position );
	}
}

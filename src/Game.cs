/*
 * Holds game-wide state behind the static Instance: volumes read from saved preferences, the
 * screen size in world units, the chosen difficulty and mode, the saved mission, a paused flag and
 * the menu sounds. Awake sets Instance and needs m_Camera2D, m_Camera and MainAudioSource already
 * in place, so it must run before any other script uses Instance. Pause and Resume only set the
 * flag that IsPaused reports; nothing here stops time. ResetMission and EnableDoubledSparks write
 * the preferences file at once.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat;

public enum AndroidPlatform
{
	Google,
	Amazon
}

public class Game : MonoBehaviour
{
	public enum Mode
	{
		Normal,
		FreePlay
	}
	
	public static Game Instance;
	public static string AddsRemovedKey = "AddsRemoved";
	public static string MissionKey = "Mission";
	public static string DoubledSparksKey = "DoubledSparks";
	
	public string SFXVolumeKey = "SFXVolume";
	public string MusicVolumeKey = "MusicVolume";
	public string VoiceVolumeKey = "VoiceVolume";
	public float BaseMusicVolume = 0.5f;
	public float BaseSFXVolume = 1f;
	public float BaseVoiceVolume = 1f;
	
	public AndroidPlatform m_AndroidPlatform;
	public Camera m_Camera;
	public Camera m_Camera2D;
	public ScoreManager m_ScoreManager;
	public WeatherManager m_WeatherManager;
	public Ninja m_Ninja;
	
	public AudioSource MainAudioSource;
	public AudioSource SFXAudioSource;
	public AudioClip MainTheme;
	public AudioClip ButtonSound;
	public AudioClip GongSound;
	public AudioClip MainMenuSound;
	public AudioClip ArmorySound;
	public AudioClip SkillTreeSound;
	public AudioClip BuySound;
	public AudioClip ErrorSound;
	public AudioClip PaperSound;
	public AudioClip TestSound;
	
	[NonSerialized]
	public Difficulty m_Difficulty;
	[NonSerialized]
	public Mode m_CurrentMode = Mode.Normal;
	[NonSerialized]
	public float SFXVolume;
	[NonSerialized]
	public float VoiceVolume;
	[NonSerialized]
	public float m_fScreenWorldHeight;
	[NonSerialized]
	public float m_fScreenWorldWidth;
	[NonSerialized]
	public Vector3 MenuCameraPosition;
	
	int m_iMission;
	bool m_bPaused;
	
	void Awake()
	{
		Instance = this;
		
		// An orthographic camera's size is half the view height, so a size of 5 gives a height of
		// 10, and an aspect of 1.6 then gives a width of 16.
		m_fScreenWorldHeight = 2 * m_Camera2D.orthographicSize;
		m_fScreenWorldWidth = m_fScreenWorldHeight * m_Camera2D.aspect;
		// Taken once here, so moving the camera later does not change the menu position.
		MenuCameraPosition = m_Camera.transform.position;
		
		SFXVolume = PlayerPrefsObscured.GetFloat( SFXVolumeKey, BaseSFXVolume );
		VoiceVolume = PlayerPrefsObscured.GetFloat( VoiceVolumeKey, BaseVoiceVolume );
		MainAudioSource.volume = PlayerPrefsObscured.GetFloat( MusicVolumeKey, BaseMusicVolume );
	}
	
	public void LoadSavedMission()
	{
		// m_iMission stays 0 until this runs; GetMission only returns the loaded or reset value.
		m_iMission = PlayerPrefsObscured.GetInt( MissionKey, 0 );
	}
	
	public int GetMission()
	{
		return m_iMission;
	}
	
	public void ResetMission()
	{
		m_iMission = 0;
		PlayerPrefsObscured.SetInt( MissionKey, m_iMission );
		PlayerPrefsObscured.Save();
	}
	
	void PlaySound( AudioClip clip )
	{
		SFXAudioSource.PlayOneShot( clip, SFXVolume );
	}
	
	public void PlayMainTheme()
	{
		MainAudioSource.clip = MainTheme;
		MainAudioSource.Play();
	}
	
	public void PlayButtonSound() { PlaySound( ButtonSound ); }
	public void PlayGongSound() { PlaySound( GongSound ); }
	public void PlayMainMenuSound() { PlaySound( MainMenuSound ); }
	public void PlayArmorySound() { PlaySound( ArmorySound ); }
	public void PlaySkillTreeSound() { PlaySound( SkillTreeSound ); }
	public void PlayBuySound() { PlaySound( BuySound ); }
	public void PlayErrorSound() { PlaySound( ErrorSound ); }
	public void PlayPaperSound() { PlaySound( PaperSound ); }
	public void PlayTestSound() { PlaySound( TestSound ); }
	
	public void DoButtonScaleBump( GameObject button, float fScale )
	{
		// Back to the given scale first, so a tap during a running bump does not leave the button
		// smaller.
		Vector3 scale = button.transform.localScale;
		scale.x = fScale;
		scale.y = fScale;
		button.transform.localScale = scale;
		// With fScale 1.5 the button grows from 1.2 back to 1.5 over a quarter second.
		iTween.ScaleFrom( button, iTween.Hash( "x", fScale * 0.8f, "y", fScale * 0.8f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad ) );
	}
	
	public bool CanHaveDailyReward()
	{
		// Day of year runs from 1 to 366, so with nothing stored the saved 0 never matches and a
		// reward is available.
		return PlayerPrefsObscured.GetInt( "DailyRewardDay", 0 ) != DateTime.Now.DayOfYear;
	}
	
	public void Pause()
	{
		m_bPaused = true;
	}
	
	public bool IsPaused()
	{
		return m_bPaused;
	}
	
	public void Resume()
	{
		m_bPaused = false;
	}
	
	public void EnableDoubledSparks()
	{
		// Saved to the file at once.
		PlayerPrefsObscured.SetInt( DoubledSparksKey, 1 );
		PlayerPrefsObscured.Save();
	}
}

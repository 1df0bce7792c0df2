/// <summary>
/// Drives the options panel's three volume sliders against Game.Instance. Init copies the current
/// volumes into the sliders and remembers them; the Update methods apply a slider to the game live
/// as it moves; Cancel restores what Init remembered, and Comfirm stores the slider values under
/// Game's preference keys. ResetToDefault sets sliders and game alike to Game's base volumes. Start
/// shrinks the panel horizontally when its top scroll is wider than the screen and records the
/// scale the test buttons return to when bumped.
/// </summary>
[System.Serializable]
public class OptionsManager : UnityEngine.MonoBehaviour
{
    public UISlider MusicVolumeSlider;
    public UISlider SFXVolumeSlider;
    public UISlider VoiceVolumeSlider;
    public UnityEngine.GameObject m_TestVoiceButton;
    public UnityEngine.GameObject m_TestSoundButton;
    public UnityEngine.GameObject m_DefaultButton;
    public UnityEngine.GameObject m_TopScroll;
    private float BaseMusicVolume;
    private float BaseSFXVolume;
    private float BaseVoiceVolume;
    private float m_fBaseButtonScale;
    public UnityEngine.AudioSource SFXTestAudioSource;

    public virtual void Start ()
    {
        // The test-sound button's x scale serves as the base for both test buttons.
        this.m_fBaseButtonScale = this.m_TestSoundButton.transform.localScale.x;
        if (this.m_TopScroll.renderer.bounds.size.x <= Game.Instance.m_fScreenWorldWidth) {return;}
        // A scroll 10 wide on a screen 8 wide gives 0.8, so the panel's x scale is multiplied by
        // 0.8 and the scroll just fits.
        var baseScale = Game.Instance.m_fScreenWorldWidth / this.m_TopScroll.renderer.bounds.size.x;
        var objVec = this.transform.localScale;
        objVec.x = this.transform.localScale.x * baseScale;
        this.transform.localScale = objVec;
    }

    public virtual void Comfirm ()
    {
        // Values only go into the preferences in memory; they reach the file when something calls
        // Save, as the example program does at exit.
        CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(Game.Instance.SFXVolumeKey, this.SFXVolumeSlider.Value);
        CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(Game.Instance.MusicVolumeKey, this.MusicVolumeSlider.Value);
        CodeStage.AntiCheat.PlayerPrefsObscured.SetFloat(Game.Instance.VoiceVolumeKey, this.VoiceVolumeSlider.Value);
    }

    /// <summary>
    /// The remembered values are 0 until Init runs, so Cancel before Init would mute all three.
    /// </summary>
    public virtual void Cancel ()
    {
        Game.Instance.SFXVolume = this.BaseSFXVolume;
        Game.Instance.MainAudioSource.volume = this.BaseMusicVolume;
        Game.Instance.VoiceVolume = this.BaseVoiceVolume;
    }

    public virtual void Init ()
    {
        this.BaseSFXVolume = this.SFXVolumeSlider.Value = this.SFXVolumeSlider.defaultValue = Game.Instance.SFXVolume;
        this.BaseMusicVolume = this.MusicVolumeSlider.Value = this.MusicVolumeSlider.defaultValue = Game.Instance.MainAudioSource.volume;
        this.BaseVoiceVolume = this.VoiceVolumeSlider.Value = this.VoiceVolumeSlider.defaultValue = Game.Instance.VoiceVolume;
    }

    public virtual void UpdateMusicVolume ()
    {
        Game.Instance.MainAudioSource.volume = this.MusicVolumeSlider.Value;
    }

    public virtual void UpdateSFXVolume ()
    {
        Game.Instance.SFXVolume = this.SFXVolumeSlider.Value;
    }

    public virtual void UpdateVoiceVolume ()
    {
        Game.Instance.VoiceVolume = this.VoiceVolumeSlider.Value;
    }

    public virtual void ResetToDefault ()
    {
        Game.Instance.DoButtonScaleBump(this.m_DefaultButton, 1.5f);
        // Chained assignment: the slider takes Game's base volume, music 0.5 by default, and the
        // audio source takes it from the slider.
        Game.Instance.MainAudioSource.volume = this.MusicVolumeSlider.Value = Game.Instance.BaseMusicVolume;
        Game.Instance.SFXVolume = this.SFXVolumeSlider.Value = Game.Instance.BaseSFXVolume;
        Game.Instance.VoiceVolume = this.VoiceVolumeSlider.Value = Game.Instance.BaseVoiceVolume;
        Game.Instance.PlayButtonSound();
    }

    public virtual void TestVoice ()
    {
        Game.Instance.m_Ninja.PlayAttackVoiceAudio();
        var objVec = this.m_TestVoiceButton.transform.localScale;
        objVec.x = this.m_fBaseButtonScale;
        this.m_TestVoiceButton.transform.localScale = objVec;
        objVec = this.m_TestVoiceButton.transform.localScale;
        objVec.y = this.m_fBaseButtonScale;
        this.m_TestVoiceButton.transform.localScale = objVec;
        // The button is set back to its base scale first, so a tap during a running bump grows it
        // from 0.8 of the base back to the base over a quarter second.
        iTween.ScaleFrom(this.m_TestVoiceButton, iTween.Hash("x", this.m_fBaseButtonScale * 0.8f, "y", this.m_fBaseButtonScale * 0.8f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad));
    }

    public virtual void TestSFX ()
    {
        Game.Instance.PlayTestSound();
        var objVec = this.m_TestSoundButton.transform.localScale;
        objVec.x = this.m_fBaseButtonScale;
        this.m_TestSoundButton.transform.localScale = objVec;
        objVec = this.m_TestSoundButton.transform.localScale;
        objVec.y = this.m_fBaseButtonScale;
        this.m_TestSoundButton.transform.localScale = objVec;
        iTween.ScaleFrom(this.m_TestSoundButton, iTween.Hash("x", this.m_fBaseButtonScale * 0.8f, "y", this.m_fBaseButtonScale * 0.8f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad));
    }
}

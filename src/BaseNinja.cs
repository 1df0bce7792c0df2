/*
 * Ninja base: tracks standing or jumping and plays the attack voice at the game's voice volume.
 */
using UnityEngine;

public class BaseNinja : MonoBehaviour
{
	public enum State
	{
		Standing,
		Jumping
	}
	
	public AudioSource m_VoiceAudioSource;
	public AudioClip m_AttackVoice;
	
	protected State m_eState = State.Standing;
	
	public State GetCurrentState()
	{
		return m_eState;
	}
	
	public void PlayAttackVoiceAudio()
	{
		m_VoiceAudioSource.PlayOneShot( m_AttackVoice, Game.Instance.VoiceVolume );
	}
}

/*
 * Keeps the spark count: loaded from saved preferences on Awake, raised by amount times
 * multiplier, and put back into the preferences by SaveScore.
 */
using UnityEngine;
using CodeStage.AntiCheat;

public class ScoreManager : MonoBehaviour
{
	public static string ScoreKey = "Sparks";
	
	float m_fScore;
	
	void Awake()
	{
		m_fScore = PlayerPrefsObscured.GetFloat( ScoreKey, 0 );
	}
	
	public void AddToScore( float fAmount, float fMultiplier )
	{
		m_fScore += fAmount * fMultiplier;
	}
	
	public void SaveScore()
	{
		PlayerPrefsObscured.SetFloat( ScoreKey, m_fScore );
	}
	
	public float GetScore()
	{
		return m_fScore;
	}
}

/*
 * One skill entry whose UpdateDisplay reads its state from saved preferences under Key, 0 when
 * absent.
 */
using UnityEngine;
using CodeStage.AntiCheat;

public class SkillDisplay : MonoBehaviour
{
	public const int AvailableToUnlock = 1;
	
	public static SkillDescriptionDisplay m_SkillDescriptionDisplay;
	
	public string Key;
	[System.NonSerialized]
	public int m_iState;
	
	public void UpdateDisplay()
	{
		m_iState = PlayerPrefsObscured.GetInt( Key, 0 );
	}
}

using UnityEngine;

public class GlyphManager : MonoBehaviour
{
	public static GlyphManager Instance;
	
	public MenuScript m_MenuScript;
	[System.NonSerialized]
	public bool m_bGameStarted = false;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void StartGame()
	{
		m_bGameStarted = true;
		// Disabling the menu runs its OnDisable, which shows the in-game displays.
		m_MenuScript.enabled = false;
	}
	
	public void OnSkillTreeOut()
	{
		Game.Instance.Resume();
	}
}

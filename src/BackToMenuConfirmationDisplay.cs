using UnityEngine;

public class BackToMenuConfirmationDisplay : MonoBehaviour
{
	public MenuScript m_MenuScript;
	
	public void OnYes()
	{
		gameObject.SetActive( false );
		m_MenuScript.BackToMenuButton.controlIsEnabled = true;
		Game.Instance.Resume();
		// Enabling the menu runs its OnEnable, which brings the menu buttons back.
		m_MenuScript.enabled = true;
		m_MenuScript.ResetMenu();
	}
	
	public void OnNo()
	{
		gameObject.SetActive( false );
		m_MenuScript.BackToMenuButton.controlIsEnabled = true;
		// A game that was paused before the button was pressed stays paused.
		if( !m_MenuScript.m_bAlreadyPaused )
			Game.Instance.Resume();
	}
}

/*
 * Abstract MonoBehaviour naming the menu's lifecycle, navigation and slide routines that a
 * subclass must supply; most slides are coroutines, and MoveMainMenu comes both as a plain method
 * and as a coroutine with an extra top-panel flag.
 */
using UnityEngine;
using System.Collections;

public abstract class DTMonoBehaviour : MonoBehaviour
{
	public abstract void Awake();
	public abstract void Start();
	public abstract void OnEnable();
	public abstract void OnDisable();
	public abstract void ExitHighScoreDisplay();
	public abstract void EquipAtStart();
	public abstract void ExitMenu();
	public abstract void ResetMenu();
	public abstract void ArmoryButtonClick();
	public abstract IEnumerator DoArmoryButtonClick();
	public abstract void ExitArmory();
	public abstract IEnumerator DoExitArmory();
	public abstract void MoveMainMenu( bool bShow );
	public abstract IEnumerator MoveMainMenu( bool bShow, bool bSlideTopPanel );
	public abstract IEnumerator MoveInGameInterface( bool bShow );
	public abstract IEnumerator MoveArmory( bool bShow );
	public abstract IEnumerator MoveSkillTree( bool bShow );
}

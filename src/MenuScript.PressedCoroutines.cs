/*
 * Button handlers for the menu screens, each run as a coroutine. Each one plays the click sound,
 * sets m_UIManager.blockInput so further presses are ignored during the wait, scale-bumps the
 * pressed button and waits ButtonWaitTime. Most then store the target screen in m_eNextMenuState
 * and call the routine that moves the panel being left. Of these handlers, only DailyRewardPressed
 * clears blockInput itself; it changes no screen and instead grants sparks and saves them.
 */
using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat;

public partial class MenuScript : DTMonoBehaviour {
	/// <summary>
	/// Shares its wait, target state and MoveOptions(false) exit with CancelOptionsPressed; the two
	/// differ only in whether the options manager confirms and saves, or cancels. Its bump is
	/// larger than most, at 1.5.
	/// </summary>
	public IEnumerator AcceptOptionsPressed() {
		m_OptionsManager.Comfirm();
		// Writes the confirmed options to storage before the wait, so they are kept even if the
		// transition never finishes.
		PlayerPrefsObscured.Save();
		// Input is blocked only after the options have been confirmed and saved, just before the
		// bump and wait.
		m_UIManager.blockInput = true;
		Game.Instance.PlayButtonSound();
		Game.Instance.DoButtonScaleBump(m_AcceptOptionsButton, 1.5f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveOptions(false));
	}

	public IEnumerator OptionsPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_OptionsButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Options;
		MoveMainMenu(false);
	}

	/// <summary>
	/// Restores the volumes from before the options were opened, then slides the options panel out
	/// toward the main menu.
	/// </summary>
	public IEnumerator CancelOptionsPressed() {
		// Cancel runs before input is blocked, so the restore happens at once while the panel
		// slides out after the wait.
		m_OptionsManager.Cancel();
		m_UIManager.blockInput = true;
		Game.Instance.PlayButtonSound();
		Game.Instance.DoButtonScaleBump(m_CancelOptionsButton, 1.5f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveOptions(false));
	}

	public IEnumerator ChallengesPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ChallengesButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Challenges;
		MoveMainMenu(false);
	}

	public IEnumerator ExitChallengesPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		// This bump uses 0.25, far smaller than the other menu buttons.
		Game.Instance.DoButtonScaleBump(m_ExitChallengesButton, 0.25f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveChallenges(false));
	}

	public IEnumerator TutorialPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_TutorialButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Tutorial;
		StartCoroutine(MoveMenuPlay(false, true));
	}

	public IEnumerator PlayPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_PlayButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// Only the key's presence is checked, never its value. A player without it is sent to the
		// tutorial, and only that branch passes true as the second move argument.
		if (PlayerPrefsObscured.HasKey("SeenTutorial")) {
			m_eNextMenuState = MenuState.Play;
			StartCoroutine(MoveMainMenu(false, false));
		} else {
			m_eNextMenuState = MenuState.Tutorial;
			StartCoroutine(MoveMainMenu(false, true));
		}
	}

	public IEnumerator MissionContinuePressed() {
		Game.Instance.PlayButtonSound();
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_MissionContinueButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// A continued mission always uses difficulty 3, outside the 0, 1 and 2 set by the easy,
		// normal and hard buttons.
		SetActualDifficulty(3);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}

	public IEnumerator MissionRestartPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_MissionRestartButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// Restart resets nothing here. It only opens the confirmation screen, and the reset
		// happens in ConfirmationYesPressed.
		m_eNextMenuState = MenuState.Confirmation;
		StartCoroutine(MoveMenuPlay(false, false));
	}

	public IEnumerator ConfirmationYesPressed() {
		Game.Instance.PlayButtonSound();
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		// The mission is reset and the label set to its first mission before the wait, so both
		// change as soon as the player confirms.
		Game.Instance.ResetMission();
		m_MissionMenuLabel.Text = "Mission 1";
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ConfirmationYesButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// Matches the continue path, so a restarted mission also runs at difficulty 3.
		SetActualDifficulty(3);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuConfirmation(false, true));
	}

	public IEnumerator ConfirmationNoPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ConfirmationNoButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// Declining returns to the Play screen the restart was chosen from.
		m_eNextMenuState = MenuState.Play;
		StartCoroutine(MoveMenuConfirmation(false, false));
	}

	public IEnumerator ShopPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Shop;
		StartCoroutine(MoveMainMenu(false, false));
	}

	public IEnumerator ShopArmoryPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopArmoryButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// Leaving the armory or skill tree both land on the Shop screen, each through its own move
		// routine.
		m_eNextMenuState = MenuState.Shop;
		StartCoroutine(MoveArmory(false));
	}

	public IEnumerator ShopSkillTreePressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopSkillTreeButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Shop;
		StartCoroutine(MoveSkillTree(false));
	}

	public IEnumerator DifficultyEasyPressed() {
		Game.Instance.PlayButtonSound();
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyEasyButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		SetActualDifficulty(0);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}

	public IEnumerator DifficultyNormalPressed() {
		Game.Instance.PlayButtonSound();
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyNormalButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		SetActualDifficulty(1);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}

	public IEnumerator DifficultyHardPressed() {
		Game.Instance.PlayButtonSound();
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyHardButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		SetActualDifficulty(2);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}

	public IEnumerator DifficultyBackPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyBackButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveMenuPlay(false, false));
	}

	public IEnumerator CreditsPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_CreditsButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Credits;
		StartCoroutine(MoveMainMenu(false, false));
	}

	public IEnumerator CreditsBackPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_CreditsBackButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveMenuCredits(false));
	}

	public IEnumerator ShopBackPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopBackButton, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// The shop's back button returns to whichever of Armory or SkillTree was recorded as the
		// previous state. For example, previous Armory gives next Armory, and any other previous
		// state gives MainMenu.
		if (m_ePreviousMenuState == MenuState.Armory) {
			m_eNextMenuState = MenuState.Armory;
		} else if (m_ePreviousMenuState == MenuState.SkillTree) {
			m_eNextMenuState = MenuState.SkillTree;
		} else {
			m_eNextMenuState = MenuState.MainMenu;
		}
		StartCoroutine(MoveMenuShop(false));
	}

	public IEnumerator DailyRewardPressed() {
		Game.Instance.PlayButtonSound();
		m_UIManager.blockInput = true;
		// The field is a component, so its GameObject is what gets bumped.
		Game.Instance.DoButtonScaleBump(m_ShopDailyRewardButton.gameObject, 1.0f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// No panel transition follows, so input is unblocked here instead of by a move routine.
		m_UIManager.blockInput = false;
		Game.Instance.PlayBuySound();
		// Stores the local day of the year, 1 to 366, so the same date in a later year yields the
		// same number.
		PlayerPrefsObscured.SetInt("DailyRewardDay", DateTime.Now.DayOfYear);
		// Grants 2500 sparks, then saves the score and flushes the prefs so both the reward and
		// the claimed day persist together.
		Game.Instance.m_ScoreManager.AddToScore(2500.0f, 1);
		Game.Instance.m_ScoreManager.SaveScore();
		PlayerPrefsObscured.Save();
		// The float score is floored for display; 12345.7 shows as "12345".
		m_ShopSparks.Text = string.Empty + Mathf.FloorToInt(Game.Instance.m_ScoreManager.GetScore());
		// Runs last, after the day and score are saved, so the button updates from the stored
		// values.
		UpdateDailyRewardButton();
	}
}

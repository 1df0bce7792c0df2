/*
 * Handles the menu's button presses and its store and reward callbacks. Each button handler starts
 * a coroutine that plays a click sound, sets m_UIManager.blockInput, bumps the pressed button's
 * scale and waits ButtonWaitTime. It then writes the destination into m_eNextMenuState before
 * starting the Move call for the panel being left, so the destination is set before any slide-out
 * begins. Bundle buttons request product data from Google IAP or Amazon, chosen by
 * Game.Instance.m_AndroidPlatform, and every result ends in CompletePurchase. Tapjoy points are
 * fetched, spent in full, and credited from m_iReceivedTapJoySparks once the spend is confirmed.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System;
using Soomla.Levelup;
using Soomla.Store;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Examples;

public partial class MenuScript : DTMonoBehaviour {
	/// <summary>
	/// CurrentDifficulty indexes both m_Difficulties and m_DifficultiesText, so it must be in range
	/// for each array. The index is persisted first, then the entry becomes Game's active
	/// difficulty, its values are reset, and the highscores label is updated.
	/// </summary>
	public virtual void SetCurrentDifficulty(int CurrentDifficulty)
	{
		// The stored value is the array index, not the difficulty object, so a later read must map
		// it back through m_Difficulties.
		CodeStage.AntiCheat.PlayerPrefsObscured.SetInt(DifficultyKey, CurrentDifficulty);
		Game.Instance.m_Difficulty = m_Difficulties[CurrentDifficulty];
		Game.Instance.m_Difficulty.ResetValues();
		HighscoresDifficultyButtonText.Text = m_DifficultiesText[CurrentDifficulty];
	}
	
	/// <summary>
	/// The button callback returns void and cannot wait, so it starts the Do coroutine that holds
	/// the delay. Every handler pair in this class follows this pattern.
	/// </summary>
	public virtual void ChallengeButtonClick()
	{
		StartCoroutine(DoChallengeButtonClick());
	}
	
	public virtual IEnumerator DoChallengeButtonClick()
	{
		Game.Instance.PlayButtonSound(); 
		// Input is blocked before the wait, so a second tap during ButtonWaitTime does nothing.
		// Handlers that leave the current screen do not clear the block here. Only the handlers
		// that stay on the same screen clear it in this class: daily reward, rate, the Tapjoy
		// callbacks and CompletePurchase.
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ChallengesButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Challenges;
		// The one-argument MoveMainMenu is called directly, while the two-argument form is started
		// with StartCoroutine elsewhere in this class.
		MoveMainMenu(false);
	}

	public virtual void ExitChallengeButtonClick()
	{
		StartCoroutine(DoExitChallengeButtonClick());
	}
	
	/// <summary>
	/// Returns from challenges to the main menu by sliding the challenges panel out.
	/// </summary>
	public virtual IEnumerator DoExitChallengeButtonClick()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ExitChallengesButton, 0.25f);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveChallenges(false));
	}
	
	public virtual void SkillTreeButtonClick()
	{
		StartCoroutine(DoSkillTreeButtonClick());
	}
	
	public virtual IEnumerator DoSkillTreeButtonClick()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_TechniquesButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.SkillTree;
		MoveMainMenu(false);
	}
	
	public virtual void InGameSkillTreeButtonClick()
	{
		StartCoroutine(DoInGameSkillTreeButtonClick());
	}
	
	/// <summary>
	/// Unlike the main-menu entry, this pauses the game and sets m_bIsInInGameSkillTree before the
	/// wait. That flag later sends the skill tree's exit button back to InGame rather than
	/// MainMenu.
	/// </summary>
	public virtual IEnumerator DoInGameSkillTreeButtonClick()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_InGameTechniquesButton, 1);
		// Pausing happens at tap time, before the delay, so gameplay stops while the button
		// animates.
		Game.Instance.Pause();
		m_bIsInInGameSkillTree = true;
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.SkillTree;
		StartCoroutine(MoveInGameInterface(false));
	}
	
	public virtual void ExitSkillTreeButtonClick()
	{
		StartCoroutine(DoExitSkillTreeButtonClick());
	}
	
	/// <summary>
	/// The exit target depends on how the skill tree was opened, not on m_ePreviousMenuState.
	/// </summary>
	public virtual IEnumerator DoExitSkillTreeButtonClick()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ExitSkillTreeButton, 0.25f);
		yield return new WaitForSeconds(ButtonWaitTime);
		// Example: opened from the in-game button, the flag is true, so the exit goes to InGame.
		// Opened from the main menu or the shop, it stays at its earlier value.
		if(m_bIsInInGameSkillTree)
			m_eNextMenuState = MenuState.InGame;
		else
			m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveSkillTree(false));
	}
	
	public virtual void TutorialButtonClick()
	{
		StartCoroutine(DoTutorialButtonClick());
	}
	
	/// <summary>
	/// Opens the tutorial by leaving the play menu, passing true as the second argument to
	/// MoveMenuPlay.
	/// </summary>
	public virtual IEnumerator DoTutorialButtonClick()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_TutorialButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Tutorial;
		StartCoroutine(MoveMenuPlay(false, true));
	}
	
	public virtual void OnPlayClicked()
	{
		StartCoroutine(DoOnPlayClicked());
	}
	
	/// <summary>
	/// Play routes first-time players to the tutorial instead of the play menu.
	/// </summary>
	public virtual IEnumerator DoOnPlayClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_PlayButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		// Only the presence of the "SeenTutorial" key is tested; its stored value is never read
		// here.
		if(CodeStage.AntiCheat.PlayerPrefsObscured.HasKey("SeenTutorial"))
		{
			m_eNextMenuState = MenuState.Play;
			StartCoroutine(MoveMainMenu(false, false));
		}
		else 
		{
			m_eNextMenuState = MenuState.Tutorial;
			StartCoroutine(MoveMainMenu(false, true));
		}
	}
	
	public virtual void OnMissionContinueClicked()
	{
		StartCoroutine(DoOnMissionContinueClicked());
	}
	
	/// <summary>
	/// Continuing a mission starts the gong and main theme at tap time, then selects difficulty
	/// index 3, which none of the three difficulty buttons pass, and goes to Fight.
	/// </summary>
	public virtual IEnumerator DoOnMissionContinueClicked()
	{
		Game.Instance.PlayButtonSound(); 
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_MissionContinueButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		SetActualDifficulty(3);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}
	
	public virtual void OnMissionRestartClicked()
	{
		StartCoroutine(DoOnMissionRestartClicked());
	}
	
	public virtual IEnumerator DoOnMissionRestartClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_MissionRestartButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Confirmation;
		StartCoroutine(MoveMenuPlay(false, false));
	}
	
	public virtual void OnConfirmationYes()
	{
		StartCoroutine(DoOnConfirmationYes());
	}
	
	/// <summary>
	/// Restart confirmation resets the mission and relabels the menu to "Mission 1" before the
	/// wait, so the reset has already happened while the button animates. It then enters Fight with
	/// difficulty index 3, like the continue button.
	/// </summary>
	public virtual IEnumerator DoOnConfirmationYes()
	{
		Game.Instance.PlayButtonSound(); 
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		Game.Instance.ResetMission();
		m_MissionMenuLabel.Text = "Mission 1";
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ConfirmationYesButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);		
		SetActualDifficulty(3);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuConfirmation(false, true));
	}
	
	public virtual void OnConfirmationNo()
	{
		StartCoroutine(DoOnConfirmationNo());
	}
	
	/// <summary>
	/// Declining the restart returns to the play menu without touching mission state.
	/// </summary>
	public virtual IEnumerator DoOnConfirmationNo()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ConfirmationNoButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);		
		m_eNextMenuState = MenuState.Play;
		StartCoroutine(MoveMenuConfirmation(false, false));
	}
	
	public virtual void OnShopClicked()
	{
		StartCoroutine(DoOnShopClicked());
	}
	
	/// <summary>
	/// Opens the shop from the main menu.
	/// </summary>
	public virtual IEnumerator DoOnShopClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Shop;
		StartCoroutine(MoveMainMenu(false, false));
	}
	
	public virtual void OnArmoryShopClicked()
	{
		StartCoroutine(DoOnArmoryShopClicked());
	}
	
	/// <summary>
	/// Entering the shop from the armory leaves through MoveArmory. The back button in the shop
	/// uses m_ePreviousMenuState to decide where to return.
	/// </summary>
	public virtual IEnumerator DoOnArmoryShopClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopArmoryButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Shop;
		StartCoroutine(MoveArmory(false));
	}

	public virtual void OnSkillTreeShopClicked()
	{
		StartCoroutine(DoOnSkillTreeShopClicked());
	}
	
	/// <summary>
	/// Same as the armory route, but leaves through the skill tree's slide-out.
	/// </summary>
	public virtual IEnumerator DoOnSkillTreeShopClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopSkillTreeButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Shop;
		StartCoroutine(MoveSkillTree(false));
	}
	
	public virtual void OnEasyDifficultyClicked()
	{
		StartCoroutine(DoOnEasyDifficultyClicked());
	}
	
	public virtual IEnumerator DoOnEasyDifficultyClicked()
	{
		Game.Instance.PlayButtonSound(); 
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyEasyButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);		
		SetActualDifficulty(0);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}
	
	public virtual void OnNormalDifficultyClicked()
	{
		StartCoroutine(DoOnNormalDifficultyClicked());
	}
	
	public virtual IEnumerator DoOnNormalDifficultyClicked()
	{
		Game.Instance.PlayButtonSound(); 
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyNormalButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);		
		SetActualDifficulty(1);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}

	public virtual void OnHardDifficultyClicked()
	{
		StartCoroutine(DoOnHardDifficultyClicked());
	}
	
	public virtual IEnumerator DoOnHardDifficultyClicked()
	{
		Game.Instance.PlayButtonSound(); 
		Game.Instance.PlayGongSound();
		Game.Instance.PlayMainTheme();
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyHardButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);		
		SetActualDifficulty(2);
		m_eNextMenuState = MenuState.Fight;
		StartCoroutine(MoveMenuPlay(false, true));
	}
	
	public virtual void OnBackDifficultyClicked()
	{
		StartCoroutine(DoOnBackDifficultyClicked());
	}
	
	/// <summary>
	/// Back from the difficulty panel returns to the main menu with false as MoveMenuPlay's second
	/// argument, the same value the restart button passes.
	/// </summary>
	public virtual IEnumerator DoOnBackDifficultyClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_DifficultyBackButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);		
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveMenuPlay(false, false));
	}
	
	public virtual void OnCredits()
	{
		StartCoroutine(DoOnCredits());
	}
	
	public virtual IEnumerator DoOnCredits()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_CreditsButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Credits;
		StartCoroutine(MoveMainMenu(false, false));
	}
	
	public virtual void OnCreditsBack()
	{
		StartCoroutine(DoOnCreditsBack());
	}
	
	public virtual IEnumerator DoOnCreditsBack()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_CreditsBackButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);		
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveMenuCredits(false));
	}
	
	public virtual void OnShopBackClicked()
	{
		StartCoroutine(DoOnShopBackClicked());
	}
	
	/// <summary>
	/// The shop's back button returns to the screen it was opened from when that was Armory or
	/// SkillTree; any other previous state returns to MainMenu.
	/// </summary>
	public virtual IEnumerator DoOnShopBackClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopBackButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		// Example: shop opened from the armory leaves m_ePreviousMenuState at Armory, so Back goes
		// to Armory. Opened from the main menu, it goes to MainMenu.
		if(m_ePreviousMenuState == MenuState.Armory)
			m_eNextMenuState = MenuState.Armory;
		else if(m_ePreviousMenuState == MenuState.SkillTree)
			m_eNextMenuState = MenuState.SkillTree;
		else
			m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine(MoveMenuShop(false));
	}
	
	public virtual void OnShopDailyRewardClicked()
	{
		StartCoroutine(DoOnShopDailyRewardClicked());
	}
	
	/// <summary>
	/// The daily reward keeps the player in the shop, so input is unblocked right after the wait.
	/// </summary>
	public virtual IEnumerator DoOnShopDailyRewardClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopDailyRewardButton.gameObject, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		m_UIManager.blockInput = false;
		Game.Instance.PlayBuySound();
		// Today's day-of-year is stored, and the reward's availability is then read back through
		// Game.Instance.CanHaveDailyReward in UpdateDailyRewardButton.
		CodeStage.AntiCheat.PlayerPrefsObscured.SetInt("DailyRewardDay", DateTime.Now.DayOfYear);
		// Adds a flat 2500 sparks. SaveScore runs before PlayerPrefsObscured.Save, so the score
		// write is included in the flush.
		Game.Instance.m_ScoreManager.AddToScore(2500, 1);
		Game.Instance.m_ScoreManager.SaveScore();
		CodeStage.AntiCheat.PlayerPrefsObscured.Save();
					
		// The label shows the score rounded down. Example: 12345.7 is shown as "12345".
		m_ShopSparks.Text = string.Empty+Mathf.FloorToInt(Game.Instance.m_ScoreManager.GetScore());
		UpdateDailyRewardButton();
	}
	
	public virtual void OnShopFreeSparksClicked()
	{
		StartCoroutine(DoOnShopFreeSparksClicked());
	}
	
	/// <summary>
	/// Free sparks leaves the shop for the Tapjoy screen.
	/// </summary>
	public virtual IEnumerator DoOnShopFreeSparksClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopFreeSparksButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		m_eNextMenuState = MenuState.Tapjoy;
		StartCoroutine(MoveMenuShop(false));
	}
	
	public virtual void OnShopBundle1Clicked()
	{
		StartCoroutine(DoOnShopBundle1Clicked());
	}
	
	/// <summary>
	/// Bundle 1 shows the server message and disables the shop buttons. Input stays blocked until
	/// CompletePurchase runs from a store callback. Bundle 1 maps to the Boost product, bundle 2 to
	/// Awesome and bundle 3 to Epic.
	/// </summary>
	public virtual IEnumerator DoOnShopBundle1Clicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopBundle1Button, 1);
		yield return new WaitForSeconds(ButtonWaitTime);	
		
		// This message stays visible until CompletePurchase hides m_ServerMessage.
		ServerMessageSpin.Instance.SetMessage("Storing To Account...");
		m_ServerMessage.gameObject.SetActive(true);
		EnableShopButtons(false);
		
		IAP.showProgressiveLoader();
		
		// On Google, all three product IDs are copied from the purchasable classes on every press,
		// and exactly one SKU is requested. requestProductDataHandler then starts the purchase. On
		// Amazon, the reply arrives through itemDataRequestFinishedEvent, which InitPlugins
		// subscribes.
		if(Game.Instance.m_AndroidPlatform == AndroidPlatform.Google) {
			m_BoostSparksBundleID = PurchasableCoinBundleBoostBundle.IAP_PRODUCT_ID;
			m_AwesomeSparksBundleID = PurchasableCoinBundleAwesomeBundle.IAP_PRODUCT_ID;
			m_EpicSparksBundleID = PurchasableCoinBundleEpicBundle.IAP_PRODUCT_ID;
			string[] skus = {m_BoostSparksBundleID};
			IAP.requestProductData(skus, requestProductDataHandler);
		}
		else
			AmazonIAP.sharedManager().itemDataRequest(new string[] {m_AmazonBoostBundleID});
		
		// The coroutine ends here; the rest of the purchase runs in the store callbacks.
		yield break;
	}
	
	public virtual void OnShopBundle3Clicked()
	{
		StartCoroutine(DoOnShopBundle3Clicked());
	}
	
	public virtual IEnumerator DoOnShopBundle3Clicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopBundle3Button, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		ServerMessageSpin.Instance.SetMessage("Storing To Account...");
		m_ServerMessage.gameObject.SetActive(true);
		EnableShopButtons(false);
		
		IAP.showProgressiveLoader();

		if(Game.Instance.m_AndroidPlatform == AndroidPlatform.Google) {
			m_BoostSparksBundleID = PurchasableCoinBundleBoostBundle.IAP_PRODUCT_ID;
			m_AwesomeSparksBundleID = PurchasableCoinBundleAwesomeBundle.IAP_PRODUCT_ID;
			m_EpicSparksBundleID = PurchasableCoinBundleEpicBundle.IAP_PRODUCT_ID;
			string[] skus = {m_EpicSparksBundleID};
			IAP.requestProductData(skus, requestProductDataHandler);
		}
		else
			AmazonIAP.sharedManager().itemDataRequest(new string[] {m_AmazonEpicBundleID});
	
		yield break;
	}
	
	public virtual void OnShopBundle2Clicked()
	{
		StartCoroutine(DoOnShopBundle2Clicked());
	}
	
	public virtual IEnumerator DoOnShopBundle2Clicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_ShopBundle2Button, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		ServerMessageSpin.Instance.SetMessage("Storing To Account...");
		m_ServerMessage.gameObject.SetActive(true);
		EnableShopButtons(false);
		
		IAP.showProgressiveLoader();

		if(Game.Instance.m_AndroidPlatform == AndroidPlatform.Google) {
			m_BoostSparksBundleID = PurchasableCoinBundleBoostBundle.IAP_PRODUCT_ID;
			m_AwesomeSparksBundleID = PurchasableCoinBundleAwesomeBundle.IAP_PRODUCT_ID;
			m_EpicSparksBundleID = PurchasableCoinBundleEpicBundle.IAP_PRODUCT_ID;
			string[] skus = {m_AwesomeSparksBundleID};
			IAP.requestProductData(skus, requestProductDataHandler);
		}
		else
			AmazonIAP.sharedManager().itemDataRequest(new string[] {m_AmazonAwesomeBundleID});
		
		yield break;
	}
	
	/// <summary>
	/// Each bundle press asks for exactly one SKU, so any count other than one, including zero, is
	/// treated as failure and restores the shop UI. The returned product ID picks the completion
	/// callback and thereby the amount: Boost 100000, Awesome 500000, and any other ID 1500000.
	/// </summary>
	public virtual void requestProductDataHandler(List<IAPProduct> productList)
	{
		if (productList.Count == 1)
		{				
			string strProductID = productList[0].productId;
			print("### count: "+"requestProductDataHandler "+strProductID);
			
			if(strProductID == PurchasableCoinBundleBoostBundle.IAP_PRODUCT_ID)
				IAP.purchaseConsumableProduct(strProductID, onPurchaseBundle1);
			else if(strProductID == PurchasableCoinBundleAwesomeBundle.IAP_PRODUCT_ID)
				IAP.purchaseConsumableProduct(strProductID, onPurchaseBundle2);
			else
				IAP.purchaseConsumableProduct(strProductID, onPurchaseBundle3);
		}
		else
		{
			// Failure credits 0 points but still clears the server message, unblocks input and
			// re-enables the shop buttons.
			CompletePurchase(false, 0);
		}
	}
	
	/// <summary>
	/// This runs without a coroutine or delay. It disables the button so it cannot be pressed again
	/// while the confirmation is shown.
	/// </summary>
	public virtual void BackToMenuButtonClick()
	{
		Game.Instance.DoButtonScaleBump(BackToMenuButton.gameObject, m_fBaseBackToMenuButtonScale);
		BackToMenuButton.controlIsEnabled = false;
		
		// Only x is changed, to 0, so the confirmation panel keeps its current height and depth.
		m_BackToMenuConfirmationDisplay.transform.position = new Vector3(0f, m_BackToMenuConfirmationDisplay.transform.position.y, m_BackToMenuConfirmationDisplay.transform.position.z);
		m_BackToMenuConfirmationDisplay.gameObject.SetActive(true);	
							
		// m_bAlreadyPaused records whether the game was already paused before the panel opened,
		// and the game is paused only if it was not.
		m_bAlreadyPaused = Game.Instance.IsPaused();
		if(!m_bAlreadyPaused)
			Game.Instance.Pause();
		
		Game.Instance.PlayButtonSound(); 
	}
	
	/// <summary>
	/// Screen-space hit test for the back-to-menu button. Its TopLeft and BottomRight offsets are
	/// scaled by localScale.x for both axes, added to its position and projected through
	/// m_Camera2D. Screen y grows upward, so the top-left corner has the larger y.
	/// </summary>
	public virtual bool IsPositionOnInterface(UnityEngine.Vector2 vPos)
	{
		Vector2 vMenuLeft = (Vector2)m_Camera2D.WorldToScreenPoint(BackToMenuButton.transform.position+BackToMenuButton.TopLeft*BackToMenuButton.transform.localScale.x);
		Vector2 vMenuRight =  (Vector2)m_Camera2D.WorldToScreenPoint(BackToMenuButton.transform.position+BackToMenuButton.BottomRight*BackToMenuButton.transform.localScale.x);
		// Points on the edges count as inside. Example: corners (100,500) and (200,400) give true
		// for (150,450) and (100,400), and false for (150,520).
		if(vPos.x < vMenuLeft.x || vPos.x > vMenuRight.x || vPos.y > vMenuLeft.y || vPos.y < vMenuRight.y)
			return false;
		else 
			return true;
	}
	
	public virtual bool IsInInGameSkillTree() {
		return m_bIsInInGameSkillTree;
	}
	
	public virtual void OnRateNo()
	{
		StartCoroutine(DoOnRateNo());
	}
	
	/// <summary>
	/// Declining a rating just hides the panel after the button animation.
	/// </summary>
	public virtual IEnumerator DoOnRateNo()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_RateNoButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		m_UIManager.blockInput = false;
		m_RatePanel.SetActive(false);
	}
	
	public virtual void OnRateYes()
	{
		StartCoroutine(DoOnRateYes());
	}
	
	/// <summary>
	/// Input is unblocked before the store page opens, and the rate panel is left active.
	/// </summary>
	public virtual IEnumerator DoOnRateYes()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_RateYesButton, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		m_UIManager.blockInput = false;
		
		// go to the store...
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.solmeno.ninjayubi");
	}
	
	/// <summary>
	/// While the reward is unavailable, the button is disabled and its text, description and spark
	/// icon are drawn at 0.25 alpha; otherwise at full alpha.
	/// </summary>
	public virtual void UpdateDailyRewardButton()
	{
		bool bCanHaveDailyReward = Game.Instance.CanHaveDailyReward();
		m_ShopDailyRewardButton.controlIsEnabled = bCanHaveDailyReward;
		var color = m_ShopDailyRewardButtonText.Color;
		color.a = bCanHaveDailyReward ? 1f : 0.25f;
		m_ShopDailyRewardButtonText.Color = color;

		color = m_ShopDailyRewardButtonDesc.Color;
		color.a = bCanHaveDailyReward ? 1f : 0.25f;
		m_ShopDailyRewardButtonDesc.Color = color;

		color = m_ShopDailyRewardButtonSpark.Color;
		color.a = bCanHaveDailyReward ? 1f : 0.25f;
		m_ShopDailyRewardButtonSpark.Color = color;
	}
	
	/// <summary>
	/// The Tapjoy point handlers are subscribed on both platforms. The Amazon purchase handlers are
	/// subscribed only when the platform is not Google, and Google instead initialises IAP. Each
	/// call adds every handler again, so calling this twice makes each event run its handler twice.
	/// </summary>
	public virtual void InitPlugins()
	{
		TapjoyAndroidManager.getUpdatePointsEvent += getUpdatePointsEvent;
		TapjoyAndroidManager.getUpdatePointsFailedEvent += getUpdatePointsFailedEvent;
		TapjoyAndroidManager.getSpendPointsResponseEvent += getSpendPointsResponseEvent;
		TapjoyAndroidManager.getSpendPointsResponseFailedEvent += getSpendPointsResponseFailedEvent;
		
		if(Game.Instance.m_AndroidPlatform == AndroidPlatform.Google) {
			//public key from dashboard
			IAP.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		}
		else {
			// These four handlers carry the whole Amazon purchase flow, and each one ends in
			// CompletePurchase or in a purchase request.
			AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
		}
		
		// Social plugins are initialised on both store platforms.
		FacebookCombo.init();
		TwitterCombo.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
	}
	
	public virtual void getUpdatePointsEvent(int points)
	{
		DoUpdatePointsEvent(points);
	}
	
	/// <summary>
	/// A positive balance is stored and spent in full; the sparks are credited only when the spend
	/// response arrives. Zero or a negative value ends the sync with a message and re-enables the
	/// Tapjoy screen.
	/// </summary>
	public virtual void DoUpdatePointsEvent(int points)
	{
		if(points > 0)
		{
			m_iReceivedTapJoySparks = points;
			// m_iReceivedTapJoySparks must hold this amount until DoGetSpendPointsResponseEvent
			// reads it.
			TapjoyAndroid.spendTapPoints(points);
		}
		else
		{
			Game.Instance.PlayErrorSound(); 
			m_TapjoyMessage.Text = "No free sparks awarded.\nIf you're missing some,\nPress Sync Rewards.";
			m_TapjoyLoadIcon.SetActive(false);
			EnableTapjoyButtons(true);
			
			m_UIManager.blockInput = false;
		}
	}
	
	public virtual void getUpdatePointsFailedEvent(string error)
	{
		DoGetUpdatePointsFailedEvent();
	}
	
	/// <summary>
	/// A failed points query restores the Tapjoy screen so the player can retry with Sync Rewards.
	/// </summary>
	public virtual void DoGetUpdatePointsFailedEvent()
	{
		Game.Instance.PlayErrorSound(); 
		m_TapjoyMessage.Text = "There was an error contacting the server.\nTry again by pressing Sync Rewards.";
		m_TapjoyLoadIcon.SetActive(false);
		EnableTapjoyButtons(true);
		
		m_UIManager.blockInput = false;
	}
	
	public virtual void fullScreenAdDidLoadEvent(bool loaded)
	{
		DoFullScreenAdDidLoadEvent(loaded);
	}
	
	/// <summary>
	/// Shows the server error whatever the loaded argument is. It then removes itself from
	/// fullScreenAdDidLoadEvent, so it runs at most once per subscription.
	/// </summary>
	public virtual void DoFullScreenAdDidLoadEvent(bool loaded)
	{
		Game.Instance.PlayErrorSound(); 
		m_TapjoyMessage.Text = "There was an error contacting the server.\nTry again later.";
		m_TapjoyLoadIcon.SetActive(false);
		EnableTapjoyButtons(true);
		
		m_UIManager.blockInput = false;
		TapjoyAndroidManager.fullScreenAdDidLoadEvent -= fullScreenAdDidLoadEvent;
	}
	
	public virtual void getSpendPointsResponseEvent(string error)
	{
		StartCoroutine(DoGetSpendPointsResponseEvent(error));
	}
	
	/// <summary>
	/// Credits the amount saved by DoUpdatePointsEvent; the error argument is not used. The score
	/// is saved and flushed before the one-second wait, so the credit is already stored if the
	/// coroutine stops during that wait.
	/// </summary>
	public virtual IEnumerator DoGetSpendPointsResponseEvent(string error)
	{
		Game.Instance.m_ScoreManager.AddToScore(m_iReceivedTapJoySparks, 1);
		Game.Instance.m_ScoreManager.SaveScore();
		CodeStage.AntiCheat.PlayerPrefsObscured.Save();
		
		Game.Instance.PlayButtonSound(); 						
		m_TapjoyMessage.Text = "You got free sparks!";
		m_TapjoyLoadIcon.SetActive(false);
		// The reward amount and spark icon are revealed only after this pause, following the
		// message.
		yield return new WaitForSeconds(1f);
		
		Game.Instance.PlayBuySound();
		m_TapjoyReward.gameObject.SetActive(true);
		m_TapjoyReward.Text = string.Empty+m_iReceivedTapJoySparks;				
		m_TapjoySpark.SetActive(true);
		EnableTapjoyButtons(true);
		
		m_UIManager.blockInput = false;
		
		// Clearing the amount means a later spend response without a new points update credits 0.
		m_iReceivedTapJoySparks = 0;
	}
	
	public virtual void getSpendPointsResponseFailedEvent(string error)
	{
		DoGetSpendPointsResponseFailedEvent(error);
	}
	
	public virtual void DoGetSpendPointsResponseFailedEvent(string error)
	{
		Game.Instance.PlayErrorSound(); 
		m_TapjoyMessage.Text = "There was an error contacting the server.\nTry again by pressing Sync Rewards.";
		m_TapjoyLoadIcon.SetActive(false);
		EnableTapjoyButtons(true);
		
		m_UIManager.blockInput = false;
	}
	
	public virtual void OnTapjoyRetryClicked()
	{
		StartCoroutine(DoOnTapjoyRetryClicked());
	}

	/// <summary>
	/// Retry greys the Tapjoy buttons, hides the last reward and queries points. Input stays
	/// blocked until one of the points callbacks clears it.
	/// </summary>
	public virtual IEnumerator DoOnTapjoyRetryClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_TapjoyRetryButton.gameObject, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		EnableTapjoyButtons(false);
		m_TapjoyMessage.Text = "Contacting Server...";
		m_TapjoyLoadIcon.SetActive(true);
		m_TapjoyReward.gameObject.SetActive(false);
		m_TapjoySpark.SetActive(false);
		// The result arrives in getUpdatePointsEvent or getUpdatePointsFailedEvent.
		TapjoyAndroid.getTapPoints();
	}
	
	/// <summary>
	/// Only the label alpha changes here: 1 when enabled, 0.25 when not. Blocking presses relies on
	/// m_UIManager.blockInput.
	/// </summary>
	public virtual void EnableTapjoyButtons(bool bEnabled)
	{
		var color = m_TapjoyRetryButtonText.Color;
		color.a = bEnabled ? 1f : 0.25f;
		m_TapjoyRetryButtonText.Color = color;
		
		color = m_TapjoyBackButtonText.Color;
		color.a = bEnabled ? 1f : 0.25f;
		m_TapjoyBackButtonText.Color = color;
		
		color = m_TapjoyShowOfferWallButtonText.Color;
		color.a = bEnabled ? 1f : 0.25f;
		m_TapjoyShowOfferWallButtonText.Color = color;
	}
	
	public virtual void OnTapjoyOfferWallClicked()
	{
		StartCoroutine(DoOnTapjoyOfferWallClicked());
	}
	
	/// <summary>
	/// Opening the offer wall leaves input blocked and marks m_bAccessedTapjoy. OnApplicationPause
	/// uses that mark to fetch points when the app resumes.
	/// </summary>
	public virtual IEnumerator DoOnTapjoyOfferWallClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_TapjoyShowOfferWallButton.gameObject, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		EnableTapjoyButtons(false);
		m_TapjoyMessage.Text = "Contacting Server...";
		m_TapjoyLoadIcon.SetActive(true);
		m_TapjoyReward.gameObject.SetActive(false);
		m_TapjoySpark.SetActive(false);
		
		m_bAccessedTapjoy = true;
		TapjoyAndroid.showOffers();
	}
	
	public virtual void OnTapjoyBackClicked()
	{
		StartCoroutine(DoOnTapjoyBackClicked());
	}
	
	public virtual IEnumerator DoOnTapjoyBackClicked()
	{
		Game.Instance.PlayButtonSound(); 
		m_UIManager.blockInput = true;
		Game.Instance.DoButtonScaleBump(m_TapjoyBackButton.gameObject, 1);
		yield return new WaitForSeconds(ButtonWaitTime);
		
		m_eNextMenuState = MenuState.Shop;
		StartCoroutine(MoveMenuTapjoy(false));
	}
	
	/// <summary>
	/// Unity calls this with pause false when the app resumes. Points are fetched only if the
	/// Tapjoy screen is current and the offer wall was opened.
	/// </summary>
	public virtual void OnApplicationPause(bool pause)
	{
		if(!pause && m_eMenuState == MenuState.Tapjoy && m_bAccessedTapjoy)
		{
			// The flag is cleared first, so each visit to the offer wall triggers a single fetch.
			m_bAccessedTapjoy=false;
			TapjoyAndroid.getTapPoints();
		}
	}
	
	/// <summary>
	/// The three bundle callbacks differ only in the sparks granted: 100000, 500000 and 1500000.
	/// </summary>
	public virtual void onPurchaseBundle1(bool succeed)
	{
		CompletePurchase(succeed, 100000);
	}
	
	public virtual void onPurchaseBundle2(bool succeed)
	{ 
		CompletePurchase(succeed, 500000);
	}
	
	public virtual void onPurchaseBundle3(bool succeed)
	{
		CompletePurchase(succeed, 1500000);
	}
		
	/// <summary>
	/// Each Amazon callback that ends a purchase also sets m_fAmazonTimeOut back to 0.
	/// </summary>
	public virtual void itemDataRequestFailedEvent()
	{
		CompletePurchase(false, 0);
		m_fAmazonTimeOut = 0f;
	}
	
	/// <summary>
	/// Only a reply with exactly one available item goes on to a purchase request; the outcome then
	/// arrives in purchaseSuccessfulEvent or purchaseFailedEvent.
	/// </summary>
	public virtual void itemDataRequestFinishedEvent(List<string> unavailableSkus, List<AmazonItem> availableItems)
	{
		print("### count: "+availableItems.Count);
		if (availableItems.Count == 1)
		{				
			print("### count: "+"initiatePurchaseRequest "+availableItems[0].sku);
			AmazonIAP.initiatePurchaseRequest(availableItems[0].sku);
		}
		else
		{
			CompletePurchase(false, 0);	
			m_fAmazonTimeOut = 0f;
		}
	}
		
	public virtual void purchaseFailedEvent(string reason)
	{
		print("### purchaseFailedEvent "+reason);
		CompletePurchase(false, 0);
		m_fAmazonTimeOut = 0f;
	}
	
	/// <summary>
	/// The receipt's SKU is matched against the three Amazon IDs to choose the amount. A SKU
	/// matching none of them calls no bundle handler, so CompletePurchase does not run for it.
	/// </summary>
	public virtual void purchaseSuccessfulEvent(AmazonReceipt receipt)
	{
		print("### purchaseSuccessfulEvent "+receipt.sku);
		
		if(receipt.sku == m_AmazonBoostBundleID)
			onPurchaseBundle1(true);
		else if(receipt.sku == m_AmazonAwesomeBundleID)
			onPurchaseBundle2(true);
		else if(receipt.sku == m_AmazonEpicBundleID)
			onPurchaseBundle3(true);
		
		m_fAmazonTimeOut = 0f;
	}
	
	/// <summary>
	/// Both outcomes hide the server message, unblock input, re-enable the shop buttons and show a
	/// message. Example: a successful Awesome purchase on a score of 1200 adds 500000 and shows
	/// "501200".
	/// </summary>
	public virtual void CompletePurchase(bool succeed, int iPoints) {
		if(succeed) {
			Game.Instance.PlayBuySound();
			Game.Instance.m_ScoreManager.AddToScore(iPoints, 1);
			m_ShopSparks.Text = string.Empty+Mathf.FloorToInt(Game.Instance.m_ScoreManager.GetScore());
			// Any successful bundle purchase also sets the ads-removed flag. The saves that follow
			// persist it together with the score.
			CodeStage.AntiCheat.PlayerPrefsObscured.SetInt(Game.AddsRemovedKey, 1);
			Game.Instance.m_ScoreManager.SaveScore();
			CodeStage.AntiCheat.PlayerPrefsObscured.Save();
			// The banner is destroyed and the ad placement updated right away, and doubled sparks
			// are enabled for the session.
			AdMob.destroyBanner();
			UpdateAdPlacement();
			Game.Instance.EnableDoubledSparks();
		} else
			Game.Instance.PlayErrorSound();
			
		// Runs for success and failure alike, ending the purchase state started by the bundle
		// buttons.
		m_ServerMessage.gameObject.SetActive(false);
		m_UIManager.blockInput = false;
		EnableShopButtons(true);
		if (succeed)
			ShowShopMessage("Success!", "Your purchase was successful, enjoy it!");
		else
			ShowShopMessage("No Purchase!", "The purchase has failed or was canceled. You were not charged.");
	}
}

/*
 * Runs the game's title menu. Each screen change is a coroutine that slides the outgoing panel
 * away with iTween; OnMenuMoveDone then copies m_eNextMenuState into m_eMenuState and starts the
 * show coroutine for the new screen. A button handler blocks UIManager input, plays a sound and
 * button bump, waits ButtonWaitTime, sets m_eNextMenuState and starts the hide move. Input is
 * unblocked when a move ends with the state already at its target, or when play begins. Awake and
 * Start hide panels, seed saved skill and difficulty values and call EquipAtStart on every armor
 * display. ResetMenu returns to the main menu after play, and OnEnable and OnDisable swap the menu
 * scenery for the in-game HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public partial class MenuScript : DTMonoBehaviour
{
	public string m_AmazonBoostBundleID;
	public string m_AmazonAwesomeBundleID;
	public string m_AmazonEpicBundleID;
	/// <summary>
	/// These three Sparks IDs are private, unlike the Amazon IDs above, so the inspector cannot set
	/// them.
	/// </summary>
	string m_BoostSparksBundleID;
	string m_AwesomeSparksBundleID;
	string m_EpicSparksBundleID;
	
	public Ninja m_Ninja;
	
	/// <summary>
	/// OnEnable, OnDisable and ResetMenu all toggle these transforms as one group.
	/// </summary>
	public List<Transform> MenuButtons;
	
	public List<ArmoringDisplay> ArmDisplayList;
	public List<ArmoringDisplay> ChestDisplayList;
	public List<ArmoringDisplay> HeadDisplayList;
	public List<ArmoringDisplay> LegDisplayList;
	
	public GameObject m_MainMenuRight;
	public GameObject m_MainMenuPlay;
	public GameObject m_MainMenuConfirmation;
	public GameObject m_MainMenuShop;
	public GameObject m_MainMenuTapjoy;
	public GameObject m_MainMenuCredits;
	public GameObject m_MainMenuTop;
	public GameObject m_MainMenuChallenges;
	
	public Transform Armory;
	public Transform ExitHighScoreButton;
	public GameObject m_ArmoryButton;
	public GameObject m_PlayButton;
	public GameObject m_MissionContinueButton;
	public GameObject m_MissionRestartButton;
	public SpriteText m_MissionMenuLabel;
	
	public GameObject m_ConfirmationYesButton;
	public GameObject m_ConfirmationNoButton;
	public GameObject m_ShopButton;
	public GameObject m_ShopArmoryButton;
	public GameObject m_ShopSkillTreeButton;
	
	public UIButton m_ShopDailyRewardButton;
	public SpriteText m_ShopDailyRewardButtonText;
	public SpriteText m_ShopDailyRewardButtonDesc;
	public PackedSprite m_ShopDailyRewardButtonSpark;
	
	
	public GameObject m_ShopFreeSparksButton;
	
	public GameObject m_ShopBundle1Button;
	public GameObject m_ShopBundle2Button;
	public GameObject m_ShopBundle3Button;
	
	public GameObject m_ShopBackButton;
	public SpriteText m_ShopSparks;
	
	
	public GameObject m_DifficultyEasyButton;
	public GameObject m_DifficultyNormalButton;
	public GameObject m_DifficultyHardButton;
	public GameObject m_DifficultyBackButton;
	
	public GameObject m_RateYesButton;
	public GameObject m_RateNoButton;
	public GameObject m_OptionsButton;
	public GameObject m_TechniquesButton;
	public GameObject m_TutorialButton;
	public GameObject m_ChallengesButton;
	public GameObject m_HighscoresButton;
	public GameObject m_ExitArmoryButton;
	public GameObject m_ExitSkillTreeButton;
	public GameObject m_ExitChallengesButton;
	public GameObject m_ExitHighscoresButton;
	public GameObject m_AcceptOptionsButton;
	public GameObject m_CancelOptionsButton;
	public GameObject m_ExitTutorialButton;
	public GameObject m_InGameTechniquesButton;
	public GameObject m_CreditsButton;
	public GameObject m_CreditsBackButton;
	public UIManager	m_UIManager;
	/// <summary>
	/// Records whether the last hide of the main menu also slid the top panel up, so that the
	/// matching show slides it back down only in that case.
	/// </summary>
	public bool m_bMainMenuTopPanelMoved = false;
	
	public Transform MenuButtonsExitPoint;
	public Transform Lantern;
	public Transform BottomOfTheHouse;
	public List<Transform> m_EquippedMarkerList;
	/// <summary>
	/// Holds the marker index and starts at zero for each new instance.
	/// </summary>
	int CurrentMarkerIndex = 0;
	public UIScrollList SkillScroll;
	public List<SkillDisplay> SkillDisplays;
	public HSDisplay m_HSDisplay;
	
	public Transform TopHouse;
	public Transform BackGround;
	public Transform BackGroundClouds;
	public Transform MenuSkillScroll;
	
	public OptionsManager m_OptionsManager;
	
	public GameObject m_RatePanel;
	/// <summary>
	/// Delay in seconds between a button's scale bump and the start of the screen transition it
	/// triggers.
	/// </summary>
	public static float ButtonWaitTime = 0.15f;
	/// <summary>
	/// Cost step per armor piece: InitArmorCosts charges index i of each list ArmorCostStep times
	/// (i + 1).
	/// </summary>
	public static int ArmorCostStep = 1000;
	
	public Transform ScoreDisplay;
	public Transform ScoreCountDisplay;
	public Transform ScoreCountDisplayMenuPoint;
	public Transform ScoreCountDisplayGamePoint;
	
	public Transform SparkDisplay;
	public Transform SparkCountDisplay;
	public Transform MenuSparkDisplayPoint;
	
	public Transform MainTitleDisplay;
	
	public Camera m_Camera;
	public Camera m_Camera2D;
	public Transform m_ArmoryCameraPoint;
	/// <summary>
	/// Indexed by the integer saved under DifficultyKey, so every saved value must lie in 0 to
	/// Length - 1.
	/// </summary>
	public Difficulty[] m_Difficulties;
	public string[] m_DifficultiesText;
	public static string DifficultyKey = "Difficulty";
	public Transform m_HighscoresDifficultyButton;
	public SpriteText HighscoresDifficultyButtonText;
	
	public Transform SelectedArmoringDisplayMarker;
	public ArmorDetailsDisplay m_ArmorDetailsDisplay;
	
	public SpriteText TotalArmorRatingDisplay;
	
	public Tutorial m_Tutorial;
	
	public string m_RequiredMsg;
	
	public UIButton BackToMenuButton;
	float m_fBaseBackToMenuButtonScale;
	/// <summary>
	/// Screen currently shown. OnMenuMoveDone updates it only after a hide move has finished, so
	/// during a transition it still names the outgoing screen.
	/// </summary>
	[System.NonSerialized]
	public MenuState m_eMenuState = MenuState.MainMenu;
	/// <summary>
	/// Target screen, set by button handlers before the hide move starts and read by OnMenuMoveDone
	/// once that move ends.
	/// </summary>
	MenuState m_eNextMenuState;
	MenuState m_ePreviousMenuState;
	bool m_bIsInInGameSkillTree = false;
	/// <summary>
	/// Public flag that the code shown here never reads or writes.
	/// </summary>
	[System.NonSerialized]
	public bool m_bAlreadyPaused = false;
	public BackToMenuConfirmationDisplay m_BackToMenuConfirmationDisplay;
	/// <summary>
	/// Counts ResetMenu calls that happen while "SeenRatePanel" is unset. The count is not saved,
	/// so it starts again from zero each time this component is created.
	/// </summary>
	int m_iRatePanelCount = 0;
	
	public SpriteText	m_TapjoyMessage;
	public GameObject	m_TapjoyLoadIcon;
	public SpriteText	m_TapjoyReward;
	public GameObject	m_TapjoySpark;
	public UIButton		m_TapjoyRetryButton;
	public UIButton		m_TapjoyBackButton;
	public UIButton		m_TapjoyShowOfferWallButton;
	public SpriteText	m_TapjoyRetryButtonText;
	public SpriteText	m_TapjoyBackButtonText;
	public SpriteText	m_TapjoyShowOfferWallButtonText;
	
	public SpriteText	m_ServerMessage;
	public GameObject	m_ServerMessageLoadIcon;
	
	public SpriteText[]	m_ShopTexts;
	public PackedSprite[]	m_ShopSprites;
	public GameObject	m_ShopMessage;
	public SpriteText	m_ShopMessageMessage;
	public SpriteText	m_ShopMessageTitle;
	
	float m_fMainTitlePosY;
	/// <summary>
	/// World y of SparkCountDisplay captured in Awake. OnDisable puts the counter back at this
	/// height after menu screens have moved it to MenuSparkDisplayPoint.
	/// </summary>
	float m_fSparkDisplayY;
	
	/// <summary>
	/// Tapjoy message text as set in the scene, kept so MoveMenuTapjoy can restore it each time the
	/// panel opens.
	/// </summary>
	string m_szTapjoyBaseText;
	bool	m_bAccessedTapjoy;
	int	m_iReceivedTapJoySparks = 0;
	public Color	DisabledButtonColor;
	float m_fAmazonTimeOut = 0;
		
	public override void Awake()
	{
		// Costs are assigned first, before any display is shown or equipped.
		InitArmorCosts();
		
		m_fSparkDisplayY = SparkCountDisplay.position.y;
		
		// Static fields on ArmoringDisplay are shared by every instance, so the rating text and
		// details display set here serve all four lists.
		ArmoringDisplay.TotalArmorRatingDisplay = TotalArmorRatingDisplay;
		
		BackToMenuButton.gameObject.SetActive( false );
		
		ScoreDisplay.gameObject.SetActive( false );
		ScoreCountDisplay.gameObject.SetActive( false );
		
		SparkDisplay.gameObject.SetActive( false );
		SparkCountDisplay.gameObject.SetActive( false );

		m_BackToMenuConfirmationDisplay.gameObject.SetActive( false );
		
		m_OptionsManager.gameObject.SetActive( false );

		m_RatePanel.SetActive( false );
		TopHouse.gameObject.SetActive( false );
		BackGround.gameObject.SetActive( false );
		BackGroundClouds.gameObject.SetActive( false );
		
		m_MainMenuPlay.SetActive( false );
		m_MainMenuConfirmation.SetActive( false );
		m_MainMenuShop.SetActive( false );
		m_MainMenuTapjoy.SetActive( false );
		m_MainMenuCredits.SetActive( false );
		m_ShopMessage.SetActive( false );
		
		m_ServerMessage.gameObject.SetActive( false );
		
		// Resets the right-hand panel to local x 0. MoveMainMenu only moves it by relative
		// amounts, so this is the reference position.
		m_MainMenuRight.transform.localPosition = new Vector3( 0, m_MainMenuRight.transform.localPosition.y, m_MainMenuRight.transform.localPosition.z );
		
		foreach( SkillDisplay skilldisplay in SkillDisplays )
		{
			// Only missing keys are written, so skill states already saved are never overwritten.
			// Null entries in SkillDisplays are skipped.
			if(skilldisplay && !CodeStage.AntiCheat.PlayerPrefsObscured.HasKey( skilldisplay.Key ))
			{
				CodeStage.AntiCheat.PlayerPrefsObscured.SetInt( skilldisplay.Key, SkillDisplay.AvailableToUnlock );
			}
		}
		
		// Hides the skill scroll and its description display so the menu starts without them.
		ExitSkillTree( ); 
		
		ExitHighScoreDisplay( );
		
		ArmoringDisplay.m_ArmorDetailsDisplay = m_ArmorDetailsDisplay;
		
		m_fBaseBackToMenuButtonScale = BackToMenuButton.transform.localScale.x;

		// Must run before anything changes m_TapjoyMessage, or a changed text would be stored as
		// the base text.
		m_szTapjoyBaseText = m_TapjoyMessage.Text;
		
		InitPlugins();
	}
	
	//Override Methods
    public override void ExitHighScoreDisplay()
	{
		// Hides the score HUD, moves the score counter back to the in-game height, clears the
		// high-score list and hides it.
		ScoreDisplay.gameObject.SetActive( false );
		ScoreCountDisplay.gameObject.SetActive( false );
		
		Vector3 tempPos = ScoreCountDisplay.position;
		tempPos.y = ScoreCountDisplayGamePoint.position.y;
		ScoreCountDisplay.position = tempPos;
		
		m_HSDisplay.EmptyScrollList();
		m_HSDisplay.gameObject.SetActive( false );
	}

	public override void Start()
	{
		// Reads the saved index and applies that Difficulty at once. It then stores the index one
		// step back, so SetDifficulty's forward step lands on the same value. With 3 difficulties
		// and saved 0, the code stores 2 and SetDifficulty turns (2 + 1) % 3 back into 0.
		int savedDifficulty = CodeStage.AntiCheat.PlayerPrefsObscured.GetInt( DifficultyKey, 0 );
		Game.Instance.m_Difficulty = m_Difficulties[savedDifficulty];
		Game.Instance.m_Difficulty.ResetValues();
		CodeStage.AntiCheat.PlayerPrefsObscured.SetInt( DifficultyKey, ( savedDifficulty > 0 ? savedDifficulty - 1 : m_Difficulties.Length - 1 ) );
		
		SetDifficulty();
		
		EquipAtStart();
		
		m_Ninja.NinjaArmor.ResetPeices();
		
		DeactivateMenuDisplay();
		
		Game.Instance.LoadSavedMission();//load the current mission
		// Mission numbers are zero-based internally, so mission 0 is shown as "Mission 1".
		m_MissionMenuLabel.Text = "Mission " + ( Game.Instance.GetMission() + 1); //we add one because 0 is mission 1.
		
		// Stores the title's starting height in m_fMainTitlePosY.
		m_fMainTitlePosY = MainTitleDisplay.position.y;
		UpdateAdPlacement();
	}
	
	public override void EquipAtStart( )
	{
		// Each of the four armor lists receives EquipAtStart in the same order, arm through leg.
		foreach( ArmoringDisplay display in ArmDisplayList )
		{
			display.EquipAtStart();
		}
		
		foreach( ArmoringDisplay display in ChestDisplayList )
		{
			display.EquipAtStart();
		}
		
		foreach( ArmoringDisplay display in HeadDisplayList )
		{
			display.EquipAtStart();
		}
		
		foreach( ArmoringDisplay display in LegDisplayList )
		{
			display.EquipAtStart();
		}
	}
	
	
	public override void OnDisable()
	{
		// Each reference is checked before use, so disabling during teardown tolerates destroyed
		// objects. The score displays are shown only outside FreePlay mode.
		if( BackToMenuButton ) BackToMenuButton.gameObject.SetActive( true );
		if( ScoreDisplay && Game.Instance.m_CurrentMode != Game.Mode.FreePlay ) ScoreDisplay.gameObject.SetActive( true );
		if( ScoreCountDisplay && Game.Instance.m_CurrentMode != Game.Mode.FreePlay ) ScoreCountDisplay.gameObject.SetActive( true );
		if( SparkDisplay ) SparkDisplay.gameObject.SetActive( true );

		if( SparkCountDisplay )
		{
			SparkCountDisplay.gameObject.SetActive( true );
			// Puts the spark counter back at the in-game height recorded in Awake.
			Vector3 tempPos = SparkCountDisplay.position;
			tempPos.y = m_fSparkDisplayY;
			SparkCountDisplay.position = tempPos;

		}

		foreach( Transform menuButton in MenuButtons )
		{
			if( menuButton ) menuButton.gameObject.SetActive( false );
		}
		
		if( Lantern ) Lantern.gameObject.SetActive( false );
		if( BottomOfTheHouse ) BottomOfTheHouse.gameObject.SetActive( false );
	}

	public override void OnEnable()
	{
		foreach( Transform menuButton in MenuButtons )
		{
			// Unlike OnDisable, this has no null checks, so every MenuButtons entry, Lantern and
			// BottomOfTheHouse must exist.
			menuButton.gameObject.SetActive( true );
		}
		
		Lantern.gameObject.SetActive( true );
		BottomOfTheHouse.gameObject.SetActive( true );
	}
	
	public override void ExitMenu( )
	{
		// Does nothing unless the ninja is Standing. A Fight or Tutorial transition still unblocks
		// input in OnMenuMoveDone even when this returns early.
		if( m_Ninja.GetCurrentState() == BaseNinja.State.Standing )
		{
			// Removes the ad banner before play. ResetMenu and UpdateAdPlacement create it again.
			AdMob.destroyBanner();
			m_Ninja.MenuJump();
			TopHouse.gameObject.SetActive( true );
			BackGround.gameObject.SetActive( true );
			BackGroundClouds.gameObject.SetActive( true );
			m_Ninja.ResetNinja();
			Game.Instance.PlayButtonSound();
			GlyphManager.Instance.StartGame();
		}
	}

	public override void ResetMenu( )
	{
		// Sets the state directly with no transition. m_eNextMenuState is left unchanged, and the
		// next button handler overwrites it.
		m_eMenuState = MenuState.MainMenu;
		
		BackToMenuButton.gameObject.SetActive( false );
		
		ScoreDisplay.gameObject.SetActive( false );
		ScoreCountDisplay.gameObject.SetActive( false );
		
		SparkDisplay.gameObject.SetActive( false );
		SparkCountDisplay.gameObject.SetActive( false );

		m_Ninja.ResetNinja();
		TopHouse.gameObject.SetActive( false );
		BackGround.gameObject.SetActive( false );
		BackGroundClouds.gameObject.SetActive( false );
		MainTitleDisplay.gameObject.SetActive( true );

		EquipAtStart();
		
		for( int i = 0; i < MenuButtons.Count; ++i )
		{
			MenuButtons[i].gameObject.SetActive( true );
		}
		
		// Puts the right panel back at local x 0 and the top panel at local y 0. This clears any
		// offsets left by a transition that was interrupted by play.
		m_MainMenuRight.transform.localPosition = new Vector3( 0, m_MainMenuRight.transform.localPosition.y, m_MainMenuRight.transform.localPosition.z );

		m_MainMenuTop.transform.localPosition = new Vector3( m_MainMenuTop.transform.localPosition.x, 0, m_MainMenuTop.transform.localPosition.z );
		
		Game.Instance.LoadSavedMission();//load the current mission
		m_MissionMenuLabel.Text = "Mission " + ( Game.Instance.GetMission() + 1 ); //we add one because 0 is mission 1.
		
		if( !CodeStage.AntiCheat.PlayerPrefsObscured.HasKey( "SeenRatePanel" ) )
		{
			// On the fifth call without the saved key, the rate panel opens at world x 0 and the
			// key is written, so it never opens again.
			++m_iRatePanelCount;
			if( m_iRatePanelCount >= 5 )
			{
				Game.Instance.PlayPaperSound();
				m_RatePanel.SetActive( true );
				m_RatePanel.transform.position = new Vector3( 0, m_RatePanel.transform.position.y, m_RatePanel.transform.position.z );
				
				CodeStage.AntiCheat.PlayerPrefsObscured.SetInt( "SeenRatePanel", 1 );
			}
		}
		
		// The banner appears only if the ads-removed key has never been saved.
		if( !CodeStage.AntiCheat.PlayerPrefsObscured.HasKey(Game.AddsRemovedKey))
			AdMob.createBanner(	AdMobBanner.SMART_BANNER,
								AdMobLocation.BOTTOM_LEFT);
		
		// Flushes the rate-panel key written above.
		CodeStage.AntiCheat.PlayerPrefsObscured.Save();
		
		Game.Instance.m_WeatherManager.m_RainManager.SetActive( false );
	}

	public override void ArmoryButtonClick( )
	{
		// The click is handled as a coroutine so the button bump can play during the
		// ButtonWaitTime delay.
		StartCoroutine( DoArmoryButtonClick() );
	}
	
	public override IEnumerator DoArmoryButtonClick( )
	{
		// Input stays blocked until the Armory show move ends in OnMenuMoveDone. Trace: this
		// coroutine calls MoveMainMenu(false), which finishes and starts MoveArmory(true); that
		// move returns to OnMenuMoveDone with the state equal to its target, which unblocks input.
		m_UIManager.blockInput = true;
		Game.Instance.PlayButtonSound();
		Game.Instance.DoButtonScaleBump( m_ArmoryButton, 1 );
		yield return new WaitForSeconds( ButtonWaitTime );
		
		m_eNextMenuState = MenuState.Armory;
		MoveMainMenu( false );
	}
	
	public override void ExitArmory( )
	{
		StartCoroutine( DoExitArmory() );
	}
	
	public override IEnumerator DoExitArmory( )
	{
		// Same pattern as DoArmoryButtonClick in reverse: the Armory slides out first, then
		// OnMenuMoveDone shows the main menu.
		m_UIManager.blockInput = true;
		Game.Instance.PlayButtonSound();
		Game.Instance.DoButtonScaleBump( m_ExitArmoryButton, 0.32504f);
		yield return new WaitForSeconds( ButtonWaitTime );
		
		m_eNextMenuState = MenuState.MainMenu;
		StartCoroutine( MoveArmory( false ) );
	}
	
	public override void MoveMainMenu( bool bShow )
	{
		// Every slide of the main menu through this overload also moves the top panel when hiding.
		StartCoroutine( MoveMainMenu( bShow, true) );
	}
	
	public override IEnumerator MoveMainMenu( bool bShow, bool bSlideTopPanel )
	{
		Game.Instance.PlayMainMenuSound();

		if( bShow )
		{
			// Each move is relative, so a show must follow a matching hide. Otherwise the panel
			// ends one screen width off.
			iTween.MoveBy( m_MainMenuRight, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			
			if( m_bMainMenuTopPanelMoved )
				iTween.MoveBy( m_MainMenuTop, iTween.Hash( "y", -Game.Instance.m_fScreenWorldHeight, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
		}
		else
		{
			iTween.MoveBy( m_MainMenuRight, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			// Recorded before the move so the next show knows whether to bring the top panel back.
			m_bMainMenuTopPanelMoved = bSlideTopPanel;
			if( bSlideTopPanel )
				iTween.MoveBy( m_MainMenuTop, iTween.Hash( "y", Game.Instance.m_fScreenWorldHeight, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
		}
		
		// Waits the same 0.25 s that the tweens take, so OnMenuMoveDone runs once the panels have
		// arrived.
		yield return new WaitForSeconds( 0.25f );
		OnMenuMoveDone();
	}
	
	public override IEnumerator MoveInGameInterface( bool bShow )
	{
		Game.Instance.PlayMainMenuSound();
		
		if( bShow )
		{
			// Slides the back button and score displays left by one screen width. The hide branch
			// below moves them the same distance right.
			iTween.MoveBy( BackToMenuButton.gameObject, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			iTween.MoveBy( ScoreDisplay.gameObject, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			iTween.MoveBy( ScoreCountDisplay.gameObject, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			
			yield return new WaitForSeconds( 0.25f );
			
			// Notifies GlyphManager only after the slide has finished.
			GlyphManager.Instance.OnSkillTreeOut();
			
			m_bIsInInGameSkillTree = false;
		}
		else
		{
			iTween.MoveBy( BackToMenuButton.gameObject, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			iTween.MoveBy( ScoreDisplay.gameObject, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			iTween.MoveBy( ScoreCountDisplay.gameObject, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			
			yield return new WaitForSeconds( 0.25f );
		}
		
		OnMenuMoveDone();
	}
	
	public override IEnumerator MoveArmory( bool bShow )
	{
		Game.Instance.PlayArmorySound();
		
		if( bShow )
		{
			// The armor displays, details panel, marker and rating text are activated before the
			// slide so they move in with it.
			ActivateMenuDisplay();
			
			iTween.MoveTo( m_Camera.gameObject, iTween.Hash( "position", m_ArmoryCameraPoint.position, "time", 0.25f, "easetype", iTween.EaseType.easeInOutQuad ) );

			Armory.gameObject.SetActive( true );
			// Starts the Armory one screen width right of its DynamicUIObject base x and slides it
			// back onto that base, whatever position it was left at. The Armory must carry a
			// DynamicUIObject.
			Armory.localPosition = new Vector3( GetDynamicUIObject(Armory.gameObject).m_fBaseLocalPosition + Game.Instance.m_fScreenWorldWidth, Armory.localPosition.y, Armory.localPosition.z );
			
			iTween.MoveBy( Armory.gameObject, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			
			yield return new WaitForSeconds( 0.25f );

			SparkDisplay.gameObject.SetActive( true );
			SparkCountDisplay.gameObject.SetActive( true );
			
			// The spark counter is raised to the menu height only after arrival, while the in-game
			// height stays saved in m_fSparkDisplayY.
			Vector3 tempPos = SparkCountDisplay.position;
			tempPos.y = MenuSparkDisplayPoint.position.y;
			SparkCountDisplay.position = tempPos;
		}
		else
		{
			SparkDisplay.gameObject.SetActive( false );
			SparkCountDisplay.gameObject.SetActive( false );
			
			// The camera returns to Game.Instance.MenuCameraPosition. Armory stays active after
			// sliding out and is not reset here.
			iTween.MoveTo( m_Camera.gameObject, iTween.Hash( "position", Game.Instance.MenuCameraPosition, "time", 0.25f, "easetype", iTween.EaseType.easeInOutQuad ) );
			
			iTween.MoveBy( Armory.gameObject, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			
			yield return new WaitForSeconds( 0.25f );
		}
		
		OnMenuMoveDone();
	}

	public override IEnumerator MoveSkillTree( bool bShow )
	{
		Game.Instance.PlaySkillTreeSound();

		if( bShow )
		{
			MenuSkillScroll.gameObject.SetActive( true );
			// Both skill objects start 1.5 screen widths to the right and move by -1.5 widths,
			// ending at local x 0. Hiding moves them back out to 1.5 widths.
			MenuSkillScroll.localPosition = new Vector3( Game.Instance.m_fScreenWorldWidth * 1.5f, MenuSkillScroll.localPosition.y, MenuSkillScroll.localPosition.z );
			SkillDisplay.m_SkillDescriptionDisplay.gameObject.SetActive( true );
			SkillDisplay.m_SkillDescriptionDisplay.transform.localPosition = new Vector3( Game.Instance.m_fScreenWorldWidth * 1.5f, SkillDisplay.m_SkillDescriptionDisplay.transform.localPosition.y, SkillDisplay.m_SkillDescriptionDisplay.transform.localPosition.z );

			UpdateSkillTree();
			iTween.MoveBy( MenuSkillScroll.gameObject, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth * 1.5f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			iTween.MoveBy( SkillDisplay.m_SkillDescriptionDisplay.gameObject, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth * 1.5f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			
			yield return new WaitForSeconds( 0.25f );
			
			SparkDisplay.gameObject.SetActive( true );
			SparkCountDisplay.gameObject.SetActive( true );
			
			// The counter is moved to the menu height only outside the in-game skill tree.
			if( !m_bIsInInGameSkillTree )
			{
				Vector3 tempPos = SparkCountDisplay.position;
				tempPos.y = MenuSparkDisplayPoint.position.y;
				SparkCountDisplay.position = tempPos;
			}
		}
		else
		{
			// When the next state is InGame, the spark display stays visible for play.
			if( m_eNextMenuState != MenuState.InGame )
			{
				SparkDisplay.gameObject.SetActive( false );
				SparkCountDisplay.gameObject.SetActive( false );
			}
			iTween.MoveBy( MenuSkillScroll.gameObject, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth * 1.5f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			iTween.MoveBy( SkillDisplay.m_SkillDescriptionDisplay.gameObject, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth * 1.5f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			yield return new WaitForSeconds( 0.25f );
		}
		
		OnMenuMoveDone();
	}
	
	// Every move ends here. A move that hid a screen starts the show of the next one; the show
	// ends here again with the state already set, and only unblocks input.
	void OnMenuMoveDone()
	{
		// Equal states mean this is the end of a show move, not of a hide.
		if( m_eMenuState == m_eNextMenuState )
		{
			m_UIManager.blockInput = false;
			return;
		}
		
		// The previous state is kept before the switch, for any code that needs to know the screen
		// being left.
		m_ePreviousMenuState = m_eMenuState;
		m_eMenuState = m_eNextMenuState;
		
		switch( m_eMenuState )
		{
		case MenuState.MainMenu:
			MoveMainMenu( true );
			break;
		case MenuState.Play:
			StartCoroutine( MoveMenuPlay( true, false ) );
			break;
		case MenuState.Confirmation:
			StartCoroutine( MoveMenuConfirmation( true, false ) );
			break;
		// Fight and Tutorial have no show move, so input is unblocked here directly. Tutorial also
		// saves "SeenTutorial" and forces FreePlay mode before ExitMenu runs.
		case MenuState.Fight:
			ExitMenu();
			m_UIManager.blockInput = false;
			break;
		case MenuState.Tutorial:
			CodeStage.AntiCheat.PlayerPrefsObscured.SetInt( "SeenTutorial", 1 );
			Game.Instance.m_CurrentMode = Game.Mode.FreePlay;
			m_Tutorial.gameObject.SetActive( true );
			ExitMenu();
			m_UIManager.blockInput = false;
			break;
		case MenuState.Armory:
			StartCoroutine( MoveArmory( true ) );
			break;
		case MenuState.SkillTree:
			StartCoroutine( MoveSkillTree( true ) );
			break;
		case MenuState.Challenges:
			StartCoroutine( MoveChallenges( true ) );
			break;
		case MenuState.Shop:
			StartCoroutine( MoveMenuShop( true ) );
			break;
		case MenuState.Tapjoy:
			StartCoroutine( MoveMenuTapjoy( true ) );
			break;
		case MenuState.Credits:
			StartCoroutine( MoveMenuCredits( true ) );
			break;
		case MenuState.Options:
			StartCoroutine( MoveOptions( true ) );
			break;
		case MenuState.InGame:
			StartCoroutine( MoveInGameInterface( true ) );
			break;
		}
	}
	
	// A shown panel starts one screen width to the right and slides in to local x 0; a hidden one
	// slides out and is deactivated once it has arrived.
	IEnumerator MoveMenuPanel( GameObject panel, bool bShow, bool bSlideTopPanel )
	{
		Game.Instance.PlayMainMenuSound();
		
		if( bShow )
		{
			panel.SetActive( true );
			// Setting x before tweening makes the show independent of where the last hide left the
			// panel.
			panel.transform.localPosition = new Vector3( Game.Instance.m_fScreenWorldWidth, panel.transform.localPosition.y, panel.transform.localPosition.z );
			iTween.MoveBy( panel, iTween.Hash( "x", -Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
		}
		else
		{
			iTween.MoveBy( panel, iTween.Hash( "x", Game.Instance.m_fScreenWorldWidth, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
			// The top panel may move here, but m_bMainMenuTopPanelMoved is not updated.
			if( bSlideTopPanel )
				iTween.MoveBy( m_MainMenuTop, iTween.Hash( "y", Game.Instance.m_fScreenWorldHeight, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad ) );
		}
		
		yield return new WaitForSeconds( 0.25f );
		
		// Deactivation waits until the slide has finished, so the panel stays visible as it
		// leaves.
		if( !bShow )
			panel.SetActive( false );
		OnMenuMoveDone();
	}
	
	public virtual IEnumerator MoveMenuPlay( bool bShow, bool bSlideTopPanel )
	{
		// These wrappers are not iterators. Work done in them before the return runs when they are
		// called, before StartCoroutine runs the first step.
		return MoveMenuPanel( m_MainMenuPlay, bShow, bSlideTopPanel );
	}
	
	public virtual IEnumerator MoveMenuConfirmation( bool bShow, bool bSlideTopPanel )
	{
		return MoveMenuPanel( m_MainMenuConfirmation, bShow, bSlideTopPanel );
	}
	
	public virtual IEnumerator MoveMenuShop( bool bShow )
	{
		if( bShow )
		{
			// The shop's spark count is the current score rounded down, for example 1234.9 shown
			// as "1234".
			m_ShopSparks.Text = string.Empty + Mathf.FloorToInt( Game.Instance.m_ScoreManager.GetScore() );
			UpdateDailyRewardButton();
		}
		else
		{
			// Closes any open shop message when the shop is hidden.
			m_ShopMessage.SetActive( false );
		}
		return MoveMenuPanel( m_MainMenuShop, bShow, false );
	}
	
	public virtual IEnumerator MoveMenuTapjoy( bool bShow )
	{
		if( bShow )
		{
			// Resets the panel before it slides in: base message, no spinner, reward or spark, and
			// buttons enabled.
			m_TapjoyMessage.Text = m_szTapjoyBaseText;
			m_TapjoyLoadIcon.SetActive( false );
			m_TapjoyReward.gameObject.SetActive( false );
			m_TapjoySpark.SetActive( false );
			EnableTapjoyButtons( true );
		}
		return MoveMenuPanel( m_MainMenuTapjoy, bShow, false );
	}
	
	public virtual IEnumerator MoveMenuCredits( bool bShow )
	{
		return MoveMenuPanel( m_MainMenuCredits, bShow, false );
	}
	
	public virtual IEnumerator MoveChallenges( bool bShow )
	{
		return MoveMenuPanel( m_MainMenuChallenges, bShow, false );
	}
	
	public virtual IEnumerator MoveOptions( bool bShow )
	{
		// Init runs on the OptionsManager before the options panel is activated and slid in.
		if( bShow )
			m_OptionsManager.Init();
		return MoveMenuPanel( m_OptionsManager.gameObject, bShow, false );
	}
	
	public virtual void SetActualDifficulty( int iDifficulty )
	{
		// Switches to Normal mode and applies the chosen difficulty without saving the index under
		// DifficultyKey.
		Game.Instance.m_CurrentMode = Game.Mode.Normal;
		Game.Instance.m_Difficulty = m_Difficulties[iDifficulty];
		Game.Instance.m_Difficulty.ResetValues();
	}
	
	// Steps the saved difficulty to the next one, wrapping to the first after the last.
	public virtual void SetDifficulty()
	{
		// With 3 difficulties, a saved 2 becomes (2 + 1) % 3 = 0. The result is passed to
		// SetCurrentDifficulty.
		SetCurrentDifficulty( ( CodeStage.AntiCheat.PlayerPrefsObscured.GetInt( DifficultyKey, 0 ) + 1 ) % m_Difficulties.Length );
	}
	
	List<ArmoringDisplay>[] ArmoringDisplayLists()
	{
		// A new array is built on each call, in the same arm, chest, head, leg order as
		// EquipAtStart.
		return new List<ArmoringDisplay>[] { ArmDisplayList, ChestDisplayList, HeadDisplayList, LegDisplayList };
	}
	
	// Each piece costs one step more than the one before it in its list.
	public virtual void InitArmorCosts()
	{
		foreach( List<ArmoringDisplay> displayList in ArmoringDisplayLists() )
		{
			for( int i = 0; i < displayList.Count; ++i )
			{
				// With ArmorCostStep 1000, the first piece of each list costs 1000, the second
				// 2000 and the third 3000. Costs depend only on list order.
				displayList[i].Cost = ArmorCostStep * ( i + 1 );
			}
		}
	}
	
	public virtual void ActivateMenuDisplay()
	{
		SetMenuDisplayActive( true );
	}
	
	public virtual void DeactivateMenuDisplay()
	{
		SetMenuDisplayActive( false );
	}
	
	void SetMenuDisplayActive( bool bActive )
	{
		foreach( List<ArmoringDisplay> displayList in ArmoringDisplayLists() )
		{
			foreach( ArmoringDisplay display in displayList )
			{
				// Every armor display, the details panel, the selection marker and the total
				// rating text are switched together.
				display.gameObject.SetActive( bActive );
			}
		}
		
		m_ArmorDetailsDisplay.gameObject.SetActive( bActive );
		SelectedArmoringDisplayMarker.gameObject.SetActive( bActive );
		TotalArmorRatingDisplay.gameObject.SetActive( bActive );
	}
	
	public virtual void UpdateAdPlacement()
	{
		// Same condition and banner type as in ResetMenu. Start calls this after the menu has been
		// set up.
		if( !CodeStage.AntiCheat.PlayerPrefsObscured.HasKey( Game.AddsRemovedKey ) )
			AdMob.createBanner(	AdMobBanner.SMART_BANNER,
								AdMobLocation.BOTTOM_LEFT);
	}
	
	public virtual void ExitSkillTree()
	{
		// Only deactivates the two objects and leaves their positions as they are. MoveSkillTree
		// resets positions on its next show.
		MenuSkillScroll.gameObject.SetActive( false );
		SkillDisplay.m_SkillDescriptionDisplay.gameObject.SetActive( false );
	}
	
	public virtual void UpdateSkillTree()
	{
		foreach( SkillDisplay skilldisplay in SkillDisplays )
		{
			if( skilldisplay )
				skilldisplay.UpdateDisplay();
		}
	}
	
	public virtual DynamicUIObject GetDynamicUIObject( GameObject obj )
	{
		// Returns null when the object has no DynamicUIObject.
		return obj.GetComponent<DynamicUIObject>();
	}
	
	public virtual void EnableShopButtons( bool bEnabled )
	{
		foreach( SpriteText text in m_ShopTexts )
		{
			Color color = text.Color;
			// Only the alpha changes, to 1 or 0.25, so each text and sprite keeps its own tint.
			color.a = bEnabled ? 1f : 0.25f;
			text.Color = color;
		}
		
		foreach( PackedSprite sprite in m_ShopSprites )
		{
			Color color = sprite.Color;
			color.a = bEnabled ? 1f : 0.25f;
			sprite.Color = color;
		}
	}
	
	public virtual void ShowShopMessage( string szTitle, string szMessage )
	{
		// The message stays active until MoveMenuShop hides the shop.
		m_ShopMessage.SetActive( true );
		m_ShopMessageTitle.Text = szTitle;
		m_ShopMessageMessage.Text = szMessage;
	}
}

// The example host's scene: builds the objects that Unity would load from the editor, runs their
// lifecycle, presses buttons by their message names and reports what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat;
using UnityEngine;
using Object = UnityEngine.Object;

public class Scene
{
	/// <summary>
	/// Shown looks each name up on MenuScript as a public field with the m_ prefix first, then as
	/// written, and lists the shown ones in this order.
	/// </summary>
	public static readonly string[] Screens = { "MainMenuRight", "MainMenuPlay", "MainMenuConfirmation", "MainMenuShop", "MainMenuTapjoy", "MainMenuCredits", "MainMenuChallenges", "Armory", "MenuSkillScroll", "OptionsManager" };
	static readonly string[] Displays = { "MainMenuTop", "RatePanel", "ShopMessage", "ServerMessage", "BackToMenuButton", "ScoreDisplay", "ScoreCountDisplay", "SparkDisplay", "SparkCountDisplay", "BackToMenuConfirmationDisplay", "Tutorial", "HSDisplay" };

	public readonly Game Game;
	public readonly MenuScript Menu;
	public readonly ParticleController Particles;
	/// <summary>
	/// Objects handed out by field name, so a field such as m_Camera gets the same object in every
	/// script filled as shared; the menu is put in first so every m_MenuScript field points at it.
	/// </summary>
	readonly Dictionary<string, Object> m_Shared = new Dictionary<string, Object>();
	/// <summary>
	/// Game objects that get the lifecycle messages and presses, in the order added, each at most
	/// once.
	/// </summary>
	readonly List<GameObject> m_Objects = new List<GameObject>();

	public Scene( string prefsPath = "prefs.txt", AndroidPlatform platform = AndroidPlatform.Google )
	{
		// Plug-in state lives in statics: a new scene starts from a fresh plug-in, as a new app does.
		PlayerPrefsObscured.FilePath = prefsPath;
		// The managers' events are backed by private static fields, so clearing them drops
		// handlers added by an earlier scene.
		foreach( Type manager in new[] { typeof( TapjoyAndroidManager ), typeof( AmazonIAPManager ) } )
			foreach( FieldInfo handlers in manager.GetFields( BindingFlags.Static | BindingFlags.NonPublic ) )
				handlers.SetValue( null, null );
		AdMob.destroyBanner();
		IAP.Pays = AmazonIAP.Pays = false;
		TapjoyAndroid.Points = 0;
		TapjoyAndroid.Error = null;

		// Game is created and registered first, so its Awake sets Game.Instance before any other
		// Awake runs.
		Game = (Game)Create( "Game", typeof( Game ), true );
		Game.m_AndroidPlatform = platform;
		// Made without Create, so it is registered only at the end, after every object Fill makes
		// for it.
		Menu = (MenuScript)new GameObject( "Menu" ).AddComponent( typeof( MenuScript ) );
		m_Shared["m_MenuScript"] = Menu;
		Fill( Menu, true );
		Create( "GlyphManager", typeof( GlyphManager ), true );
		Create( "SkillDescription", typeof( SkillDescriptionDisplay ), true );
		Particles = (ParticleController)Create( "Particles", typeof( ParticleController ), true );
		// Emit steps along a stroke by ParticleFrequency, so it must stay above zero; five
		// particles at most, then the oldest is reused.
		Particles.ParticleFrequency = 1;
		Particles.ParticleCount = 5;
		Register( Menu.m_ServerMessage.gameObject.AddComponent<ServerMessageSpin>() );
		Register( Menu.Armory.gameObject.AddComponent<DynamicUIObject>() );
		m_Objects.Add( Menu.gameObject );

		// Game and the menu share this camera through m_Shared, so Game.Awake, sent at the end of
		// the constructor, keeps this point as MenuCameraPosition.
		Menu.m_Camera.transform.position = new Vector3( 0, 0, -10 );
		Menu.m_ArmoryCameraPoint.position = new Vector3( 20, 0, -10 );
		// Report takes the name at Game.m_Difficulty's index in this array, compared by reference,
		// so both arrays must keep the same order and length.
		Menu.m_Difficulties = Enumerable.Range( 1, 4 ).Select( i => new Difficulty { m_fBaseValue = i } ).ToArray();
		Menu.m_DifficultiesText = new[] { "Easy", "Normal", "Hard", "Mission" };
		Menu.m_AmazonBoostBundleID = "amazon.boostbundle";
		Menu.m_AmazonAwesomeBundleID = "amazon.awesomebundle";
		Menu.m_AmazonEpicBundleID = "amazon.epicbundle";
		Menu.m_TapjoyMessage.Text = "Sync your rewards to collect free sparks.";
		Menu.SkillDisplays.ForEach( display => display.Key = display.name );
		foreach( ArmoringDisplay display in ArmoringDisplays() )
		{
			// Keys are the entry names Fill gave, such as ArmDisplayList1, so a prefs line
			// ArmDisplayList1=2 makes EquipAtStart equip that piece.
			display.Key = display.name;
			// Hidden at first, so Worn lists only pieces that get equipped.
			display.ArmorPiece.SetActive( false );
		}
		Menu.Armory.gameObject.SetActive( false );
		Menu.m_MainMenuChallenges.SetActive( false );
		Menu.m_Tutorial.gameObject.SetActive( false );
		Menu.ScoreCountDisplay.position = Menu.ScoreCountDisplayGamePoint.position = Menu.SparkCountDisplay.position = new Vector3( 0, 4, 0 );
		Menu.MenuSparkDisplayPoint.position = new Vector3( 0, 2, 0 );
		Menu.BackToMenuButton.transform.position = new Vector3( 6, 4, 0 );
		Menu.BackToMenuButton.width = 2;
		// OptionsManager.Start shrinks its panel when this width exceeds the screen; on a screen 8
		// units wide its x scale is multiplied by 0.8.
		Menu.m_OptionsManager.m_TopScroll.AddComponent<Renderer>().bounds.size = new Vector3( 10, 1, 0 );

		// Each message reaches every object before the next is sent, so all Awake methods, which
		// set the static Instance fields, finish before any OnEnable or Start.
		foreach( string message in new[] { "Awake", "OnEnable", "Start" } )
			m_Objects.ForEach( obj => obj.transform.SendMessage( message ) );
	}

	// Sends the button's message to every object, as a tap or the system would, and lets the
	// moves that it starts run to their end.
	public void Press( string message, object value = null, float seconds = 5 )
	{
		m_Objects.ForEach( obj => obj.transform.SendMessage( message, value ) );
		Time.Advance( seconds );
	}

	public IEnumerable<ArmoringDisplay> ArmoringDisplays()
	{
		return Menu.ArmDisplayList.Concat( Menu.ChestDisplayList ).Concat( Menu.HeadDisplayList ).Concat( Menu.LegDisplayList );
	}

	// A panel counts as shown when it is active and stands on the screen.
	public List<string> Shown
	{
		get
		{
			return Screens.Concat( Displays ).Where( name =>
			{
				// A name matching neither field gives a null FieldInfo, and GetValue on it throws.
				object panel = ( typeof( MenuScript ).GetField( "m_" + name ) ?? typeof( MenuScript ).GetField( name ) ).GetValue( Menu );
				GameObject obj = panel as GameObject ?? ( (Component)panel ).gameObject;
				// The centre must lie inside the screen around the origin: on a 16 by 10 screen, x
				// within (-8, 8) and y within (-5, 5).
				return obj.activeSelf && Math.Abs( obj.transform.position.x ) < Game.m_fScreenWorldWidth / 2 && Math.Abs( obj.transform.position.y ) < Game.m_fScreenWorldHeight / 2;
			} ).ToList();
		}
	}

	public List<string> Worn
	{
		get { return ArmoringDisplays().Where( display => display.ArmorPiece.activeSelf ).Select( display => display.Key ).ToList(); }
	}

	public string Report()
	{
		int difficulty = Array.IndexOf( Menu.m_Difficulties, Game.m_Difficulty );
		return Menu.m_eMenuState + " | shown: " + string.Join( " ", Shown )
			+ " | " + Menu.m_MissionMenuLabel.Text + " | highscores: " + Menu.HighscoresDifficultyButtonText.Text
			+ " | difficulty: " + Menu.m_DifficultiesText[difficulty] + ( Game.IsPaused() ? " (paused)" : "" )
			+ " | sparks: " + Game.m_ScoreManager.GetScore() + " | shop: " + Menu.m_ShopSparks.Text
			+ " | offer wall: " + Menu.m_TapjoyMessage.Text.Replace( "\n", " " )
			+ ( Menu.m_ShopMessage.activeSelf ? " | message: " + Menu.m_ShopMessageTitle.Text : "" )
			+ " | worn: " + string.Join( " ", Worn )
			+ " | banner: " + ( AdMob.BannerShown ? "on" : "off" ) + " | input: " + ( Menu.m_UIManager.blockInput ? "blocked" : "free" );
	}

	Component Create( string name, Type type, bool bShared )
	{
		Component component = type == typeof( Transform ) ? new GameObject( name ).transform : new GameObject( name ).AddComponent( type );
		Register( component );
		Fill( component, bShared );
		return component;
	}

	void Register( Component component )
	{
		// Only scripts take messages; SendMessage reaches every component of an object, so listing
		// it twice would run its handlers twice.
		if( component is MonoBehaviour && !m_Objects.Contains( component.gameObject ) )
			m_Objects.Add( component.gameObject );
	}

	// Gives every serialized object field an object. Fields of one name share one object (the same
	// camera, ninja or game for every script), except inside lists, whose entries are each their own.
	void Fill( Component component, bool bShared )
	{
		foreach( FieldInfo field in component.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
		{
			Type type = field.FieldType;
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
			// Skipped as Unity's serializer would, so such fields keep what the scripts set.
			if( field.IsDefined( typeof( NonSerializedAttribute ) ) || field.IsInitOnly )
				continue;
			if( typeof( Object ).IsAssignableFrom( type ) && field.GetValue( component ) == null )
			{
				// An unshared fill still records its new object under the name, so later shared
				// fields of that name get this newest one.
				if( !bShared || !m_Shared.ContainsKey( field.Name ) )
					m_Shared[field.Name] = New( field.Name, type, bShared );
				field.SetValue( component, m_Shared[field.Name] );
			}
			else if( element != null && ( element == typeof( GameObject ) || typeof( Component ).IsAssignableFrom( element ) ) && ( field.GetValue( component ) as ICollection ?? new object[0] ).Count == 0 )
			{
				Array entries = Array.CreateInstance( element, 3 );
				for( int i = 0; i < 3; ++i )
					entries.SetValue( New( field.Name + ( i + 1 ), element, false ), i );
				// A list type is built from the array through its constructor that takes a
				// collection.
				field.SetValue( component, type.IsArray ? entries : Activator.CreateInstance( type, entries ) );
			}
		}
	}

	Object New( string name, Type type, bool bShared )
	{
		if( type == typeof( GameObject ) )
			return new GameObject( name );
		if( typeof( Component ).IsAssignableFrom( type ) )
			return Create( name, type, bShared );
		return (Object)Activator.CreateInstance( type );
	}
}

/*
 * Covers the shop: the spark total, the once-a-day reward, bundles through either Android store,
 * the free-sparks offer wall, the rate panel and the ad banner. Store outcomes are driven by
 * static members of the store classes: IAP.Pays, AmazonIAP.Pays, TapjoyAndroid.Points and Error,
 * and AdMob.BannerShown. Each test sets these before the press whose result it checks.
 */
using System;
using System.IO;
using CodeStage.AntiCheat;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void ShopShowsTheSparkTotalAndDailyRewardAddsItOnceADay()
	{
		// The stored score of 1234.7 shows as 1234. The reward adds 2500, giving 3734, and the
		// reloaded score of 3734.7 keeps its fraction, so the label truncates while the store
		// keeps the full value.
		Scene scene = TestScene.Start( ScoreManager.ScoreKey + "=1234.7" );
		scene.Press( "OnShopClicked" );
		TestScene.AssertScreen( scene, "MainMenuShop" );
		Assert.Equal( "1234", scene.Menu.m_ShopSparks.Text );
		Assert.True( scene.Menu.m_ShopDailyRewardButton.controlIsEnabled );

		scene.Press( "OnShopDailyRewardClicked" );
		Assert.Equal( "3734", scene.Menu.m_ShopSparks.Text );
		Assert.False( scene.Menu.m_ShopDailyRewardButton.controlIsEnabled );
		Assert.Equal( 0.25f, scene.Menu.m_ShopDailyRewardButtonText.Color.a );
		// The reward is stored against the day of the year, so a new Scene built the same day
		// keeps the button disabled.
		Assert.Contains( "DailyRewardDay=" + DateTime.Now.DayOfYear, File.ReadAllLines( PlayerPrefsObscured.FilePath ) );

		scene = new Scene( PlayerPrefsObscured.FilePath );
		Assert.Equal( 3734.7f, scene.Game.m_ScoreManager.GetScore(), 2 );
		scene.Press( "OnShopClicked" );
		Assert.False( scene.Menu.m_ShopDailyRewardButton.controlIsEnabled );
		scene.Press( "OnShopBackClicked" );
		TestScene.AssertScreen( scene, "MainMenuRight" );
	}

	/// <summary>
	/// The Google and Amazon rows give the same amounts for each bundle, so both stores go through
	/// the same sparks.
	/// </summary>
	[Theory]
	[InlineData( AndroidPlatform.Google, "OnShopBundle1Clicked", 100000 )]
	[InlineData( AndroidPlatform.Google, "OnShopBundle2Clicked", 500000 )]
	[InlineData( AndroidPlatform.Google, "OnShopBundle3Clicked", 1500000 )]
	[InlineData( AndroidPlatform.Amazon, "OnShopBundle1Clicked", 100000 )]
	[InlineData( AndroidPlatform.Amazon, "OnShopBundle2Clicked", 500000 )]
	[InlineData( AndroidPlatform.Amazon, "OnShopBundle3Clicked", 1500000 )]
	public void BundleIsBoughtOnlyWhenTheStorePays( AndroidPlatform platform, string button, int sparks )
	{
		// Neither store pays yet, so the first press fails: nothing is stored and the banner stays
		// up.
		Scene scene = TestScene.Start( platform );
		scene.Press( "OnShopClicked" );
		scene.Press( button );
		Assert.Equal( "No Purchase!", scene.Menu.m_ShopMessageTitle.Text );
		// The server message text is set, but that display is not left shown once the press
		// returns.
		Assert.Equal( "Storing To Account...", scene.Menu.m_ServerMessage.Text );
		Assert.DoesNotContain( "ServerMessage", scene.Shown );
		Assert.Equal( 1f, scene.Menu.m_ShopTexts[0].Color.a );
		Assert.False( scene.Menu.m_UIManager.blockInput );
		Assert.Equal( 0, scene.Game.m_ScoreManager.GetScore() );
		Assert.True( AdMob.BannerShown );

		// Once the store pays, the bundle adds its amount to a score of 0, so the saved score
		// equals it exactly. The same purchase also removes ads and doubles sparks.
		IAP.Pays = AmazonIAP.Pays = true;
		scene.Press( button );
		Assert.Equal( "Success!", scene.Menu.m_ShopMessageTitle.Text );
		Assert.Equal( sparks.ToString(), scene.Menu.m_ShopSparks.Text );
		Assert.False( AdMob.BannerShown );
		string[] saved = File.ReadAllLines( PlayerPrefsObscured.FilePath );
		Assert.Contains( Game.AddsRemovedKey + "=1", saved );
		Assert.Contains( Game.DoubledSparksKey + "=1", saved );
		Assert.Contains( ScoreManager.ScoreKey + "=" + sparks, saved );
	}

	[Fact]
	public void FreeSparksSyncSpendsWaitingPointsIntoTheSparks()
	{
		Scene scene = TestScene.Start();
		// authored is the message before any press, so opening the panel can be shown to leave it
		// untouched until a retry.
		string authored = scene.Menu.m_TapjoyMessage.Text;
		scene.Press( "OnShopClicked" );
		scene.Press( "OnShopFreeSparksClicked" );
		TestScene.AssertScreen( scene, "MainMenuTapjoy" );
		Assert.Equal( authored, scene.Menu.m_TapjoyMessage.Text );

		scene.Press( "OnTapjoyRetryClicked" );
		Assert.StartsWith( "No free sparks awarded.", scene.Menu.m_TapjoyMessage.Text );
		Assert.False( scene.Menu.m_UIManager.blockInput );

		// The 700 waiting points are spent down to 0 and added to a score of 0, and the result is
		// saved at once.
		TapjoyAndroid.Points = 700;
		scene.Press( "OnTapjoyRetryClicked" );
		Assert.Equal( 0, TapjoyAndroid.Points );
		Assert.Equal( "You got free sparks!", scene.Menu.m_TapjoyMessage.Text );
		Assert.Equal( "700", scene.Menu.m_TapjoyReward.Text );
		Assert.True( scene.Menu.m_TapjoyReward.gameObject.activeSelf );
		Assert.Contains( ScoreManager.ScoreKey + "=700", File.ReadAllLines( PlayerPrefsObscured.FilePath ) );

		TapjoyAndroid.Error = "offline";
		scene.Press( "OnTapjoyRetryClicked" );
		Assert.StartsWith( "There was an error contacting the server.", scene.Menu.m_TapjoyMessage.Text );
		Assert.False( scene.Menu.m_UIManager.blockInput );

		TapjoyAndroid.Error = null;
		scene.Press( "OnTapjoyOfferWallClicked" );
		Assert.Equal( "Contacting Server...", scene.Menu.m_TapjoyMessage.Text );
		// 700 + 50 = 750. The first resume after the offer wall spends the 50 points, and the
		// second resume, with 30 waiting, adds nothing.
		TapjoyAndroid.Points = 50;
		scene.Press( "OnApplicationPause", false );
		TapjoyAndroid.Points = 30;
		scene.Press( "OnApplicationPause", false );
		Assert.Equal( 750, scene.Game.m_ScoreManager.GetScore() );

		scene.Press( "OnTapjoyBackClicked" );
		TestScene.AssertScreen( scene, "MainMenuShop" );
		Assert.Equal( "750", scene.Menu.m_ShopSparks.Text );
	}

	[Fact]
	public void RatePanelShowsOnTheFifthReturnOnceEverAndItsButtonsWork()
	{
		// Four returns to the menu show no panel, and the fifth shows it. Yes opens a Google Play
		// store page, and No hides the panel.
		Scene scene = TestScene.Start();
		for( int i = 0; i < 4; ++i )
			scene.Menu.ResetMenu();
		Assert.DoesNotContain( "RatePanel", scene.Shown );
		scene.Menu.ResetMenu();
		Assert.Contains( "RatePanel", scene.Shown );
		scene.Press( "OnRateYes" );
		Assert.StartsWith( "https://play.google.com/store/apps/details?id=", Application.OpenedURL );
		scene.Press( "OnRateNo" );
		Assert.DoesNotContain( "RatePanel", scene.Shown );

		// A new Scene from the saved file shows no panel in five returns, so the panel's having
		// been shown is kept across starts.
		scene = new Scene( PlayerPrefsObscured.FilePath );
		for( int i = 0; i < 5; ++i )
			scene.Menu.ResetMenu();
		Assert.DoesNotContain( "RatePanel", scene.Shown );
	}

	[Fact]
	public void BannerShowsInTheMenuUnlessAdsWereRemovedAndGoesForTheFight()
	{
		// The banner hides for the fight and comes back with ResetMenu. With the ads-removed key
		// stored, it never shows.
		Scene scene = TestScene.Start( "SeenTutorial=1" );
		scene.Press( "OnPlayClicked" );
		scene.Press( "OnHardDifficultyClicked" );
		Assert.False( AdMob.BannerShown );
		scene.Menu.ResetMenu();
		Assert.True( AdMob.BannerShown );

		scene = TestScene.Start( Game.AddsRemovedKey + "=1" );
		Assert.False( AdMob.BannerShown );
		scene.Menu.ResetMenu();
		Assert.False( AdMob.BannerShown );
	}
}

// Stand-ins for the ad (AdMob), billing (Google IAP, Amazon IAP, Soomla), offer-wall (Tapjoy) and
// sign-in (Facebook, Twitter) plug-ins. They reach no service: no purchase is ever paid and the
// offer-wall balance stays 0, unless a test sets IAP.Pays, AmazonIAP.Pays or TapjoyAndroid.Points.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Levelup
{
}

namespace Soomla.Store
{
}

public enum AdMobBanner { SMART_BANNER }

public enum AdMobLocation { BOTTOM_LEFT }

public static class AdMob
{
	public static bool BannerShown;

	/// <summary>
	/// Only sets BannerShown: the banner type and place are ignored and no ad is requested, unlike
	/// the real plug-in.
	/// </summary>
	public static void createBanner( AdMobBanner banner, AdMobLocation location )
	{
		BannerShown = true;
	}

	public static void destroyBanner()
	{
		BannerShown = false;
	}
}

public class IAPProduct
{
	public string productId;
}

public static class IAP
{
	public static bool Pays;

	public static void init( string publicKey )
	{
	}

	public static void showProgressiveLoader()
	{
	}

	public static void requestProductData( string[] skus, Action<List<IAPProduct>> handler )
	{
		handler( skus.Select( sku => new IAPProduct { productId = sku } ).ToList() );
	}

	/// <summary>
	/// Answers at once with Pays and shows no store dialog, where the real plug-in calls back after
	/// the store's purchase flow.
	/// </summary>
	public static void purchaseConsumableProduct( string productId, Action<bool> handler )
	{
		handler( Pays );
	}
}

public class AmazonItem
{
	public string sku;
}

public class AmazonReceipt
{
	public string sku;
}

public class AmazonIAP
{
	public static bool Pays;
	static readonly AmazonIAP s_Manager = new AmazonIAP();

	public static AmazonIAP sharedManager()
	{
		return s_Manager;
	}

	public void itemDataRequest( string[] skus )
	{
		initiateItemDataRequest( skus );
	}

	public static void initiateItemDataRequest( string[] skus )
	{
		AmazonIAPManager.ItemDataRequestFinished( skus );
	}

	public static void initiatePurchaseRequest( string sku )
	{
		AmazonIAPManager.PurchaseFinished( sku );
	}
}

public static class AmazonIAPManager
{
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;

	internal static void ItemDataRequestFinished( string[] skus )
	{
		itemDataRequestFinishedEvent?.Invoke( new List<string>(), skus.Select( sku => new AmazonItem { sku = sku } ).ToList() );
	}

	internal static void PurchaseFinished( string sku )
	{
		if( AmazonIAP.Pays )
			purchaseSuccessfulEvent?.Invoke( new AmazonReceipt { sku = sku } );
		else
			purchaseFailedEvent?.Invoke( "not paid" );
	}
}

public static class TapjoyAndroid
{
	public static int Points;
	// When set, every request fails with this error.
	public static string Error;

	public static void getTapPoints()
	{
		TapjoyAndroidManager.PointsUpdated();
	}

	/// <summary>
	/// Takes the points locally with no balance check and reports the new total, where Tapjoy
	/// spends them on its server.
	/// </summary>
	public static void spendTapPoints( int points )
	{
		Points -= points;
		TapjoyAndroidManager.PointsSpent();
	}

	public static void showOffers()
	{
	}
}

public static class TapjoyAndroidManager
{
	public static event Action<int> getUpdatePointsEvent;
	public static event Action<string> getUpdatePointsFailedEvent;
	public static event Action<string> getSpendPointsResponseEvent;
	public static event Action<string> getSpendPointsResponseFailedEvent;
	public static event Action<bool> fullScreenAdDidLoadEvent;

	internal static void PointsUpdated()
	{
		if( TapjoyAndroid.Error != null )
			getUpdatePointsFailedEvent?.Invoke( TapjoyAndroid.Error );
		else
			getUpdatePointsEvent?.Invoke( TapjoyAndroid.Points );
	}

	internal static void PointsSpent()
	{
		getSpendPointsResponseEvent?.Invoke( TapjoyAndroid.Points.ToString() );
	}
}

public static class FacebookCombo
{
	public static void init()
	{
	}
}

public static class TwitterCombo
{
	public static void init( string consumerKey, string consumerSecret )
	{
	}
}

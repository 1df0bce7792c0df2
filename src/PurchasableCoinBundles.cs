/// <summary>
/// Store product IDs of the three spark bundles, one constant per class.
/// </summary>
public class PurchasableCoinBundleBoostBundle
{
	public const string IAP_PRODUCT_ID = "boostbundle";
}

public class PurchasableCoinBundleAwesomeBundle
{
	public const string IAP_PRODUCT_ID = "awesomebundle";
}

public class PurchasableCoinBundleEpicBundle
{
	public const string IAP_PRODUCT_ID = "epicbundle";
}

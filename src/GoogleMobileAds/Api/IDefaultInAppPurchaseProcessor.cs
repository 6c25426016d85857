namespace GoogleMobileAds.Api {
/// <summary>
/// App-side handler for the default purchase flow, which needs the app's billing key.
/// </summary>
public interface IDefaultInAppPurchaseProcessor {
    // The method performed when an In-App Purchase is complete and needs to be
    // finalized.
    void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

    // Returns true if the product SKU corresponds to a purchasable product.
    bool IsValidPurchase(string sku);

    // Returns the public base64 encoded RSA key which is a unique identifier for
    // your Google Play application and used to check for billing information and
    // process purchases.
    string AndroidPublicKey { get; }
}

}

namespace GoogleMobileAds.Api {
/// <summary>
/// App-side handler for purchases the app settles itself.
/// </summary>
public interface ICustomInAppPurchaseProcessor {
    // The method performed when an In-App Purchase is complete and needs to be
    // finalized.
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
}

}

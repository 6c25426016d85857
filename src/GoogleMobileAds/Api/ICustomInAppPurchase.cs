namespace GoogleMobileAds.Api {
/// <summary>
/// A purchase handed to the app to settle.
/// </summary>
public interface ICustomInAppPurchase {
    // The product's Google Play ID.
    string ProductId { get; }
    /// <summary>
    /// Reports how the app settled this purchase.
    /// </summary>
    void RecordResolution(PurchaseResolutionType resolution);
}

}

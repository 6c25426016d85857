namespace GoogleMobileAds.Api {
/// <summary>
/// A completed purchase waiting to be finished.
/// </summary>
public interface IInAppPurchaseResult
{
    // The product's Google Play ID.
    string ProductId { get; }

    // The method triggered after purchase to perform all associated cleanup
    // and ensure that this ID can't be used for purchase processing again.
    void FinishPurchase();
}

}

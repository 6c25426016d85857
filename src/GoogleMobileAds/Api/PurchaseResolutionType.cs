/*
 * Purchase outcomes with explicit integer values zero through three.
 */
namespace GoogleMobileAds.Api {
public enum PurchaseResolutionType
{
    Failure = 0,
    Success = 1,
    Cancelled = 2,
    InvalidProduct = 3,
}

}

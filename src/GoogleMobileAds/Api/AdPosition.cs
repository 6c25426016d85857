/*
 * Seven screen anchor positions for placing an ad, Top being zero.
 */
namespace GoogleMobileAds.Api {
public enum AdPosition
{
    Top,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center,
}

}

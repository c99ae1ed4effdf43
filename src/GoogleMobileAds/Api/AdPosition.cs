/*
 * Fixed codes for the two screen edges a banner can sit at.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
    }
}

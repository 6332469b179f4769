using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // The positions for ads.
    public enum AdPosition
    {
        /// <summary>
        /// Where the banner is anchored on screen.
        /// </summary>
        Top,
        Bottom
    }
}

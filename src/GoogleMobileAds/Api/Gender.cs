using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // Specify the gender of the user.
    public enum Gender
    {
        /// <summary>
        /// Unknown is the first value and the enum default.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}

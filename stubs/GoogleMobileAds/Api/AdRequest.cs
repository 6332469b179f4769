// Stand-in for the Google Mobile Ads plug-in's AdRequest: the ad network is a service that is not
// rebuilt here, so a request carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}

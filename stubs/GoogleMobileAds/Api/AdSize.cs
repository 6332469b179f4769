// Stand-in for the Google Mobile Ads plug-in's AdSize: only the banner client interface names it.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }
}

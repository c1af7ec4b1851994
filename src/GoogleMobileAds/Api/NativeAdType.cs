/*
 * CustomTemplate is 0, so it is also the default value.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}

/*
 * NativeAdType has one member, CustomTemplate, which is also its default value.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}

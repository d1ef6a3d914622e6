/*
 * Names the kinds of native ad that can be loaded; custom template is the only one.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Type of native ad to load.
    /// Used  when calling <see cref="GoogleMobileAds.Api.NativeAdType"/>.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate,
    }
}

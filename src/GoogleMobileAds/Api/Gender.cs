/*
 * Lists the gender values an ad request can carry: unknown, male or female.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Used when calling <see cref="GoogleMobileAds.Api.AdRequest.Builder"/>'s
    /// GoogleMobileAds.Api.AdRequest.Builder.SetGender method.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is made available to the Mono Mobile Ad client and is
    // made accessible by the MobileAd in order to handle event from the native
    // ad client proxied through this interface.
    public interface IMobileAdsClient
    {
        // Initializes the native Mobile Ads Client.
        void Initialize(string appId);

        // Sets the application volume by proxy to the native ad client.
        void SetApplicationVolume(float volume);

        // Sets the application muted state by proxy to the native ad client.
        void SetApplicationMuted(bool muted);

        // Sets the application pauseOnBackground by proxy to the native ad
        // client. Uses iOS-only API.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}

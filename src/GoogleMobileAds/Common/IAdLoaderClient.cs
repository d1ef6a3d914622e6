/*
 * Declares what an ad loader client must offer: a LoadAd call taking a request, plus events raised
 * when loading fails or when a custom native template ad has loaded.
 */
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // This interface is made available to the Mono Mobile Ad client and is
    // made accessible by AdLoader in order to handle event from the native
    // ad client proxied through this interface.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Initialiate a new Ad Request by load a new ad based on the
        // ad Request provided.
        void LoadAd(AdRequest request);
    }
}

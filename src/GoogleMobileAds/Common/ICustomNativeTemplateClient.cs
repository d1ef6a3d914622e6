using GoogleMobileAds.Api;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // This interface is made available to the Mono Mobile Ad client and is
    // made accessible by the unified native ad in order to handle event
    // from the native ad client proxied through this interface.
    public interface ICustomNativeTemplateClient
    {
        // Returns the template id for this custom native template ad.
        string GetTemplateId();

        // Returns the image asset value.
        byte[] GetImageByteArray(string key);

        // Returns the available asset names.
        List<string> GetAvailableAssetNames();

        // Returns the text value.
        string GetText(string key);

        // Inform the native ad of the user click.
        void PerformClick(string assetName);

        // Inform the native ad about the impression.
        void RecordImpression();
    }
}

/*
 * Creates the bottom banner once per app run. The static ADMobExe flag outlives scene loads, so
 * only the first Update of any instance sets up the SDK and requests the banner. The banner is
 * kept in Main.bannerView so AdInterstitial can hide it.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour
{
    public static bool ADMobExe = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(!ADMobExe)
        {
            ADMobExe = true;
            MobileAds.Initialize("YOUR_ADMOB_APP_ID");
            RequestBanner();
        }
    }

    private void RequestBanner()
    {
        string UNIT_ID;

        UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID";

        // テストモード
        if(Main.DEBUG_FLAG)
        {
            // Debug builds use this fixed unit id instead.
            UNIT_ID = "ca-app-pub-3940256099942544/6300978111";
        }

        Debug.Log("AdSize.Banner="+AdSize.Banner);
        Main.bannerView = new BannerView(UNIT_ID, AdSize.Banner, AdPosition.Bottom);

        // AdRequestの生成
        AdRequest request = new AdRequest.Builder().Build();

        // Adリクエスト
        Main.bannerView.LoadAd(request);

    }
}

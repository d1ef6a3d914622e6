/*
 * Decides at the end of a stage whether to show an AdMob interstitial, then either shows it or
 * moves straight on. When Main.AdInterstitialPreLoad is set to 1, Update picks the next scene and
 * runs the skip checks, which write into the step counter PRG. If no check fires, it starts
 * loading the ad. Once Main.AdInterstitialStart is also set, Update fades out, hides the banner,
 * stops the music and shows the ad. SDK callbacks write AdResult and AdPlayed for Update to read,
 * and the close handler stores when the ad was seen before loading Main.NextScene.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;


public class AdInterstitial : MonoBehaviour
{
    /// <summary>
    /// Step counter: 0 idle, 1 loading, 2 music stopped, 3 shown, and each value from 90 to 94
    /// names a reason to skip the ad.
    /// </summary>
    private int PRG;

    private InterstitialAd interstitial;

    private bool AdPlayed;
    private bool FadeOutFlag;
    /// <summary>
    /// Stays 0 until the SDK reports back: 1 for loaded, 2 for failed to load.
    /// </summary>
    private int AdResult;
    private float WaitTime;

    void Awake ()
    {
        string APP_ID;
        string UNIT_ID;

        APP_ID = "YOUR_ADMOB_APP_ID";
        UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        
        if(Main.DEBUG_FLAG) 
        {
        }

        // The handlers are attached once here, but the ad is only requested from Update after the
        // skip checks pass.
        MobileAds.Initialize(APP_ID);

        // InterstitialAdの生成
        this.interstitial = new InterstitialAd(UNIT_ID);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += this.HandleOnAdOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
    }
    void OnDestroy()
    {
        this.interstitial.Destroy();
    }
    void Start()
    {
        // Resets the hand-off flags so values left from an earlier scene cannot start the flow;
        // Select stays the next scene unless Update picks another.
        Main.AdInterstitialPreLoad      = 0;
        Main.AdInterstitialStart        = false;

        Main.NextScene = "Scenes/Select";
    }
    private void RequestInterstitial()
    {
        // AdRequestの生成
        AdRequest request = new AdRequest.Builder().Build();
        // Adリクエスト
        this.interstitial.LoadAd(request);
    }
    void Update()
    {
        if(PRG==0 && Main.AdInterstitialPreLoad==1)
        {
            // Moving PRG off 0 makes this block run only once per scene load.
            PRG = 1;

            // NextScene
            if(Main.EditPlayMode) {
            }
            if(Main.RetryFlag) {
                Main.RetryFlag = false;
                Main.NextScene = "Scenes/Game";
            } else if(Main.PublishStageInt>0) {
                Main.NextScene = "Scenes/Users";
                PRG = 90;
            } else if(Main.Group>=100) {
                Main.NextScene = "Scenes/Users";
            }

            // Each later check overwrites PRG, so when several reasons match only the last is
            // logged; any value of 90 or more skips the ad.
            if(Main.orgClear!=0) {
                PRG = 91;
            }

            // ショートカットスキップ
            System.DateTime d = System.DateTime.Now;
            string tod_s = d.ToBinary().ToString();
            // With no stored time the default is now, so on the first run the elapsed time is 0
            // and the ad is skipped unless the wait works out to 0.
            string s_org = PlayerPrefs.GetString("ADS_TIME_ORG",tod_s);
            DateTime OrgDate = System.DateTime.FromBinary(Convert.ToInt64(s_org));
            // Seconds since an ad was last closed or finished, as stored by the close handlers
            // here and in AdsUnity.
            int ElapsedTime_now = (int)d.Subtract(OrgDate).TotalSeconds;
            
            if(PlayerPrefs.GetInt("CLEAR_STAGE_COUNT",0) < Main.AdsClearStage) {
                PRG = 92;
            }

            // The wait shrinks by one second per cleared stage but not below AdsTimeMin; for
            // example, with a max of 300, 40 clears and a min of 120, the wait is 260.
            Main.AdsTimeNow = Main.AdsTimeMax - PlayerPrefs.GetInt("CLEAR_STAGE_COUNT",0);
            if(Main.AdsTimeNow < Main.AdsTimeMin) {
                Main.AdsTimeNow = Main.AdsTimeMin;
            }
            
            // Only for Group under 100, the stored ADS_JITAN seconds cut the wait further, floored
            // at 0, so this cut can go below AdsTimeMin; for example, 260 minus 30 gives 230, and
            // 200 elapsed seconds then gives 93.
            if(Main.Group<100) {
                Main.AdsTimeNow = Main.AdsTimeNow - PlayerPrefs.GetFloat("ADS_JITAN",0.0f);
                if(Main.AdsTimeNow<0) {
                    Main.AdsTimeNow = 0;
                }
            }

            if(ElapsedTime_now < (int)Main.AdsTimeNow) {
                PRG = 93;
            }

            if(Main.DebugStage) {
                PRG = 94;
            }

            if(Main.DEBUG_FLAG) {
                
                Debug.Log("[ADS]▼---------------------------------------------------");
                Debug.Log("[ADS] 前回広告を見てから、"+ElapsedTime_now+"秒経過した。");

                Debug.Log("[ADS] 最大"+Main.AdsTimeMax+"秒経過すると広告を表示する予定");
                Debug.Log("[ADS] 　－"+PlayerPrefs.GetInt("CLEAR_STAGE_COUNT",0)+"秒（クリア数）");
                Debug.Log("[ADS] 　－"+PlayerPrefs.GetFloat("ADS_JITAN",0.0f)+"秒（時短）");
                Debug.Log("[ADS] 現在"+Main.AdsTimeNow+"秒経過すると広告を表示する。");

                if(PRG<90) {
                    Debug.Log("[ADS] "+ElapsedTime_now + " >= " + Main.AdsTimeNow + " なので、広告を再生します。");
                } else {
                    Debug.Log("[ADS] 例外処理（"+PRG+"）により、広告を再生しません。");
                }

                Debug.Log("[ADS]▲---------------------------------------------------");
            }


            Debug.Log("[AdMob-i] P-"+PRG);

            if(PRG<90)
            {
                Debug.Log("[AdMob-i] PreLoad");
                
                // Setting 99 blocks a second request and also opens the show block below.
                Main.AdInterstitialPreLoad = 99;
                RequestInterstitial();
            }
        }

        if (Main.AdInterstitialStart &&  Main.AdInterstitialPreLoad == 99)
        {
            // The fade prefab is created only once, while the show step waits for
            // Main.FadeFinnished as well as a loaded ad.
            if(!FadeOutFlag)
            {
                FadeOutFlag = true;
                Instantiate(Resources.Load("Prefabs/FadeOut"), new Vector3(0.0f , 0.0f , -9.0f), Quaternion.identity);
            }

            // FADE が終わったらば
            if (PRG == 1 && Main.FadeFinnished && interstitial.IsLoaded())
            {
                // Main.bannerView is only set once AdMob has requested the banner, hence the null
                // check.
                if (Main.bannerView != null)
                {
                    Main.bannerView.Hide();
                }
                
                PRG = 2;
                BgmManager.Instance.Stop();
                Main.BgmPlaying = false;
            }
            
            // 0.25秒待ったら
            if (PRG == 2)
            {
                // WaitTime adds up from the frame PRG reached 2, so the ad opens about 0.25 s
                // after the music stops.
                WaitTime = WaitTime + Time.deltaTime;
                if(WaitTime>0.25f) {
                    Debug.Log("[AdMob-i] Show");
                    PRG = 3;
                    interstitial.Show();
                }
            }

            // A failed load never passes IsLoaded, so PRG stays at 1 and this sends the player to
            // the Ads scene instead; AdPlayed stops an ad that already opened from also doing so.
            if (PRG < 90 && AdResult == 2&&!AdPlayed)
            {
                Debug.Log("[AdMob-i] NoWork ("+PRG+")");
                Main.AdInterstitialStart      = false;
                SceneManager.LoadScene("Scenes/Ads");
            }
        }

        // Skip path: no fade and no ad, straight to the scene chosen above.
        if (Main.AdInterstitialStart &&  PRG>=90)
        {
            Debug.Log("[AdMob-i] Skip ("+PRG+")");
            Main.AdInterstitialStart      = false;
            SceneManager.LoadScene(Main.NextScene);
        }
    }

    #region Interstitial callback handlers

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        print("[AdMob-i] HandleAdLoaded event received");
        AdResult = 1;
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("[AdMob-i] HandleFailedToReceiveAd event received with message: "
                            + args.Message);
        AdResult = 2;
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        print("[AdMob-i] HandleAdOpened event received");
        AdPlayed = true;
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        print("[AdMob-i] HandleAdClosed event received");

        // Stored as DateTime.ToBinary text, the same format Update parses back with FromBinary.
        DateTime d = System.DateTime.Now;
        PlayerPrefs.SetString("ADS_TIME_ORG",d.ToBinary().ToString());
        // Each closed ad adds to ADS_COUNT and clears the ADS_JITAN time cut, so the next wait is
        // the full computed one.
        PlayerPrefs.SetInt("ADS_COUNT",PlayerPrefs.GetInt("ADS_COUNT",0)+1);

        // ショートカットスキップ
        PlayerPrefs.SetInt("ADS_JITAN",0);

        PlayerPrefs.Save();

        Main.AdInterstitialStart      = false;
        SceneManager.LoadScene(Main.NextScene);
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        print("[AdMob-i] HandleAdLeavingApplication event received");
        // Leaving through a click moves on without recording the time or the count, so the next
        // stage end still measures from the earlier ad.
        Main.AdInterstitialStart      = false;
        SceneManager.LoadScene(Main.NextScene);
    }

    #endregion
}

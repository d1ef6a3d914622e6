/*
 * Plays a Unity Ads video and then continues to Main.NextScene. Update times the scene: from 0.5 s
 * it checks whether a video is ready, stopping the music if so and leaving for the next scene if
 * not. After 1 s it shows the video once. The result callback records the viewing the same way the
 * interstitial close handler does.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class AdsUnity : MonoBehaviour
{
    private float    WaitTime;
    bool ReadyFlag;
    /// <summary>
    /// Keeps the show call to a single time, although Update keeps running each frame.
    /// </summary>
    bool AdPlayFlag;
    private string AdType = "video";

    void Awake()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        WaitTime = WaitTime + Time.deltaTime;

        // ０．５秒後から広告が表示されるかどうかを監視して
        if (WaitTime > 0.5f && ReadyFlag == false)
        {
            ReadyFlag = Advertisement.IsReady(AdType);
            Debug.Log("[UnityAds] "+ReadyFlag);

            if (ReadyFlag == true)
            {
                BgmManager.Instance.Stop();
                Main.BgmPlaying = false;
            }
            else
            {
                 SceneManager.LoadScene(Main.NextScene);
            }
        }

        // 1．０秒後に再生
        if (WaitTime > 1.0f && ReadyFlag == true && AdPlayFlag == false)
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(AdType,options);
            AdPlayFlag = true;
        }
    }

    /// <summary>
    /// Every outcome, a failed show included, is recorded as a viewing and clears the ADS_JITAN
    /// cut, so the interstitial's next wait is measured from now.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }

        // これまで見た広告動画（時刻とカウンタと）
        System.DateTime d = System.DateTime.Now;
        PlayerPrefs.SetString("ADS_TIME_ORG",d.ToBinary().ToString());
        PlayerPrefs.SetInt("ADS_COUNT",PlayerPrefs.GetInt("ADS_COUNT",0)+1);

        // ショートカットスキップ
        PlayerPrefs.SetInt("ADS_JITAN",0);
        PlayerPrefs.Save();
        
        SceneManager.LoadScene(Main.NextScene);
    }
}

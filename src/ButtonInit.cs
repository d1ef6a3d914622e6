/*
 * Debug tools shown only when Main.DEBUG_FLAG is set. The buttons wipe saved data, unlock the
 * first three groups, reset ad counters and toggle the banner, open the review screen, or read the
 * stored ad timestamp. HttpPost and CheckTimeOut send a form to Main.URL with the same timeout
 * pattern as the other buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class ButtonInit : MonoBehaviour
{
	bool AdsBannerTest;

  void Start()
  {
	  // Deactivating the object hides the whole panel in normal builds.
	  if (Main.DEBUG_FLAG==false) gameObject.SetActive(false);
  }

  void Update()
  {
  }

  public void OnClick_INIT()
  {
	  PlayerPrefs.DeleteAll();
	  SceneManager.LoadScene("Scenes/Title");
  }
  public void OnClick_OPEN()
  {
	  PlayerPrefs.DeleteAll();
	  // Marks groups 1 to 3 complete with 39 clears. It sets STAGE_1 up to STAGE_(StageAll-1), so
	  // the last stage flag of each group stays unset.
	  for (int i=1; i<=3; i++) {
  	  Main.GroupStr = i.ToString("Group_000");
		PlayerPrefs.SetInt("Complete/"+Main.GroupStr,1);
		PlayerPrefs.SetInt(Main.GroupStr+"/STAGE_OPENED",39);
		PlayerPrefs.SetInt(Main.GroupStr+"/CLEAR",39);
		for (int j=0; j<Main.StageAll-1; j++) {
			int k = j+1;
			PlayerPrefs.SetInt(Main.GroupStr+"/STAGE_"+k,1);
		}
	  }
	  PlayerPrefs.SetInt("CLEAR_STAGE_COUNT",999);
	  
	  PlayerPrefs.Save();
	  SceneManager.LoadScene("Scenes/Title");
  }

  public void OnClick_ADS()
  {
	Main.RetryFlag = false;
	Main.PublishStageInt = 0;
	Main.Group = 1;
	Main.orgClear = 0;
	PlayerPrefs.SetInt("CLEAR_STAGE_COUNT",10);
	Main.AdsTimeMax = 1;
	PlayerPrefs.Save();
	  // Each press flips AdsBannerTest, so presses alternately hide and show the banner, starting
	  // with hide.
	  if (AdsBannerTest==false) {
		  AdsBannerTest = true;
		  if (Main.bannerView != null) {
			  Main.bannerView.Hide();
		  }
	  } else {
		  AdsBannerTest = false;
		  if (Main.bannerView != null) {
			  Main.bannerView.Show();
		  }
	  }
  }

  public void OnClick_REVIEW()
  {
	  Main.DebugReview = true;
	  SceneManager.LoadScene("Scenes/Complete");
  }

  public void OnClick_SERVER()
  {
	  Main.NetworkError("OnClick_SERVER");
	  	System.DateTime dt = System.DateTime.Now;
		// ToBinary and FromBinary round-trip the DateTime through a string. With no saved
		// ADS_TIME_ORG the default is now, so the elapsed seconds come out as zero.
		string tim = dt.ToBinary ().ToString ();
		string tmp = PlayerPrefs.GetString("ADS_TIME_ORG", tim);
		System.DateTime tt = System.DateTime.FromBinary(System.Convert.ToInt64(tmp));
		int time_now = ((int)dt.Subtract(tt).TotalSeconds);
  }

    private IEnumerator HttpPost(Dictionary<string, string> post)
    { 
        // WWWForm を生成. 
        WWWForm form = new WWWForm();
        foreach(KeyValuePair<string, string> post_arg in post) {
            //form.AddField アトリビュート("id", "pass")の形でURLが生成される
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(Main.URL, form);

        // タイムアウトありの送信開始
        yield return StartCoroutine( CheckTimeOut( www, Main.TIMEOUTSEC ) );

        // www.error がnullでない場合はレスポンスエラー
        if (www.error != null) {

        } else if ( www.isDone ) {
        }
    }

    private IEnumerator CheckTimeOut (WWW www, float timeout){
        float requestTime = Time.time;
        while(!www.isDone) {
            if(Time.time - requestTime < timeout) {
                yield return null;
            } else {
        		  Main.NetworkError("TimeOut");
              break;  // タイムアウト. ループを抜ける.
            }
        }
        yield return null;
    }

}

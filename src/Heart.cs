/*
 * Shows the stage-clear heart. Show places it above the two balls and posts progress, and Update
 * grows and lifts it. After a wait, Update records the clear and moves on to the Complete scene,
 * an ad flag, the vote window or, in edit play mode, the publish buttons. PRG is 0 while hidden, 1
 * while animating and 3 when done, and only Show leaves 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Heart : MonoBehaviour {

 GameObject BA;
 GameObject BB;
 GameObject VoteObj;
int PRG;
private float check_time_org;
private float check_time_now;
private float BCx;private float BCy;private float Vy;
float currentRemainTime;
private float scaleTime=0.4f;
private float scaleSize=30.0f;
private float fadeStart=1.8f;
private bool FadeOutFlag;
  // Use this for initialization
  void Awake()
   {
	  // Read in Awake, before Update can write the same key, so Main.orgClear keeps whether this
	  // stage had been cleared before this play.
	  Main.orgClear = PlayerPrefs.GetInt(Main.GroupStr+"/STAGE_"+Main.StageNow, 0);
  }
	void Start () 
   {
	  PRG = 0;
    VoteObj = GameObject.Find("VoteWindow");
    ReStart();
  }
	
	// Update is called once per frame
	void Update () 
   {
   if(PRG==1)
   {
     check_time_now = Time.realtimeSinceStartup-check_time_org;
     // The cosine is positive only until about 2.24 s (π/1.4), so the heart rises every frame
     // until then and then stays put; each step is per frame, not scaled by frame time.
     Vector2 v2=new Vector2(0.0f,Mathf.Cos(check_time_now*0.7f)*0.3f);
     if(v2.y>0.0f) transform.Translate(v2);
     // The scale works out to t*30, so it is 6 at 0.2 s and just under 12 at 0.4 s, after which it
     // is no longer set and keeps its last value.
     if(check_time_now<scaleTime) transform.localScale=new Vector3(check_time_now/scaleTime*scaleTime*scaleSize,check_time_now/scaleTime*scaleTime*scaleSize,
                                                                   check_time_now/scaleTime*scaleTime*scaleSize);
     if(check_time_now>fadeStart && !FadeOutFlag)
     {
       if(!Main.EditPlayMode)
        {
          // FadeOutFlag makes the fade prefab spawn once; groups numbered 100 and up get no fade.
          if(Main.Group<100){FadeOutFlag=true;Instantiate (Resources.Load ("Prefabs/FadeOutClear"), new Vector3 (0, 0, -9.0f),Quaternion.identity);}
        }
     }
     check_time_now = Time.realtimeSinceStartup-check_time_org;
     float WaitSec=3.0f;
     if(Main.Group>=100) WaitSec=2.0f;
     // Edit play mode overrides the group rule, so it always waits 1 s.
     if(Main.EditPlayMode) WaitSec=1.0f;
     if(check_time_now>WaitSec)
      {
      PRG=3;
      GetComponent<Renderer>().enabled = false;
      if(Main.EditPlayMode)
      {
         GameObject.Find("ButtonPublish").GetComponent<ButtonPublish>().Show();
         GameObject.Find("ButtonReTest").GetComponent<ButtonPublish>().Show();
         GameObject.Find("ButtonBackToEditor").GetComponent<ButtonPublish>().Show();
         GameObject.Find("ButtonBase").transform.position=new Vector3(0.0f,9999.0f,0.0f);
      }
      else
      {
        //ゲームクリア情報保存
       int temp_n=PlayerPrefs.GetInt("CLEAR_STAGE_COUNT");
       temp_n++;
       PlayerPrefs.SetInt("CLEAR_STAGE_COUNT",temp_n);
       
        // The flag only goes from 0 to 1, while the count above rises on every clear, repeats
        // included.
        if(PlayerPrefs.GetInt(Main.GroupStr+"/STAGE_"+Main.StageNow, 0)==0)
        {
          PlayerPrefs.SetInt(Main.GroupStr+"/STAGE_"+Main.StageNow, 1);
        }
  
        float org=PlayerPrefs.GetFloat("ADS_JITAN", 0.0f);
        // ADS_JITAN accumulates Main.AdsTimeJitan, which Initialize takes from the server reply,
        // once per clear.
        PlayerPrefs.SetFloat("ADS_JITAN",org+Main.AdsTimeJitan);
        PlayerPrefs.Save();
        Main.HeartTargetStage=Main.StageNow;
      //ゲームクリア情報保存

      if(Main.Group<100)
      {
      //エピソードコンプリート判定
      int n=0;
      // Counts stages 1 to StageAll whose flag is set; with StageAll 10 and all ten cleared, n is
      // 10.
      for (int i = 0; i < Main.StageAll; i++) {
            int n1 = i+1;
            int n2 = PlayerPrefs.GetInt(Main.GroupStr+"/STAGE_"+n1, 0);
            if (n2 == 0) {
            }
            else
            {
              n++;
            }
      }
      if (n >= Main.StageAllTmp  && Main.Group<100) {
        // Complete stays 1 after the first time, so the counters and the Complete scene happen
        // only on a group's first completion.
        int n2 = PlayerPrefs.GetInt(Main.GroupStr+"/Complete", 0);
        if (n2 == 0) {
        PlayerPrefs.SetInt(Main.GroupStr+"/Complete", 1);
        PlayerPrefs.SetInt(Main.GroupStr+"/CLEAR", Main.StageAll);
        int n3 = PlayerPrefs.GetInt("Complete/"+Main.GroupStr);
        PlayerPrefs.SetInt("Complete/"+Main.GroupStr, n3+1);
        PlayerPrefs.Save();
        SceneManager.LoadScene("Scenes/Complete");
        return;
      }
      }
      //エピソードコンプリート判定
      }

      if(Main.DebugStage)
      {
        SceneManager.LoadScene("Scenes/Game");
      }
      else
      {
      if(Main.Group<100)
        {
          Main.AdInterstitialStart=true;;
        }
        else
        {
         VoteObj.transform.position=Vector3.zero;
        }
      }
      }
    }
   }
}

  public void ReStart()
  {
    PRG=0;
    GetComponent<Renderer>().enabled = false;
  }
  public void Show()
  {
    if(PRG==0)
    {
      PRG=1;
      Main.AdInterstitialPreLoad=1;
      Main.RetryFlag=false;
    BA=GameObject.Find ("BallA(Clone)");
    BB=GameObject.Find ("BallB(Clone)");
    Vector3 P1=BA.transform.position;
    Vector3 P2=BB.transform.position;
    BCx=(P1.x+P2.x)/2.0f;
    // The heart starts 3 units above the balls' midpoint; balls at (-2,0) and (4,2) give (1,4).
    BCy=(P1.y+P2.y)/2.0f+3.0f;
    transform.position = new Vector3 (BCx, BCy, -3.0f);
    transform.Rotate(new Vector3(0,0,0));
    transform.localScale=new Vector3(0.1f,0.1f,1.0f);

    GetComponent<Renderer>().enabled = true;
	  check_time_org = Time.realtimeSinceStartup;

    BgmManager.Instance.Stop();
    Main.BgmPlaying=false;
    if(Main.MusicMute==0)
    {  
     Main.GameSound=3;
    }

  if(Main.UserID!=string.Empty)
    {
      string Data=string.Empty;
      // The trailing numbers in the comments are zero-based indices after splitting on commas,
      // counting the two empty fields made by ",,,"; InputName strips commas from the name so it
      // cannot shift them.
      Data=Data+(PlayerPrefs.GetInt("CLEAR_STAGE_COUNT"))+",";
      Data=Data+(PlayerPrefs.GetInt("ADS_COUNT"))+",";
      Data=Data+(PlayerPrefs.GetInt("PUBLISH_COUNT"))+",,,";
      Data=Data+PlayerPrefs.GetInt("Group_001/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_002/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_003/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_004/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_005/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_006/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_007/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_008/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_009/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("Group_010/CLEAR")+",";
      Data=Data+PlayerPrefs.GetInt("USER_STAGE_CLEAR")+",";//15
      Data=Data+Application.systemLanguage.ToString()+",";//16
      Data=Data+Main.UserName+",";//17
      Data=Data+(Application.version)+",";//18
      Data=Data+(Application.platform)+",";//19
      var post = new Dictionary<string, string>(){{"PRG", "Progress"},{"USER", Main.UserID},{"DATA", Data}};
      StartCoroutine(HttpPost(post));
    }

   }
  }


 IEnumerator HttpPost(Dictionary<string, string> post)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key,post_arg.Value);
        }
        WWW www = new WWW(Main.URL, form);
        
        // タイムアウト　チェックコルーチンの開始
        yield return StartCoroutine(CheckTimeOut(www, Main.TIMEOUTSEC));
        
        // A failed request is ignored, and the reply's first field is checked but nothing more is
        // done with it either way.
        if(www.error != null)
        {
        }else if (www.isDone) 
      {
        var stageList = www.text;
        string[] parts=stageList.Split(',');
        switch(parts[0])
        {
         case "Progress": break;
         default: yield break;
        }
      }

    }

  // タイムアウト　チェックコルーチン
 IEnumerator CheckTimeOut(WWW www, float timeout){

        float requestTime = Time.time;

 
        // Polls each frame until the request finishes or timeout seconds of scaled Time.time pass,
        // then yields one more frame.
        while(false == www.isDone)
        {                                
            if( Time.time - requestTime < timeout )       
                yield return null;       
            else{
                break;
            }
        }      
    yield return null;
  }
	
}

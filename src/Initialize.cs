/*
 * Boot scene: loads the sound setting, asks the server for tuning values, picks a Japanese font
 * when needed, and fills a wait bar over two seconds before loading the Title scene, starting
 * music halfway through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Initialize : MonoBehaviour {


	// Use this for initialization
	 void Start () 
   {

      Main.SoundMute=PlayerPrefs.GetInt("SOUND");
      
      WaitBarObj=GameObject.Find("WaitBar");
      WaitBarScale=WaitBarObj.transform.localScale;

      var post = new Dictionary<string, string>(){{"PRG", "GetParam"}};
      StartCoroutine(HttpPost(post));

      // Main.Language, set here from the system language, is what GroupManager reads later.
      Main.Language=Application.systemLanguage.ToString();
     switch(Main.Language)
     {
      case "Japanese":
        Main.fontJP=Resources.Load<Font>("Fonts/TanukiMagic");
        GameObject.Find("TextInitialize").GetComponent<Text>().font=Main.fontJP;
        GameObject.Find("TextInitialize").GetComponent<Text>().text="準備中...";
          break;
     }

    }

    float WaitTimeMax=2.0f;
    float WaitTime=0.0f;
    GameObject WaitBarObj;
    Vector3 WaitBarScale;

	// Update is called once per frame
	void Update () 
   {
    WaitTime+=Time.deltaTime;
    // The bar's x scale grows from zero to its scene width; at 1 s of 2 it is half.
    WaitBarObj.transform.localScale=new Vector3(WaitBarScale.x*(WaitTime/WaitTimeMax),WaitBarScale.y,WaitBarScale.z);
    if(WaitTime>=WaitTimeMax) 
    {
     SceneManager.LoadScene ("Scenes/Title");
    }
    // Starts the music once, halfway through the wait, unless sound or music is muted or it is
    // already playing.
    if(WaitTime>WaitTimeMax/2.0f && !Main.BgmPlaying && Main.SoundMute==0 && Main.MusicMute==0) 
    {
      BgmManager.Instance.Play("music");
      Main.BgmPlaying=true;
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
        
        if(www.error != null)
        {
        }else if (www.isDone) 
      {
        var stageList = www.text;
        string[] parts=stageList.Split(',');
        switch(parts[0])
        {
     
         case "GetParam":break;
         default:yield break;
        }
        
          // Runs only for a GetParam reply, which must carry at least five comma-separated fields
          // with the last four parseable as floats; Heart adds AdsTimeJitan to ADS_JITAN on each
          // clear.
          Main.AdsTimeMax=float.Parse(parts[1]);
          Main.AdsTimeMin=float.Parse(parts[2]);
          Main.AdsTimeJitan=float.Parse(parts[3]);
          Main.AdsClearStage=float.Parse(parts[4]);
      }

    }

  // タイムアウト　チェックコルーチン
 IEnumerator CheckTimeOut(WWW www, float timeout){

        float requestTime = Time.time;

 
        // Waits until the request is done or the timeout in scaled Time.time has passed, then one
        // more frame.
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

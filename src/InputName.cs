/*
 * Edits the player name shown in TextUserName. The field is kept off screen until something moves
 * it into view. OnEditEnd cleans the entry, saves it to PlayerPrefs and posts the same progress
 * report layout Heart.Show sends, with the new name in it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text;

public class InputName : MonoBehaviour {

    private InputField inputField;

	// Use this for initialization
	 void Start () 
   {

	  // Loads the saved name, empty if none, into Main.UserName, the field and the label.
	  Main.UserName= PlayerPrefs.GetString("USERNAME",string.Empty);
    inputField=GetComponent<InputField>();
    // Parked at y 9999 so the field stays out of view.
    transform.localPosition=new Vector3(0.0f,9999.0f,0.0f);
    inputField.text=Main.UserName;
    GameObject.Find("TextUserName").GetComponent<Text>().text=Main.UserName;
  }
	
	// Update is called once per frame
	 void Update () 
   { 
  }

  public void OnEditEnd()
    {
      Main.KeyboardOpened=false;
      // Commas are removed because the name becomes one field of the comma-joined report below;
      // "a,b" becomes "ab".
      Main.UserName = inputField.text.Replace(",", string.Empty);
      // An empty name falls back to the first three characters of the user ID, or all of a shorter
      // one.
      if(Main.UserName==string.Empty) Main.UserName=Main.UserID.Substring(0,Mathf.Min(3,Main.UserID.Length));
      GameObject.Find("TextUserName").GetComponent<Text>().text=Main.UserName;
      transform.position=new Vector3(0.0f,9999.0f,0.0f);
      string Data=string.Empty;
      Data=Data+(PlayerPrefs.GetInt("CLEAR_STAGE_COUNT"))+",";
      Data=Data+(PlayerPrefs.GetInt("ADS_COUNT"))+",";
      // Same layout as Heart.Show: three counts, two empty fields, ten group clear counts, then
      // user stage clears, language, name, version and platform, each followed by a comma.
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
      // Unlike Heart.Show, this sends even when Main.UserID is empty.
      var post = new Dictionary<string, string>(){{"PRG", "Progress"},{"USER", Main.UserID},{"DATA", Data}};
      StartCoroutine(HttpPost(post));
      // The name is saved as soon as the request starts, without waiting for a reply.
      PlayerPrefs.SetString("USERNAME",Main.UserName);
      PlayerPrefs.Save();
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
        // The reply's first field is compared, but nothing further is done with it either way.
        switch(parts[0])
        {
         case "GetStageList": break;
         default: yield break;
        }
      }

    }

  // タイムアウト　チェックコルーチン
 IEnumerator CheckTimeOut(WWW www, float timeout){

        float requestTime = Time.time;

 
        while(false == www.isDone)
        {                                
            if( Time.time - requestTime < timeout )       
                yield return null;       
            else{
                // On timeout, unlike the copies in Heart and Initialize, this reports a network
                // error through Main.NetworkError before it stops waiting.
                Main.NetworkError("TimeOut");
                break;
            }
        }      
    yield return null;
  }

}

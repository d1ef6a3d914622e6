/*
 * Handles the retest, back-to-editor and publish buttons shown after test-playing an edited stage.
 * Publishing turns the saved editor parts into CSV and posts it as SaveStage. PublishPRG then
 * steers the scene: 1 waiting, 2 saved and pausing, 3 leaving for the user list, 999 failed and
 * returning to the editor after a pause. Show, called from elsewhere, pops a button into place
 * after its DELAY. The object named ButtonPublish also owns the publishing overlay and has extra
 * conditions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SceneManagement;

public class ButtonPublish : MonoBehaviour
{
	public float YPOS = -477;
	Vector3 posOrg;

	int PRG = 0;
	float check_time_org;
	float check_time_now;
	private float scaleSize = 0.9f; 
	private float scaleSpeed = 10;
	public float DELAY;

	private int PublishPRG = 0;
	private string PublishStageStr = string.Empty;
	private float PublishWAIT;

	private GameObject PublishInfo;

	private float check_time_org2;
	private float check_time_now2;

  void Start()
  {
  posOrg = transform.position;
  // YPOS is divided by 10, so the default -477 places the button at y -47.7 once shown.
  posOrg.y = YPOS/10;
  Main.PublishStageInt = 0;
  
  if (name=="ButtonPublish") {
	  PublishInfo = GameObject.Find("PulishingInfo");
	  // The overlay is parked far off-screen until a publish starts.
	  PublishInfo.transform.position = new Vector3(0,9999,0);
	  Main.BlockErace = 0;
	  check_time_org2 = Time.realtimeSinceStartup;
  }
  }

  void Update()
  {
  if (PRG==1) {
    DELAY -= Time.deltaTime;
    // DELAY counts down in scaled time, so buttons with different delays appear one after another.
    if (DELAY>0) return;

	PRG = 2;
	check_time_org = Time.realtimeSinceStartup;
	transform.position = posOrg;
  }
  check_time_now = Time.realtimeSinceStartup - check_time_org;
  if (PRG==2) {
		// At speed 10 the pop lasts PI/10, about 0.31 s. The scale starts at 0.5 and ends near
		// 0.9*sin(PI/4)+0.5, about 1.14.
		float movePos = check_time_now*scaleSpeed;
		if (movePos>Mathf.PI) {
			movePos = Mathf.PI;
			PRG = 99;
		}
		float x = Mathf.Sin(movePos)*scaleSize*0.3f + (Mathf.Sin(movePos/4)*scaleSize+0.5f);
		transform.localScale = new Vector3(x,x,x);
  }
  if (PublishPRG == 1) {
	  if (Main.NowLoading=="ERROR") {
		  SceneManager.LoadScene("Scenes/Editor");
	  }
  }
  // After a successful save the scene waits TIMEOUTSEC before moving to the user list.
  if (PublishPRG == 2) {
	PublishWAIT += Time.deltaTime;
	if (PublishWAIT>Main.TIMEOUTSEC) {
	  	PublishPRG = 3;
	}
  }
  if (PublishPRG == 3) {
	  	Main.NowLoading = "DONE";
		PublishPRG = 99;
		SceneManager.LoadScene("Scenes/Users");
  }
  if (PublishPRG == 999) {
	PublishWAIT += Time.deltaTime;
	if (PublishWAIT>Main.TIMEOUTSEC) {
		SceneManager.LoadScene("Scenes/Editor");
	}
  }
  }

  public void Show()
  {
	if (name=="ButtonPublish") {
		// The publish button appears only once BlockErace is nonzero and 3.5 s have passed since
		// Start.
		if (Main.BlockErace==0) return;
	}
	check_time_now2 = Time.realtimeSinceStartup - check_time_org2;
	if (name=="ButtonPublish" && check_time_now2<3.5f) return;
	PRG = 1;
  }

  public void OnClick_RETEST()
  {
		// Every click handler ignores input while NowLoading is EXEC, so a publish in flight
		// cannot be repeated or left.
		if (Main.NowLoading == "EXEC")  return;
	  Main.RetryFlag = true;
	  Main.StageCleared = false;
	  Main.PlaySound = 0;
	  SceneManager.LoadScene("Scenes/Game");
  }

  public void OnClick_BACK()
  {
		if (Main.NowLoading == "EXEC") return;
	  // ボタンをクリック（編集モードへ戻る）
		Main.PlaySound = 0;
	  SceneManager.LoadScene("Scenes/Editor");
  }

  public void OnClick_PUBLISH()
  {
	    if (Main.NowLoading == "EXEC") return;
		PublishPRG = 1;
		//画面上に背景遷移
		PublishInfo.transform.position = new Vector3(0,0,0);
		Main.NowLoading = "EXEC";
		//ファイルの保存と公開申請
        string data = Main.UserID+","+Application.version+","+Main.UserName+",\n";
        string objName = string.Empty;
        // The first line holds user ID, app version and user name. Each later line holds one
        // part's name and its X, Y, S, A and V values. Parts are read from index 1 and stop at the
        // first empty N: name.
        for (int i = 1; i<Main.EditPartsMax; i++) {
			objName = PlayerPrefs.GetString("N:"+i,string.Empty);
			if (objName==string.Empty) break;
			data = data + objName + ",";
			// Invariant culture forces a dot decimal point, as in 1.5 rather than 1,5, which would
			// add a field to this comma-separated row.
			data = data + PlayerPrefs.GetFloat("X:"+i,0).ToString(CultureInfo.InvariantCulture)+",";
			data = data + PlayerPrefs.GetFloat("Y:"+i,0).ToString(CultureInfo.InvariantCulture)+",";
			data = data + PlayerPrefs.GetFloat("S:"+i,0).ToString(CultureInfo.InvariantCulture)+",";
			data = data + PlayerPrefs.GetFloat("A:"+i,0).ToString(CultureInfo.InvariantCulture)+",";
			data = data + PlayerPrefs.GetFloat("V:"+i,0).ToString(CultureInfo.InvariantCulture)+",";
			data = data + "\n";
        }
        //SaveStageをPOSTにて送信
        Dictionary<string, string> post = new Dictionary<string, string>();
        post.Add("PRG", "SaveStage");
        post.Add("DATA", data);
        StartCoroutine(HttpPost(post));
		// Group 100 is the user-stage group, so the following scenes treat the published stage as
		// a user stage.
		int group = 100;
		Main.Group = group;
		Main.GroupStr = group.ToString("Group_000");
		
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
		  // Any transport error sends the scene back to the editor after the pause in Update.
		  PublishPRG = 999;
        } else if ( www.isDone ) {
            string[] api_request = www.text.Split(',');
            switch (api_request[0]) {
            case "SaveStage":
              //読み込みの完了
              PublishStageStr = api_request[1];
              // The second field carries the stage number after an underscore. For 57,
              // UserStagePage becomes ((57-1)/30)*30+1 = 31, the first stage of its page of 30.
              Main.PublishStageInt = int.Parse(PublishStageStr.Split('_')[1]);
              Main.UserStagesG = Main.PublishStageInt;
              Main.UserStagePage = ((Main.UserStagesG-1)/30)*30+1;
              Main.RetryFlag = false;
              Main.EditPlayMode = false;
              if (Main.DEBUG_FLAG==false)
              {
              	// Outside debug builds this empties the first saved part name, the slot the export
              	// loop stops on.
              	PlayerPrefs.SetString("N:"+1,string.Empty);
              }
              PlayerPrefs.SetInt("PUBLISH_"+Main.PublishStageInt,1);
              int count = PlayerPrefs.GetInt("PUBLISH_COUNT",0);
              count++;
              PlayerPrefs.SetInt("PUBLISH_COUNT",count);
			  // ADS_TIME_ORG is refreshed only for the first three publishes.
			  if (count<=3) {
				  System.DateTime dt = System.DateTime.Now;
				  PlayerPrefs.SetString("ADS_TIME_ORG",dt.ToBinary().ToString());
			  }
              PlayerPrefs.Save();
              PublishPRG = 2;
              Main.UsersListCache = string.Empty;
              Main.UsersListVertical = 1;
				break;

            default:
              PublishPRG = 999;
              break;
            }
        }
    }

    /// <summary>
    /// Same polling as elsewhere, but a timeout also marks NowLoading ERROR and sets PublishPRG to
    /// 999. Update then returns to the editor after another TIMEOUTSEC.
    /// </summary>
    private IEnumerator CheckTimeOut (WWW www, float timeout){
        float requestTime = Time.time;
        while(!www.isDone) {
            if(Time.time - requestTime < timeout) {
                yield return null;
            } else {
        		  Main.NetworkError("TimeOut");
        		  Main.NowLoading = "ERROR";
				  PublishPRG = 999;
              break;  // タイムアウト. ループを抜ける.
            }
        }
        yield return null;
    }

}

/*
 * Drives one stage-group button on the home screen. Start reads saved progress from PlayerPrefs to
 * pick the locked, in-progress or completed look. OnClick stores the group in Main and loads the
 * stage select or user-stage scene. Groups 2 to 5 stay locked until the previous group's Complete
 * flag is set. Group 100 stands for user stages and asks the server for their count. Update plays
 * a one-time pop-in when a group first unlocks, or, for group 100, pulses the AddHeart child once
 * per new user stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonGroup : MonoBehaviour
{
	/// <summary>
	/// Animation state shared by Start, Update and the HTTP reply handler: 0 idle, 1 start
	/// requested, 2 animating, 99 finished.
	/// </summary>
	private int PRG = 0;
	private float check_time_org;
	private float check_time_now;
	private float scaleSize = 0.7f; 
	private float scaleSpeed = 4;
  public int GROUP;
  private string ThisButtonGroup;
  private int clearGroupCount;
	private int clear;
  private string status = "UNLOCK";
	private int addStageCount;
  /// <summary>
  /// Count of user stages already shown to the player, saved as USER_STAGES; the server count is
  /// compared against it to find new stages.
  /// </summary>
  private int UserStagesEffected;

  void Start()
  {
	check_time_org = Time.realtimeSinceStartup;
  // The custom format keeps the letters as literals and pads the number, so GROUP 2 gives
  // Group_002, the prefix of every PlayerPrefs key for this group.
  ThisButtonGroup = GROUP.ToString("Group_000");
  clear = PlayerPrefs.GetInt(ThisButtonGroup+"/CLEAR");
  int unlock_animation = PlayerPrefs.GetInt(ThisButtonGroup+"/UNLOCK_ANIMATION");
  switch (GROUP)
  {
	case 2:
		clearGroupCount = PlayerPrefs.GetInt("Complete/Group_001");
		if (clearGroupCount == 0) status = "LOCK";
		break;
	case 3:
		clearGroupCount = PlayerPrefs.GetInt("Complete/Group_002");
		if (clearGroupCount == 0) status = "LOCK";
		break;
	case 4:
		clearGroupCount = PlayerPrefs.GetInt("Complete/Group_003");
		if (clearGroupCount == 0) status = "LOCK";
		break;
	case 5:
		clearGroupCount = PlayerPrefs.GetInt("Complete/Group_004");
		if (clearGroupCount == 0) status = "LOCK";
		break;
	case 100:
	  status = "UNLOCK";
	  //GetStageListをPOSTにて送信
	  Dictionary<string, string> post = new Dictionary<string, string>();
	  post.Add("PRG", "GetStageList");
	  StartCoroutine(HttpPost(post));
	  UserStagesEffected = PlayerPrefs.GetInt("USER_STAGES",0);
    Main.UserStageClear = PlayerPrefs.GetInt("USER_STAGE_CLEAR",0);
	  // Zero means no count has been saved yet, so the label waits for the server reply.
	  if (UserStagesEffected>0) {
      transform.Find("TextNumber").GetComponent<Text>().text = Main.UserStageClear+"/"+UserStagesEffected;
	  }
	  break;
  }
  // A locked group shows only its Lock child, blanks the counter and hides its own Image.
  if (status=="LOCK") {
	  GameObject.Find("Button"+ThisButtonGroup+"/Lock").SetActive(true);
	  GameObject.Find("Button"+ThisButtonGroup+"/Unlock").SetActive(false);
	  GameObject.Find("Button"+ThisButtonGroup+"/UnlockComp").SetActive(false);
	  transform.Find("TextNumber").GetComponent<Text>().text = "";
	  gameObject.GetComponent<Image>().enabled = false;
  } else {
		// Each built-in group has StageAll (40) stages, so a clear count of that or more shows the
		// completed variant.
		if (clear < Main.StageAll) {
			if (GROUP < 100) {
				GameObject.Find("Button"+ThisButtonGroup+"/Lock").SetActive(false);
				GameObject.Find("Button"+ThisButtonGroup+"/Unlock").SetActive(true);
				GameObject.Find("Button"+ThisButtonGroup+"/UnlockComp").SetActive(false);
				transform.Find("TextNumber").GetComponent<Text>().text = clear+"/"+Main.StageAll;
				// UNLOCK_ANIMATION is written at once, so the pop-in plays only on the first Start
				// after unlocking; group 1 never animates.
				if (unlock_animation==0 && GROUP >= 2) {
					PRG = 1;
					PlayerPrefs.SetInt(ThisButtonGroup+"/UNLOCK_ANIMATION",1);
					Main.PlaySound = 7;
				} else {
					GameObject.Find("Button"+ThisButtonGroup+"/Unlock/ImageNew").SetActive(false);
				}
			}
		} else {
			if (GROUP < 100) {
				GameObject.Find("Button"+ThisButtonGroup+"/Lock").SetActive(false);
				GameObject.Find("Button"+ThisButtonGroup+"/Unlock").SetActive(false);
				GameObject.Find("Button"+ThisButtonGroup+"/UnlockComp").SetActive(true);
				transform.Find("TextNumber").GetComponent<Text>().text = clear+"/"+Main.StageAll;
			}
		}
  }
  }

  void Update()
  {
  if (GROUP < 100) {
	//新規にホーム画面へ表示したグループ
	if (PRG==1) {
		PRG = 2;
		check_time_org = Time.realtimeSinceStartup;
	}
	check_time_now = Time.realtimeSinceStartup - check_time_org;

	if (PRG==2) {
		// At speed 4, movePos runs from 0 to PI in about 0.79 s. With scaleSize 0.7 the scale
		// starts at 0.5, peaks near 1.26 halfway and ends at about 0.99.
		float movePos = check_time_now*scaleSpeed;
		if (movePos>Mathf.PI) {
			movePos = Mathf.PI;
			PRG = 99;
		}
		float x = Mathf.Sin(movePos)*scaleSize*0.7f + (Mathf.Sin(movePos/4)*scaleSize+0.5f);
		transform.localScale = new Vector3(x,x,x);
	}
  } else {
	//ユーザーボタン
	if (PRG==1) {
		check_time_org = Time.realtimeSinceStartup;
		// Each pulse adds one stage to the shown total and saves it, so the label counts up to the
		// server value one step at a time.
		UserStagesEffected++;
		transform.Find("TextNumber").GetComponent<Text>().text = Main.UserStageClear+"/"+UserStagesEffected;
		Main.PlaySound = 8;
		PRG = 2;
		PlayerPrefs.SetInt("USER_STAGES",UserStagesEffected);
        PlayerPrefs.Save();
		
	}
	if (PRG==2) {
		scaleSize = 1.5f;
		scaleSpeed = 3.5f;
		check_time_now = Time.realtimeSinceStartup - check_time_org;
		float movePos = check_time_now*scaleSpeed;
		if (movePos>Mathf.PI) {
			movePos = Mathf.PI;
			// One pulse takes PI/3.5, about 0.9 s, as AddHeart grows from 1 to 2.5 and back.
			// addStageCount sets how many pulses run, so 3 new stages give three pulses.
			addStageCount--;
			if (addStageCount>0) {
				PRG = 1;
				check_time_org = Time.realtimeSinceStartup;
			} else {
				PRG = 99;
			}
		}
		float x = Mathf.Sin(movePos)*1.5f+1.0f;
		transform.Find("AddHeart").transform.localScale = new Vector3(x,x,x);
	}
  }
  }

  public void OnClick()
  {
	  // Locked buttons ignore clicks.
	  if (status == "LOCK") return;
	  Main.Group = GROUP;
	  Main.GroupStr = GROUP.ToString("Group_000");
	  Main.PlaySound = 0;
	  if (GROUP < 100) {
	  	SceneManager.LoadScene("Scenes/Select");
  	} else {
	  	SceneManager.LoadScene("Scenes/Users");
  	}
  }

    /// <summary>
    /// Posts the fields as a form to Main.URL and waits through CheckTimeOut. It then reads a
    /// comma-separated reply whose first field names the command.
    /// </summary>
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
            // Nothing here runs when the request errored, or when it timed out without finishing.
            string[] api_request = www.text.Split(',');
            switch (api_request[0]) {
            case "GetStageList":
              // The second field is the server's user-stage count. Cleared stages are recounted
              // from the Group_100/STAGE_j flags, for j from 1 to that count.
              Main.UserStagesG = int.Parse(api_request[1]);
              Main.UserStageClear = 0;
              for (int j=1; j<=Main.UserStagesG; j++) {
              	int vsee = PlayerPrefs.GetInt("Group_100"+"/STAGE_"+j,0);
              	if (vsee>0) Main.UserStageClear++;
              }

              if (Main.UserStagesG>UserStagesEffected) {
                // On the first fetch the count is adopted silently. Later, a larger count starts
                // the pulse animation: 5 shown and 8 on the server give addStageCount 3.
                if (UserStagesEffected==0) {
                  UserStagesEffected = Main.UserStagesG;
                  PlayerPrefs.SetInt("USER_STAGES", UserStagesEffected);
                  PlayerPrefs.Save();
                  transform.Find("TextNumber").GetComponent<Text>().text = Main.UserStageClear+"/"+UserStagesEffected;
                } else {
                  PRG = 1;
                  addStageCount = Main.UserStagesG-UserStagesEffected;
                }
              }

              break;
            }
        }
    }

    /// <summary>
    /// Polls once per frame until the request finishes or timeout seconds of scaled game time pass.
    /// On timeout it reports through Main.NetworkError and stops waiting.
    /// </summary>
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

/*
 * Drives one stage row: a tap posts a LoadStage request and fades the screen in, and once the
 * stage text arrives and passes the data-version check, the Game scene opens. Main.UserStageLoad
 * steps from 0 (idle) to 1 (requested), 2 (data received) and 3 (scene loading). ErrorFlag is set
 * on failure, timeout or version mismatch; it returns the state to 0 and clears the fader. A row
 * can also play a heart pulse or a slide-in, chosen by Main.HeartTargetStage or
 * Main.PublishStageInt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class UserStageButton : MonoBehaviour {

	public int STAGE;

	float DataVersion;
	bool VersionError;

	GameObject FaderObj;
	SpriteRenderer FaderRenderer;
	float alpha;
	bool ErrorFlag;

	GameObject HeartObj;
	GameObject BtnObj;
	float check_time_org;			//開始時間
	float check_time_now;			//進行時間
	float scaleSize = 2;			//伸び率
	float scaleSpeed = 4;			//成長速度

	// Use this for initialization
	void Start() {

		Main.UserStageLoad = 0;

		FaderObj = GameObject.Find("Fader");
		FaderRenderer = FaderObj.GetComponent<SpriteRenderer>();
		alpha = 0f;

		if(Main.HeartTargetStage == STAGE)
		{
			check_time_org = Time.realtimeSinceStartup;
			HeartObj = GameObject.Find("Scroll View/" + STAGE + "/ButtonUsers/ImageHeartOn");
			Main.PlaySound = 8;
		}

		if(Main.PublishStageInt == STAGE)
		{
			check_time_org = Time.realtimeSinceStartup;
			BtnObj = GameObject.Find("Scroll View/" + STAGE + "/ButtonUsers");
			// The row starts at x 9999, hidden until Update begins the slide.
			BtnObj.transform.localPosition = new Vector3(9999,0,0);
			Main.PlaySound = 7;
		}

	}

	// Update is called once per frame
	void Update() {

		// A version error or a timeout empties StageDataJoin, so the scene loads only with data
		// that passed the check.
		if (Main.UserStageLoad == 2 && Main.StageDataJoin != string.Empty)
		{
			Main.UserStageLoad = 3;
			SceneManager.LoadScene("Scenes/Game");
		}

		if (Main.UserStageLoad != 0)
		{
			// Alpha rises 6 per second, so the fader is opaque about a sixth of a second after the
			// tap.
			alpha += Time.deltaTime * 6f;
			Color color = FaderRenderer.color;
			color.a = alpha;
			FaderRenderer.color = color;
		}

		if (ErrorFlag)
		{
			ErrorFlag = false;

			Main.UserStageLoad = 0;

			Color color = FaderRenderer.color;
			color.a = 0f;
			FaderRenderer.color = color;

		}

		if(Main.HeartTargetStage == STAGE)
		{

			check_time_now = Time.realtimeSinceStartup - check_time_org;
			 float amount = check_time_now * scaleSpeed;
			 // The pulse runs until amount reaches π, about 0.79 s at speed 4; the scale, sin
			 // times 2 plus 1, peaks at 3 halfway and ends at 1.
			 if (amount > 1 * Mathf.PI) {
		        amount = 1 * Mathf.PI;
		        Main.HeartTargetStage = 0;
		    }
		    float scale  = Mathf.Sin(amount) * scaleSize + 1;
		    HeartObj.transform.localScale = new Vector3(scale, scale, scale);

		}

		if(Main.PublishStageInt == STAGE)
		{
			check_time_now = Time.realtimeSinceStartup - check_time_org;
			 float amount = check_time_now * 3;
			 if (amount > 1 * Mathf.PI) {
		        amount = 1 * Mathf.PI;
		        Main.PublishStageInt = 0;
		    }
		    // At amount 0 this is sin(π/2) times 1000 = 1000, and at π it is sin(π) times 1000 =
		    // 0, so the row slides from x 1000 to 0 over about 1.05 s.
		    float pos  = Mathf.Sin((amount + Mathf.PI) / 2) * 1000;
		    BtnObj.transform.localPosition = new Vector3(pos, 0, 0);
		}

	}

	public void OnClick()
	{

		// Only an idle tap sends a request and takes the stage; the stage is padded to nine digits,
		// so 42 becomes "000000042".
		if (Main.UserStageLoad == 0)
		{
			Main.PlaySound = 2;
			Main.StageNow = STAGE;
			Main.Group = 100;
			Main.GroupStr = "Group_" + Main.Group;
			Main.UsersListVertical = GameObject.Find("Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition;
			string STAGEstr = Main.StageNow.ToString("000000000");

			//非同期通信用
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("PRG", "LoadStage");
			post.Add("STAGE", STAGEstr);
			StartCoroutine(HttpPost(post));

			Main.UserStageLoad = 1;
			Main.SetStage(STAGE);

			// The coroutine pauses at its first yield, so this clearing happens before any reply is
			// handled.
			Main.StageDataJoin = string.Empty;

			alpha = 0f;
		}

	}

	IEnumerator HttpPost(Dictionary<string, string> post)
	{

		Main.NowLoading = "EXEC";

		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(Main.URL, form);
		yield return StartCoroutine(CheckTimeOut(www, Main.TIMEOUTSEC));

		if (www.error != null)
		{
			ErrorFlag = true;
		}
		else if (www.isDone)
		{
			//リザルトセット
			string[] result = www.text.Split(new char[] { ',' });
			switch (result[0])
			{

				case "LoadStage":

					//ロードできたよ画面へ
					Main.UserStageLoad = 2;

					string[] lines = www.text.Split(new char[]{'\n'});
					Main.StageDataJoin = string.Join("\n", lines);

					string[] header = lines[0].Split(',');
					// The header's fourth field gives the creator name, cut to three characters,
					// and its fifth gives the data version.
					Main.CreaterName = header[3].Substring(0, Mathf.Min(3, header[3].Length));

					//データバージョンチェック
					DataVersion = float.Parse(header[4], CultureInfo.InvariantCulture);
					VersionError = Main.VersionCheck(DataVersion, true);

					if (VersionError)
					{
						Main.StageDataJoin = string.Empty;

						ErrorFlag = true;
					}

					break;

				default:
					break;

			}

		}

	}

	IEnumerator CheckTimeOut(WWW www, float timeout)
	{
		float requestTime = Time.time;

		while (false == www.isDone)
		{
			if (Time.time - requestTime < timeout)
			{
				yield return null;
			}
			else
			{
				Main.NetworkError("TimeOut");
				Main.NowLoading = "ERROR";
				Main.StageDataJoin = string.Empty;
				ErrorFlag = true;
				break;
			}
		}

		Main.NowLoading = "DONE";

		yield return null;
	}

	public void OnClick_OUTSIDE()
	{
		this.transform.position = new Vector3(0, 9999, 0);
		Main.StageDataJoin = string.Empty;
	}

}

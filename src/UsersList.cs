/*
 * Builds the scrolling list of user stages from a comma-and-newline text reply, either fetched
 * from the server or taken from Main.UsersListCache. Start hides the list off-screen and adds a
 * top spacer. It then requests every stage (GetVotes), rebuilds from the cache, or requests one
 * stage's new vote totals (GetVoteOne) and patches the cache through ChangeUserList. MakeUserList
 * turns each row into a button through AddStageButton, newest first, and updates the cleared
 * count. The bottom spacer, the saved scroll position and the real position are applied only after
 * the rows exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class UsersList : MonoBehaviour
{

	GameObject ContentObj;
	GameObject ButtonPrefab;
	GameObject ButtonPrefabTop;
	GameObject ButtonPrefabBottom;
	/// <summary>
	/// Real position, restored once the list is built; until then the object sits at x 9999.
	/// </summary>
	Vector3 orgPos;

	Sprite StarTexture_010;
	Sprite StarTexture_020;
	Sprite StarTexture_030;
	Sprite StarTexture_040;
	Sprite StarTexture_050;
	Sprite StarTexture_060;
	Sprite StarTexture_070;
	Sprite StarTexture_080;
	Sprite StarTexture_090;
	Sprite StarTexture_100;


	// Use this for initialization
	void Start ()
	{

		//非表示状態防止用（Startでは表示状態で描画するため、一瞬チラツいてしまう）
		orgPos = this.transform.position;
		this.transform.position = new Vector3(9999f, orgPos.y, orgPos.z);


		StarTexture_010 = Resources.Load<Sprite>("Texture/stars_010");
		StarTexture_020 = Resources.Load<Sprite>("Texture/stars_020");
		StarTexture_030 = Resources.Load<Sprite>("Texture/stars_030");
		StarTexture_040 = Resources.Load<Sprite>("Texture/stars_040");
		StarTexture_050 = Resources.Load<Sprite>("Texture/stars_050");
		StarTexture_060 = Resources.Load<Sprite>("Texture/stars_060");
		StarTexture_070 = Resources.Load<Sprite>("Texture/stars_070");
		StarTexture_080 = Resources.Load<Sprite>("Texture/stars_080");
		StarTexture_090 = Resources.Load<Sprite>("Texture/stars_090");
		StarTexture_100 = Resources.Load<Sprite>("Texture/stars_100");

		ContentObj = GameObject.Find("Viewport/Content");

		ButtonPrefab = (GameObject)Resources.Load("Prefabs/UIButtonUsers");
		ButtonPrefabTop = (GameObject)Resources.Load("Prefabs/UIButtonUsersBlankTop");
		ButtonPrefabBottom = (GameObject)Resources.Load("Prefabs/UIButtonUsersBlankBottom");
		// The top spacer is parented before any stage row so it comes first in Content's child
		// order; the bottom spacer is added after MakeUserList for the same reason.
		GameObject ButtonObjTop = Instantiate(ButtonPrefabTop, new Vector3(0, 0, 0), Quaternion.identity);
		ButtonObjTop.transform.SetParent(ContentObj.transform, false);	//ここ大事！！

		// A full fetch is needed when nothing is cached or the two stage counts differ;
		// MakeUserList sets UserStagesU from the reply's count.
		if (Main.UsersListCache == string.Empty
		 || Main.UserStagesG != Main.UserStagesU)
		{

			//非同期通信用
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("PRG", "GetVotes");
			StartCoroutine(HttpPost(post));

		}
		else
		{

			// A nonzero VoteReload names one stage whose vote totals must be refetched and patched
			// into the cache before drawing.
			if (Main.VoteReload == 0)
			{
				MakeUserList(Main.UsersListCache);
				this.transform.position = orgPos;
				// UserStageButton.OnClick saves this value, so coming back from a stage restores
				// the scroll.
				this.GetComponent<ScrollRect>().verticalNormalizedPosition = Main.UsersListVertical;
				GameObject ButtonObjBottom = Instantiate(ButtonPrefabBottom, new Vector3(0, 0, 0), Quaternion.identity);
				ButtonObjBottom.transform.SetParent(ContentObj.transform, false);	//ここ大事！！
			}
			else
			{
				Dictionary<string, string> post = new Dictionary<string, string>();
				post.Add("PRG", "GetVoteOne");
				post.Add("STAGE", Main.VoteReload.ToString());
				StartCoroutine(HttpPost(post));
			}

		}

		///////////////////////////////////
		// BGM
		///////////////////////////////////
		Main.SoundMute = PlayerPrefs.GetInt("SOUND", 0);
		if (Main.BgmPlaying == false
		 && Main.SoundMute == 0
		 && Main.MusicMute == 0)
		{
			BgmManager.Instance.Play("music");
			Main.BgmPlaying = true;
		}

	}

	/// <summary>
	/// Every child is reached with GameObject.Find by path, so the row must be parented and named
	/// before these lookups.
	/// </summary>
	void AddStageButton(int stageNumber, int valueGood, int valueBad, string createrID, string version, string createrNAME, int voteCount, int voteValue)
	{

		GameObject ButtonObj = Instantiate(ButtonPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		// UserStageButton finds rows as "Scroll View/<stage>", so this path name must stay in step
		// with it.
		ButtonObj.name = this.name + "/" + stageNumber;
		ButtonObj.transform.SetParent(ContentObj.transform, false);	//ここ大事！！

		if(createrNAME == string.Empty) { createrNAME = createrID.Substring(0, Mathf.Min(3, createrID.Length)); }
		if (Main.UserID != createrID) { GameObject.Find(ButtonObj.name + "/ButtonUsers/ImagePin").GetComponent<Image>().enabled = false; }

		bool Maintenance = Main.VersionCheck(float.Parse(version, CultureInfo.InvariantCulture), false);if (Maintenance == true) { GameObject.Find(ButtonObj.name + "/ButtonUsers/ImageMaintenance").GetComponent<Image>().enabled = true; }

		// A nonzero PlayerPrefs entry under the current GroupStr marks the stage cleared, so
		// exactly one heart image stays enabled.
		if (PlayerPrefs.GetInt(Main.GroupStr + "/STAGE_" + stageNumber, 0) == 0)
		{
			GameObject.Find(ButtonObj.name + "/ButtonUsers/ImageHeartOn").GetComponent<Image>().enabled = false;
		}
		else
		{
			GameObject.Find(ButtonObj.name + "/ButtonUsers/ImageHeartOff").GetComponent<Image>().enabled = false;
		}

		GameObject.Find(ButtonObj.name + "/ButtonUsers").GetComponent<UserStageButton>().STAGE = stageNumber;
		GameObject.Find(ButtonObj.name + "/ButtonUsers/TextNumber").GetComponent<Text>().text = stageNumber.ToString();
		GameObject.Find(ButtonObj.name + "/ButtonUsers/TextCreater").GetComponent<Text>().text = "by " + createrNAME;

		int i = 0;
		if (voteCount > 0)
		{
			// Integer average on a 0 to 10 scale: voteValue 17 over voteCount 4 gives 34 / 4 = 8,
			// selecting stars_080. With no votes, i stays 0 and the prefab's sprite is kept, as it
			// is for results above 10.
			i = (voteValue * 2) / voteCount;
		}

		switch (i)
		{
			case 1:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_010;break;
			case 2:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_020;break;
			case 3:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_030;break;
			case 4:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_040;break;
			case 5:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_050;break;
			case 6:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_060;break;
			case 7:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_070;break;
			case 8:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_080;break;
			case 9:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_090;break;
			case 10:GameObject.Find(ButtonObj.name + "/ButtonUsers/StarImage").GetComponent<Image>().sprite = StarTexture_100;break;
			default:break;
		}

	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnValueChanged()
	{

	}

	public void MakeUserList(string wwwText)
	{

		string[] wwwTextArrayC = wwwText.Split(',');
		string[] wwwTextArrayN = wwwText.Split('\n');

		// 改行で分割
		int thisUSERSTAGE = int.Parse(wwwTextArrayC[1]);
		Main.UserStagesU = thisUSERSTAGE;

		// Walking from N down to 1 puts the highest-numbered stage at the top.
		for (int i = thisUSERSTAGE; i > 0; i--)
		{

			// Padding with three commas keeps a row that lacks up to three trailing fields from
			// running out of split entries.
			string wwwText1 = wwwTextArrayN[i] + ",,,";
			string[] wwwText2 = wwwText1.Split(',');

			// A "0" marker uses the loop index with zero counts; otherwise rows with an empty
			// number field are skipped.
			if (wwwText2[1] == "0")
			{
				AddStageButton(i, 0, 0, wwwText2[4], wwwText2[5], wwwText2[6], 0, 0);
			}
			else
			{
				if (wwwText2[0] != string.Empty)
				{ 
					AddStageButton(int.Parse(wwwText2[0]), int.Parse(wwwText2[2]), int.Parse(wwwText2[3]), wwwText2[4], wwwText2[5], wwwText2[6], int.Parse(wwwText2[7]), int.Parse(wwwText2[8]));
				}
			}

		}

		// クリアステージ数計算
		int UserClear = 0;
		// The cleared count reads keys under the fixed Group_100 prefix, the same GroupStr that
		// UserStageButton.OnClick sets.
		for (int i = 1; i <= Main.UserStagesG; i++)
		{
			if (PlayerPrefs.GetInt("Group_100" + "/STAGE_" + i, 0) > 0) { UserClear += 1; }
		}
		GameObject.Find("TextGroup").GetComponent<Text>().text = UserClear + "/" + int.Parse(wwwTextArrayC[1]);
		PlayerPrefs.SetInt("USER_STAGE_CLEAR", UserClear);

		// A stored USER_STAGES larger than the server's count is lowered to it, never raised.
		if(PlayerPrefs.GetInt("USER_STAGES", 0) > int.Parse(wwwTextArrayC[1])) { PlayerPrefs.SetInt("USER_STAGES", int.Parse(wwwTextArrayC[1])); }
		PlayerPrefs.Save();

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

		// After a timeout without an error neither branch runs, so NowLoading stays TIMEOUT and
		// the list stays off-screen.
		if (www.error != null)
		{
			Main.NowLoading = "ERROR";
		}
		else if (www.isDone)
		{
			Main.NowLoading = "DONE";

			string[] result = www.text.Split(new char[] { ',' });
			switch (result[0])
			{

				case "GetVotes":

					Main.UsersListCache = www.text;
					MakeUserList(www.text);
					// Each yield lets one frame pass: the scroll position is set a frame after the
					// rows are built, and the list is shown a frame after the bottom spacer.
					yield return null;
					this.GetComponent<ScrollRect>().verticalNormalizedPosition = Main.UsersListVertical;
					GameObject ButtonObjC1 = Instantiate(ButtonPrefabBottom, new Vector3(0, 0, 0), Quaternion.identity);
					ButtonObjC1.transform.SetParent(ContentObj.transform, false);	//ここ大事！！
					yield return null;
					this.transform.position = orgPos;		//変なタイミングにしたら良い感じになった

					break;

				case "GetVoteOne":

					// Fields 8 and 9 of the reply carry the new totals; VoteReload is cleared so
					// the next Start uses the cache directly.
					ChangeUserList(Main.VoteReload, int.Parse(result[8]), int.Parse(result[9]));
					Main.VoteReload = 0;
					// A dropped cache is fetched whole, as Start does.
					if (Main.UsersListCache == string.Empty) { StartCoroutine(HttpPost(new Dictionary<string, string>() { { "PRG", "GetVotes" } })); break; }
					MakeUserList(Main.UsersListCache);
					yield return null;
					this.GetComponent<ScrollRect>().verticalNormalizedPosition = Main.UsersListVertical;
					GameObject ButtonObjC2 = Instantiate(ButtonPrefabBottom, new Vector3(0, 0, 0), Quaternion.identity);
					ButtonObjC2.transform.SetParent(ContentObj.transform, false);	//ここ大事！！
					yield return null;
					this.transform.position = orgPos;		//変なタイミングにしたら良い感じになった

					break;

				default:
					break;
			}
		}

	}

	/// <summary>
	/// Polls once per frame until the request finishes or timeout seconds of Time.time pass; on
	/// timeout it reports and stops waiting.
	/// </summary>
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
				Main.NowLoading = "TIMEOUT";
				break;
			}
		}

		yield return null;
	}

	/// <summary>
	/// Rewrites the cached row whose number equals stage. Fields 0 and 2 to 6 are kept, field 1
	/// becomes "1" and fields 7 and 8 take the new totals.
	/// </summary>
	public void ChangeUserList(int stage, int newVoteCount, int newVoteValue)
	{

		string[] wwwTextArrayC = Main.UsersListCache.Split(',');
		string[] wwwTextArrayN = Main.UsersListCache.Split('\n');

		// 改行で分割
		int thisUSERSTAGE = int.Parse(wwwTextArrayC[1]);
		bool fFlag = false;

		for (int i = thisUSERSTAGE; i > 0; i--)
		{

			string[] wwwText = wwwTextArrayN[i].Split(',');

			if(wwwText[0] != string.Empty && int.Parse(wwwText[0]) == stage)
			{
				fFlag = true;
				int voteCount = int.Parse(wwwText[2]);
				int voteValue = int.Parse(wwwText[3]);
				wwwTextArrayN[i] = wwwText[0] + "," + "1" + "," + voteCount + "," + voteValue + "," + wwwText[4] + "," + wwwText[5] + "," + wwwText[6] + "," +  newVoteCount + "," + newVoteValue + ",";
			}

		}

		Main.UsersListCache = string.Join("\n", wwwTextArrayN);

		// With no matching row the cache is dropped, so the caller falls back to a full GetVotes
		// request.
		if(!fFlag) { Main.UsersListCache = string.Empty; }

	}

}

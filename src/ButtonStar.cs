/*
 * Lets the player rate the stage just played with one to five stars, and sends the rating to the
 * server once the finger is lifted. Each star button has its own instance with its own STAR_VALUE.
 * The chosen rating and the lock live in shared Main fields, so the first instance to see a
 * released choice posts it and the others stay idle. HttpPost reports its progress through
 * Main.NowLoading, which Update polls before starting the interstitial ad.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonStar : MonoBehaviour {
	/// <summary>
	/// Number of stars this button stands for, expected to be 1 to 5; any other value still sets
	/// the vote but changes no sprite.
	/// </summary>
	public	int		STAR_VALUE;
	private Sprite	StarTexture0;
	private Sprite	StarTexture1;
	private Image	StarImage1;
	private Image	StarImage2;
	private Image	StarImage3;
	private Image	StarImage4;
	private Image	StarImage5;
	/// <summary>
	/// Step counter: 0 waits for a choice, 1 waits for the post to finish, and 2 means done.
	/// </summary>
	private int		PRG = 0;
	private float	WaitTime;

// Use this for initialization
	void Start(){
		// Both are cleared when the scene starts, so a vote from an earlier stage neither locks
		// the buttons nor gets sent again.
		Main.VoteValue  = 0;
		Main.VoteReload = 0;

		// The sprites and star images are fetched only for groups 100 and above, and OnDown relies
		// on them.
		if(Main.Group >= 100){
			StarTexture0 = Resources.Load<Sprite>("Texture/star0");
			StarTexture1 = Resources.Load<Sprite>("Texture/star1");
			StarImage1 = GameObject.Find("ButtonStar1").GetComponent<Image>();
			StarImage2 = GameObject.Find("ButtonStar2").GetComponent<Image>();
			StarImage3 = GameObject.Find("ButtonStar3").GetComponent<Image>();
			StarImage4 = GameObject.Find("ButtonStar4").GetComponent<Image>();
			StarImage5 = GameObject.Find("ButtonStar5").GetComponent<Image>();
		}
	}

// Update is called once per frame
	void Update(){
		if(PRG == 1){
			WaitTime += Time.deltaTime;
			// The 1 s wait lets the fade-out play before the ad starts, even when the post returns
			// sooner.
			if(WaitTime < 1.0f) return;
			if(Main.NowLoading == "DONE"){
				PRG = 2;
				Main.AdInterstitialStart = true;
			}
		}
		// Requiring no touches means the vote goes out only after the finger is lifted, so the
		// player can slide between stars first.
		if(PRG == 0 &  Main.VoteReload == 0 & Main.VoteValue > 0 & Input.touchCount == 0){
			GameObject.Find("ButtonBase").transform.position = new Vector3(0, 9999,  0);
			if(Main.VoteReload > 0) return;
			// The lock is set before the post, so other star instances running later in the same
			// frame see it and send no second post, and OnDown ignores later taps.
			Main.VoteReload = Main.StageNow;
			PRG = 1;
			Instantiate(Resources.Load("Prefabs/FadeOutClear"), new Vector3(0, 0, -9),Quaternion.identity);
			var _post = new Dictionary<string, string>(){
				{ "PRG", "SetVote"},
				{ "STAGE",Main.StageNow.ToString() },
				{ "DATA",Main.VoteValue.ToString()},
				{ "USER",Main.UserID}
			};
			StartCoroutine(HttpPost(_post));
			// Marks this stage as rated in the current group's saved data.
			PlayerPrefs.SetInt(Main.GroupStr + "/STAGE_" + Main.StageNow,1);
			PlayerPrefs.Save();
			Main.PlaySound = 12;
		}
	}

	public void OnDown(){
		if(Main.VoteReload > 0) return;
		Main.PlaySound =  0;
		Main.VoteValue = STAR_VALUE;
		// Fills stars 1 through STAR_VALUE and empties the rest; for example, 3 lights the first
		// three.
		switch(STAR_VALUE){
			case 1:
				StarImage1.sprite = StarTexture1;
				StarImage2.sprite = StarTexture0;
				StarImage3.sprite = StarTexture0;
				StarImage4.sprite = StarTexture0;
				StarImage5.sprite = StarTexture0;
				break;
			case 2:
				StarImage1.sprite = StarTexture1;
				StarImage2.sprite = StarTexture1;
				StarImage3.sprite = StarTexture0;
				StarImage4.sprite = StarTexture0;
				StarImage5.sprite = StarTexture0;
				break;
			case 3:
				StarImage1.sprite = StarTexture1;
				StarImage2.sprite = StarTexture1;
				StarImage3.sprite = StarTexture1;
				StarImage4.sprite = StarTexture0;
				StarImage5.sprite = StarTexture0;
				break;
			case 4:
				StarImage1.sprite = StarTexture1;
				StarImage2.sprite = StarTexture1;
				StarImage3.sprite = StarTexture1;
				StarImage4.sprite = StarTexture1;
				StarImage5.sprite = StarTexture0;
				break;
			case 5:
				StarImage1.sprite = StarTexture1;
				StarImage2.sprite = StarTexture1;
				StarImage3.sprite = StarTexture1;
				StarImage4.sprite = StarTexture1;
				StarImage5.sprite = StarTexture1;
				break;
		}
	}

	private IEnumerator HttpPost(Dictionary<string, string> post){
		Main.NowLoading = "EXEC";
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(Main.URL, form);
		// Waits until the request finishes, or until the timeout routine gives up and leaves the
		// scene.
		yield return StartCoroutine(CheckTimeOut(www, Main.TIMEOUTSEC));
		// A request error is reported and leaves the scene, as a timeout does.
		if(www.error != null){
			Main.NetworkError(www.error);
			Main.NowLoading = "ERROR";
			SceneManager.LoadScene("Scenes/Users");
		}
		else{
			if(www.isDone){
				Main.NowLoading = "DONE";
			}
		}
	}

	IEnumerator CheckTimeOut( WWW www, float timeout ) {
		// Time.time is scaled game time, so a time scale of zero also stops the timeout.
		float requestTime = Time.time;
		while( !www.isDone ){
			if(Time.time - requestTime < timeout ){
				yield return null;
			}
			else{
				Main.NetworkError("TimeOut");
				Main.NowLoading = "ERROR";
				SceneManager.LoadScene("Scenes/Users");
				break;
			}
		}
		yield return null;
	}
}

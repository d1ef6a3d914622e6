/*
 * Title screen: fades in and, after a 0.2 s delay, starts the background music unless it is muted
 * or already playing; the button opens group selection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonTitle : MonoBehaviour {
	float	WaitTime = 0.2f;

// Use this for initialization
	void Start () {
		Main.ButtonAnimationStart = true;
		Instantiate(Resources.Load("Prefabs/FadeIn"),new Vector3(0,0,0), Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update () {
		WaitTime -= Time.deltaTime;
		// Once the delay has run out, the check repeats every frame, and BgmPlaying keeps the
		// music from restarting.
		if(WaitTime <= 0.0f){
			WaitTime = 0.0f;
			Main.SoundMute = PlayerPrefs.GetInt("SOUND",0);
			if(Main.BgmPlaying == false & Main.SoundMute == 0 & Main.MusicMute == 0){
				BgmManager.Instance.Play("music");
				Main.BgmPlaying = true;
			}
		}
	}
	public void OnClick(){
		Main.PlaySound =  0;
		SceneManager.LoadScene("Scenes/Group");
	}
}

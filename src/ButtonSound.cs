/*
 * Mute toggle. Awake reads SOUND, where 0 means sound on, to pick the sprite. Each click flips
 * Main.SoundMute, stops or restarts the music through BgmManager and saves the setting.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class ButtonSound : MonoBehaviour
{
	public Sprite _on;
	public Sprite _off;

   void Awake () {
		Main.SoundMute = PlayerPrefs.GetInt("SOUND",0);
		Image img = GetComponent<Image>();
		if (Main.SoundMute==0) {
			img.sprite = _on;
		} else {
			img.sprite = _off;
		}
   }	
  void Start()
  {
  }

  public void OnClick()
  {
		Image img = GetComponent<Image>();
		if (Main.SoundMute==0) {
			Main.SoundMute = 1;
		BgmManager.Instance.Stop();
		Main.BgmPlaying = false;
			img.sprite = _off;
		} else {
			Main.SoundMute = 0;
		Main.BgmPlaying = true;
		BgmManager.Instance.Play("music");
			img.sprite = _on;
		}
		PlayerPrefs.SetInt("SOUND",Main.SoundMute);
        PlayerPrefs.Save();
  }
}

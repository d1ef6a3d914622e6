/*
 * Credit text that waits DELAY_TIME seconds and then fades in over 4 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour {
	int				PRG;
	Color			TextColor;
	float			alpha;
	float			wait;
	public float	DELAY_TIME;

// Use this for initialization
	void Start () {
		TextColor = GetComponent<Text>().color;
		TextColor.a = alpha;
		GetComponent<Text>().color = TextColor;
		// A label whose text is exactly "Version" is replaced with the app version, followed by
		// the user ID when one is set.
		if(GetComponent<Text>().text == "Version"){
			string versionText = "Version " + Application.version;
			if(Main.UserID != string.Empty){
				versionText += "     User ID:" + Main.UserID;
			}
			GetComponent<Text>().text = versionText;
		}
	}

// Update is called once per frame
	void Update () {
		switch(PRG){
			case 0:
				wait += Time.deltaTime;
				if(wait > DELAY_TIME){
					PRG = 1;
				}
				break;
			case 1:
				alpha += Time.deltaTime * 0.25f;
				if(alpha > 1.0f){
					alpha = 1.0f;
					PRG = 2;
				}
				TextColor.a = alpha;
				GetComponent<Text>().color = TextColor;
				break;
		}
	}
}

/*
 * Fades in a randomly chosen line of text when a stage is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearText : MonoBehaviour {
	int				PRG;
	Vector3			orgPos;
	Text			targetText;
	Color			TextColor;
	float			alpha;
	string[] clearText = {
	"I love you.", 
	"I miss you.", 
	"Will  you marry me?", 
	"You're the one.", 
	"Let's move in!", 
	"You look gorgeous!", 
	"I can’t live without you.", 
	"My love for you is eternal.", 
	"You’ve been the love of my life.", 
	"I'm crazy for you.", 
	"You taught me the real meaning of love.", 
	"I love you just the way you are.", 
	"Let’s continue to live together. ", 
	"Let's write our own happy ending.",
	"Usually and forever I love you.",
	"I fancy you",
	"You’re amazing!",
	"I would like to know more about you.",
	"You always make me happy.",
	"Only you can make me happy or cry.",
	"Together & Forever",
	"Stay by my side forever.",
	"Love you now and forever.",
	"I promise love of the eternity.",
	"Do you know how much I love you?",
	"Love is best."
	};

	// Use this for initialization
	void Start () {
		targetText = GetComponent<Text>();
		// The text moves to height 44 only when it is shown.
		orgPos = gameObject.transform.position;
		orgPos.y = 44.0f;
		TextColor = GetComponent<Text>().color;
		// Alpha starts at 0, so the text stays invisible until a clear.
		TextColor.a = alpha;
		GetComponent<Text>().color = TextColor;
		// Clearing the shared flag on load keeps a value left from an earlier stage from showing
		// the text at once.
		Main.StageCleared = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Main.StageCleared & PRG == 0){
			PRG = 1;
			gameObject.transform.position = orgPos;
			targetText.enabled = true;
			// The upper bound of the integer Range is excluded, so any of the 26 lines can be
			// chosen.
			targetText.text = clearText[Random.Range (0,clearText.Length)];
		}
		if(PRG == 1){
			// Alpha rises by 0.9 per second, so the fade takes about 1.1 s.
			alpha += Time.deltaTime * 0.9f;
			if(alpha > 1.0f){
				alpha = 1.0f;
				PRG = 2;
			}
			TextColor.a = alpha;
			GetComponent<Text>().color = TextColor;
		}
	}
}

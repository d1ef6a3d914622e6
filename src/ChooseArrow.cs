/*
 * Shows a prompt arrow in the editor when few parts are placed. It grows with a bouncing ease,
 * holds for 1.5 s, shrinks away and destroys itself. When more than two parts are already there,
 * it removes itself at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseArrow : MonoBehaviour {
	int				PRG;
	private float	scaleSize = 0.9f;
	private float	scaleSpeed = 5;
	private float	check_time_org;
	private float	check_time_now;
	private float	scale;
	float			WaitTime;
	GameObject		PartsObjects;
	int				partsCounter = -1;

	// Use this for initialization
	void Start () {
		gameObject.transform.localScale = Vector3.zero;
		PartsObjects = GameObject.Find("PartsObjects");
		switch(Main.Language){
			case "Japanese":
				GameObject.Find ("TextChoose").GetComponent<Text>().font = Main.fontJP;
				GameObject.Find ("TextChoose").GetComponent<Text>().text = "パーツを選ぼう";
				GameObject.Find ("TrashText").GetComponent<Text>().font = Main.fontJP;
				GameObject.Find ("TrashText").GetComponent<Text>().text = "すべて消しますか？";
				break;
			default:
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Runs once. The count starts at -1 to cancel out the PartsObjects root, which
		// GetComponentsInChildren also returns, so it ends at the number of active child objects.
		if(partsCounter < 0){
			foreach (Transform tf in PartsObjects.GetComponentsInChildren<Transform>()){
				partsCounter ++;
			}
			if(partsCounter > 2){
				Destroy (gameObject);
			}
		}
		if(PRG == 0){
			WaitTime += Time.deltaTime;
			if(WaitTime > 0.2f){
				PRG = 1;
			}
		}
		if(PRG == 1){
			PRG = 2;
			// Real time is used so the animation still runs when the time scale changes.
			check_time_org = Time.realtimeSinceStartup;
		}
		check_time_now = Time.realtimeSinceStartup - check_time_org;
		if(PRG == 2){
			// With a speed of 5, the grow phase reaches PI after about 0.63 s.
			float phase = check_time_now * scaleSpeed;
			if(phase > Mathf.PI){
				phase = Mathf.PI;
				PRG = 10;
				WaitTime = 1.5f;
			}
			// At phase = PI the first term is 0 and scale ends near 0.9 * 0.707 + 0.5, about
			// 1.14.
			scale  = Mathf.Sin(phase) * scaleSize * 0.3f + (Mathf.Sin(phase/4) * scaleSize + 0.5f);
			gameObject.transform.localScale = new Vector3(scale,scale,scale);
		}
		if(PRG == 10){
			WaitTime -= Time.deltaTime;
			if(WaitTime < 0.0f){
				PRG = 11;
			}
		}
		if(PRG == 11){
			// Shrinking at 3 per second takes about 0.38 s from a scale of 1.14.
			scale -= Time.deltaTime * 3.0f;
			if(scale < 0){
				scale = 0;
				PRG = 99;
				Destroy (gameObject);
			}
			gameObject.transform.localScale = new Vector3(scale,scale,scale);
		}
	}
}

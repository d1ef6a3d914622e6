/*
 * Share button on the clear screen; a click calls Share on the ShareController attached to Main
 * Script. In the Complete scene it also localizes the heading and opens the review popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonShare : MonoBehaviour
{
    private GameObject ShareObj;
    private ShareController ShareExe;
	private bool ReviewWindowDone;
	private float WaitTime = 1.5f;

  void Start()
  {
    ShareObj = GameObject.Find("Main Script");
    ShareExe = ShareObj.GetComponent<ShareController>();
	  if (SceneManager.GetActiveScene().name=="Complete") {
	  	switch (Main.Language) {
		  case "Japanese":
		  	GameObject.Find("TextCleared").GetComponent<Text>().font = Main.fontJP;
		  	GameObject.Find("TextCleared").GetComponent<Text>().text = "クリアおめでとう";
		  	break;
		  default:
		  	break;
	  }
  }

	
  }


  void Update()
  {
	  // ReviewWindowDone makes the popup open only once, 1.5 s of scaled time after the scene
	  // starts.
	  if (ReviewWindowDone==false) {
	  	  if (SceneManager.GetActiveScene().name=="Complete") {
	  	  	  WaitTime -= Time.deltaTime;
	  	  	  if (WaitTime<0) {
		  	  	  ReviewWindowDone = true;
			      //レビュー表示
			      GameObject go_canvas = GameObject.Find("Canvas");
			      GameObject go_prefab = (GameObject)Resources.Load("Prefabs/ReviewWindow");    
			      GameObject go_obj = Instantiate(go_prefab,new Vector3(0,0,0),Quaternion.identity);
			      go_obj.transform.SetParent(go_canvas.transform,false);
	  	  	  }
	  	  }
	  }
  }

  public void OnClick()
  {
    ShareExe.Share();
  }

}

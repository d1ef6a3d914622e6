/*
 * Localizes the review popup. On click it asks ReviewManager for a review request and closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonReviewYes : MonoBehaviour
{
  void Start()
  {
	  	string textQuestion = string.Empty;
	  	string textNotyet = string.Empty;
	  	switch (Main.Language) {
		  case "Japanese":
		  	GameObject.Find("TextQuestion").GetComponent<Text>().font = Main.fontJP;
		  	textQuestion = "プレイしていただき\nありがとうございます。\n\n今後の制作の参考のため\nご評価いただけると幸いです。";
		  	textNotyet = "あとで";
		  	break;
	  }
	  // Only Japanese sets new texts; other languages leave textQuestion empty and keep the
	  // prefab's wording.
	  if (textQuestion != string.Empty) {
		  GameObject.Find("TextQuestion").GetComponent<Text>().text = textQuestion;
		  GameObject.Find("TextNotYet").GetComponent<Text>().text = textNotyet;
	  }
  }

  public void OnClick()
  {
	ReviewManager reviewManager =  GameObject.Find("ReviewManager").GetComponent<ReviewManager>();
	reviewManager.Request();
    GameObject reviewWindow =  GameObject.Find("ReviewWindow(Clone)");
    Destroy(reviewWindow);
  }

}

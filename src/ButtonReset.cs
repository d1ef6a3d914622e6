/*
 * Leaves a running game. It goes to the editor during an edit test-play, to the user list for
 * group 100 and up, or to stage select otherwise. The ButtonReset2 copy starts off-screen until
 * Show2 restores its position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonReset : MonoBehaviour
{
	private float check_time_org;
	private float check_time_now;
	Vector3 posOrg;

  void Start()
  {
	  if (transform.name=="ButtonReset2") {
		posOrg = transform.position;
		transform.position = new Vector3(0,99999,0);
	  }
  }

  void Update()
  {
  }

  public void OnClick()
  {
	  //ゲーム中、選択画面に戻る
	  Main.GameButtonEnable = false;
	  
	  Main.PlaySound = 1;
	  if (Main.EditPlayMode) {
		  SceneManager.LoadScene("Scenes/Editor");
		  return;
	  } else {
		  if (Main.Group>=100) {
			  SceneManager.LoadScene("Scenes/Users");
		  } else {
			  SceneManager.LoadScene("Scenes/Select");
		  }
	  }
  }
  public void Show2()
  {
		transform.position = posOrg;
  }

}

/*
 * Stage button on the select screens. For built-in groups a click stores the stage, raises the
 * button above its siblings and zooms it while the Fader fades in, then loads Game.
 * Main.StageButtonTouched, cleared in Start, lets only one button start. For user groups (100 and
 * up), an unlocked click opens UserStageWindow and a locked one returns to the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonStage : MonoBehaviour
{

  private float check_time_org;
  private float check_time_now;
  private int PRG;
  private GameObject btn;
  private GameObject FaderObj;
  private SpriteRenderer FaderRenderer;
  private float scaleSize = 2f; 
  private float scaleSpeed = 3;

  public int STAGE;
  public string STATUS = "none";

  void Start()
  {
	  Main.StageButtonTouched = false;
  }

  void Update()
  {
  if (PRG==1) {
    check_time_now = Time.realtimeSinceStartup - check_time_org;
    float movePos = check_time_now*scaleSpeed;
    // At speed 3 the zoom takes PI/6, about 0.52 s. The scale grows from 1 to 3, and the fader
    // alpha, 2*sin, reaches 1 a third of the way in.
    if (movePos>Mathf.PI/2) {
		movePos = Mathf.PI/2;
		PRG = 99;
		SceneManager.LoadScene("Scenes/Game");
    }
    float x = Mathf.Sin(movePos)*scaleSize+1f;
    btn.transform.localScale = new Vector3(x,x,x);

    float fa = Mathf.Sin(movePos)*scaleSize;
    Color col = FaderRenderer.color;
    col.a = fa;
    FaderRenderer.color = col;
  }
  }

  public void SetStage(int i)
  {
    STAGE = i;
  }

  public void OnClick()
  {
  if (Main.Group<100) {
    if (STATUS != "LOCK" && Main.StageButtonTouched==false) {
      PRG = 1;
      check_time_org = Time.realtimeSinceStartup;
      Main.SetStage(STAGE);
      Main.StageButtonTouched = true;

      // Clickされた時に最前面に持っていく
      btn = GameObject.Find("StageSelect_"+STAGE);
      btn.transform.SetAsLastSibling();
      FaderObj = GameObject.Find("Fader");
      FaderRenderer = FaderObj.GetComponent<SpriteRenderer>();

      Main.PlaySound = 2;

    }
  } else {
    if (STATUS != "LOCK" && Main.StageButtonTouched==false) {
    	GameObject go = GameObject.Find("UserStageWindow"); 
		go.transform.position = Vector3.zero;
		Main.UserStageLoad = 1;
		Main.SetStage(STAGE);
		Main.StageDataJoin = string.Empty;
    } else {
    	Main.PlaySound = 0;
    	SceneManager.LoadScene("Scenes/Editor");
      
    }
  }
  }

}

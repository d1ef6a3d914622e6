/*
 * Spawns the ReviewWindow prefab under Canvas and records the time in Main.ReviewTimeOrg.
 * SetParent is told not to keep world position, so the prefab keeps its local layout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonReview : MonoBehaviour
{
  void Start()
  {
  }

  void Update()
  {
  }

  public void OnClick()
  {
	GameObject go_canvas = GameObject.Find("Canvas");
    GameObject go_prefab = (GameObject)Resources.Load("Prefabs/ReviewWindow");    
    GameObject go_obj = Instantiate(go_prefab,new Vector3(0,0,0),Quaternion.identity);
    go_obj.transform.SetParent(go_canvas.transform,false);
	    Main.ReviewTimeOrg =  Time.realtimeSinceStartup;
  }

}

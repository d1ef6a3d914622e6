/*
 * After Main.BallOut turns true, swings and tilts the image sideways on a sine curve in real time
 * while fading it. It stops at alpha 0.3 and, in edit play mode, loads the Editor scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FailedAnimation : MonoBehaviour {

	public float VECTOR;
	private int PRG;
	private float check_time_org;
	private float check_time_max=3.0f;
	private float check_time_now;
    

	// Use this for initialization
	 void Start () 
   {
  	check_time_org = Time.realtimeSinceStartup;
  }
	
	// Update is called once per frame
	 void Update () 
   {
    if(Main.BallOut && PRG==0)
    {
  	 // Restarts the clock at the moment of failure so the curves below begin at zero.
  	 check_time_org = Time.realtimeSinceStartup;
    PRG=1;
    }
   if(PRG==1)
   {
       check_time_now = Time.realtimeSinceStartup-check_time_org;
       Vector3 pos=transform.position;
       // x is set outright rather than offset from the start position, so with VECTOR 1 it peaks
       // at 6.
       pos.x=Mathf.Sin(check_time_now/check_time_max*Mathf.PI*1.0f)*VECTOR*6.0f;
       transform.position=pos;

       transform.Rotate(new Vector3(0,0,pos.x*-0.01f));
       
       // Alpha reaches 0.3 at about 1.48 s, where sin(t/3·π/2) is 0.7, just before the swing would
       // peak at 1.5 s.
       float alpha=1.0f-Mathf.Sin(check_time_now/check_time_max*Mathf.PI*0.5f);
       Color imageColor = GetComponent<Image>().color;
       imageColor.a = alpha;
       // Below 0.3 the alpha is held at 0.3.
       if(alpha<0.3f)
       {
         alpha=0.3f;
         imageColor.a = alpha;
         PRG=99;
         if(Main.EditPlayMode)
         {
           SceneManager.LoadScene("Scenes/Editor");
         }
       }
       GetComponent<Image>().color = imageColor;
    }
  }
}

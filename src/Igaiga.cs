using UnityEngine;

public class Igaiga : MonoBehaviour {

  float check_time_org;
  float check_time_now;
  GameObject H1;
	CircleCollider2D colli;
  Ball BallScript;

	// Use this for initialization
	 void Start () 
   {
    BallScript=GetComponent<Ball>();
   }
	
	// Update is called once per frame
	 void Update ()
   {
   	  
   }

	void OnCollisionEnter2D(Collision2D other)
	{
	  if(other.gameObject.tag == "Ball")
	  {
	    
      Rigidbody2D rb=GetComponent<Rigidbody2D>();
      rb.angularVelocity=0;
      Vector3 v1=transform.position;
      Vector3 v2=other.transform.position;
      float angle=Mathf.Atan2(v2.y-v1.y,v2.x-v1.x);
      // Vy is overwritten with 120 below, so only Vx depends on the angle.
      float Vy=Mathf.Sin(angle)*80.0f;
      float Vx=Mathf.Cos(angle)*80.0f;
      Vy=120.0f;
      // Sends the other ball up at 120 and this one at 70 percent of that; x uses the angle-based
      // Vx.
      rb.velocity=new Vector2(Vx*0.7f, Vy*0.7f);
      other.rigidbody.velocity=new Vector2(Vx, Vy);
      BallScript=other.gameObject.GetComponent<Ball>();
      if (Main.SoundMute == 0) BallScript.SoundIgaiga();
    }
	}
}

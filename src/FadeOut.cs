/*
 * Raises the sprite's alpha from zero at FADESPEED per second; at full opacity it sets the shared
 * Main.FadeFinnished flag, which Start clears and which halts the fade.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour {
    
public float FADESPEED;

	 void Start() 
   {
      Main.FadeFinnished=false;
      FaderRenderer=GetComponent<SpriteRenderer> ();
  }
	private SpriteRenderer FaderRenderer;
  float alpha=0.0f;
    
	 void Update() 
   {
      if(!Main.FadeFinnished)
      {
       alpha+=Time.deltaTime * FADESPEED;
       if(alpha>1.0f){alpha=1.0f;Main.FadeFinnished=true;}
        Color color = FaderRenderer.color;
       color.a=alpha;
       FaderRenderer.color=color;
      }
	}
}

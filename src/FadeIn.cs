/*
 * Fades the sprite from opaque to clear at four alpha units per second, about a quarter second,
 * then destroys the object.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {
    
	 void Start () 
   {
    FaderRenderer=GetComponent<SpriteRenderer> ();
  }
	private SpriteRenderer FaderRenderer;
  float alpha=1.0f;

	 void Update () 
   {
    alpha-=Time.deltaTime*4.0f;
    if(alpha<0.0f) alpha=0.0f;
    
    Color color = FaderRenderer.color;
    color.a=alpha;
    FaderRenderer.color=color;

    if(alpha==0.0f)
    {
      Destroy(this.gameObject);
    }

	}
}

/*
 * Grows the sprite, fades it and moves it upward each frame, then destroys it when alpha reaches
 * zero. Both axes scale from the original x size. Alpha starts at 0.7 and falls by 2 per second,
 * so the effect lasts about 0.35 seconds.
 */
using UnityEngine;


public class MoveBlockAnimation : MonoBehaviour
{
	Vector3	scaleOrg;
	Vector3 nowPos;

	float ScaleX = 1.0f;
	float ScaleY = 1.0f;
	float Alpha = 0.7f;

	// Use this for initialization
	void Start()
	{
		scaleOrg = transform.localScale;
	}
	
	// Update is called once per frame
	void Update()
	{
		ScaleX = ScaleX + Time.deltaTime*0.5f;
		ScaleY = ScaleY + Time.deltaTime*1.5f;
		float X = ( scaleOrg.x * ScaleX );
		float Y = ( scaleOrg.x * ScaleY );
		transform.localScale = new Vector3( X, Y, Y );

		Color c = GetComponent<SpriteRenderer>().color;
		c.a = Alpha;
		GetComponent<SpriteRenderer>().color = c;
		Alpha -= Time.deltaTime * 2.0f;

		nowPos = transform.position;
		nowPos.y += Time.deltaTime*30;
		transform.position = nowPos;

		if( Alpha <= 0 )
		{
			Destroy( this.gameObject );
		}
	}
}

/*
 * When a Ball, PARTS_Fall or PARTS_Igaiga object hits from above, it launches that object upward
 * at STRONG and halves its x speed. It then plays a sound and runs a one-cycle squash of the
 * spring's y scale.
 */
using UnityEngine;


public class PartsSpring : MonoBehaviour
{
	private float check_time_org;
	private float check_time_now;
	private int PRG = 0;
	public float STRONG = 170.0f;
	Vector3	scaleOrg;
	Ball	BallScript;

	private float scaleSize = 2.5f;
	private float scaleSpeed = 20.0f;


	// Use this for initialization
	void Start()
	{
		scaleOrg = transform.localScale;
		check_time_org = Time.realtimeSinceStartup;
		if( STRONG == 0 ) STRONG = 170.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( PRG == 1 )
		{
			check_time_now = Time.realtimeSinceStartup - check_time_org;
			float ang = check_time_now * scaleSpeed;
			if( ang > Mathf.PI*2 ){
				ang = Mathf.PI;
				PRG = 99;
			}

			// The y scale swings by sin(t*20)*2.5 for one cycle, about 0.31 seconds. It then
			// settles at sin(π), which is about 0, back at the original scale, and PRG 99 ends the
			// animation.
			float yy = Mathf.Sin( ang ) * scaleSize + scaleOrg.y;
			transform.localScale = new Vector3( scaleOrg.x, yy, scaleOrg.z );
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		Vector3 pos = transform.position;
		Vector3 otherPos = other.transform.position;	// 相手の位置座標
		// Only objects whose center is higher than the spring's center trigger it.
		if( pos.y >= otherPos.y ) return;
		check_time_now = Time.realtimeSinceStartup - check_time_org;
		// Hits are ignored only while the squash runs, because PRG leaves 1 after about 0.31
		// seconds, long before 10.
		if( PRG == 1 && check_time_now < 10.0f ) return;
		if( other.gameObject.tag == "Ball" || other.gameObject.tag == "PARTS_Fall" || other.gameObject.tag == "PARTS_Igaiga" ){
			Rigidbody2D _rg = GetComponent<Rigidbody2D>();
			_rg.angularVelocity = 0;
			Vector2 v = other.rigidbody.velocity;
			v.x = v.x * 0.5f;
			v.y = STRONG;
			other.rigidbody.velocity = v;
			PRG = 1;
			check_time_org = Time.realtimeSinceStartup;
			Main.PlaySound = 6;
		}
	}
}

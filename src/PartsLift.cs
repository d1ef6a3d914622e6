/*
 * Gives the body a constant starting velocity, then wraps its position to the opposite edge once
 * it passes ±120 in y or ±150 in x.
 */
using UnityEngine;

public class PartsLift : MonoBehaviour
{
	Rigidbody2D rg;
	float MoveTime;
	public float MOVE_SPEED;
	public float MOVE_DIRECTION;
	float LimitY = 120;
	float LimitX = 150;

	// Use this for initialization
	void Start()
	{
		rg = GetComponent<Rigidbody2D>();
		if( MOVE_SPEED == 0 ) MOVE_SPEED = 15.0f;
		Vector2 v;
		// The angle is 90°-MOVE_DIRECTION, so 0 moves straight up at MOVE_SPEED and 90 moves
		// right. Velocity is set only once and never reapplied.
		v.x = Mathf.Cos(Mathf.PI / 2 + MOVE_DIRECTION / -90 * Mathf.PI * 0.5f ) * MOVE_SPEED;
		v.y = Mathf.Sin(Mathf.PI / 2 + MOVE_DIRECTION / -90 * Mathf.PI * 0.5f ) * MOVE_SPEED;
		rg.velocity = v;
	}
	
	// Update is called once per frame
	void Update()
	{
		Vector3 pos = transform.position;
		if( pos.y > LimitY ){
			pos.y = -LimitY;
			transform.position = pos;
		}
		if( pos.y < -LimitY ){
			pos.y = LimitY;
			transform.position = pos;
		}
		if( pos.x > LimitX ){
			pos.x = -LimitX;
			transform.position = pos;
		}
		if( pos.x < -LimitX ){
			pos.x = LimitX;
			transform.position = pos;
		}
	}
}

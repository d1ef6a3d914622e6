/*
 * Drives the body horizontally at MOVE_SPEED while it stays within MOVE_LIMIT of its start point.
 * Beyond that, its velocity is left to physics. Zero settings fall back to 15 and 55.
 */
using UnityEngine;


public class PartsBull : MonoBehaviour
{
	Rigidbody2D rg;
	public float MOVE_SPEED;
	public float MOVE_DIRECTION;
	public float MOVE_LIMIT;
	Vector3	orgPos;

	// Use this for initialization
	void Start()
	{
		orgPos = transform.position;
		rg = GetComponent<Rigidbody2D>();
		if( MOVE_SPEED == 0 ) MOVE_SPEED = 15.0f;
		if( MOVE_LIMIT == 0 ) MOVE_LIMIT = 55.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		Vector2 v = rg.velocity;
		// The angle reduces to cos(90°-MOVE_DIRECTION), which equals sin(MOVE_DIRECTION). So 90
		// gives +15 and 0 gives 0.
		v.x = Mathf.Cos(Mathf.PI / 2 + MOVE_DIRECTION / -90 * Mathf.PI * 0.5f ) * MOVE_SPEED;

		float dis = Vector2.Distance( orgPos, transform.position);
		if( dis < MOVE_LIMIT ) rg.velocity = v;
	}
}

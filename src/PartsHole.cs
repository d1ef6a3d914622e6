using UnityEngine;

public class PartsHole : MonoBehaviour
{
	public float ReENTER_X;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Anything that hits the hole is moved to y=130 and its velocity is stopped.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other)
	{
		Vector3 pos = transform.position;
		Vector3 otherPos = other.transform.position;	// 相手の位置座標
		float newX = otherPos.x;

		// A ReENTER_X of 999 or more keeps the object's current x position.
		if( ReENTER_X < 999 ) newX = ReENTER_X;
		other.transform.position = new Vector3( newX, 130, otherPos.z );
		Vector2 v = other.rigidbody.velocity;
		v.x = v.x * 0;
		v.y = 0;
		other.rigidbody.velocity = v;
		Main.PlaySound = 13;
	}
}

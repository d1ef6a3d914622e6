using UnityEngine;


/// <summary>
/// The wheel spins at ROT_SPEED degrees per second from its starting z angle. MoveRotation keeps
/// the physics contacts correct.
/// </summary>
public class PartsWheel : MonoBehaviour
{
	Rigidbody2D rg;
	float RotTime;
	float RotOrg;
	public float ROT_SPEED;

	// Use this for initialization
	void Start()
	{
		rg = GetComponent<Rigidbody2D>();
		Quaternion q = transform.rotation;
		RotOrg = q.eulerAngles.z;
	}
	
	// Update is called once per frame
	void Update()
	{
		RotTime += Time.deltaTime;
		rg.MoveRotation ( RotTime * ROT_SPEED + RotOrg );
	}
}

/*
 * Raises the block 20 units at 30 per second for each unit of MoveBlockCount, about 0.67 seconds
 * per step. The animation prefab is spawned one unit in front at the start of each step. PRG 0
 * means idle and 1 means rising.
 */
using UnityEngine;


public class PartsMoveBlock : MonoBehaviour
{
	int PRG = 0;
	Vector3	orgPos;
	Vector3 nowPos;

	public int MoveBlockCount = 0;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if( PRG == 0 && MoveBlockCount > 0 )
		{
			PRG = 1;
			orgPos = transform.position;
			Instantiate (Resources.Load("Prefabs/MoveBlockAnimation"), new Vector3(orgPos.x, orgPos.y, orgPos.z-1.0f), Quaternion.identity );
		}
		if( PRG == 1 )
		{
			nowPos = transform.position;
			nowPos.y += Time.deltaTime*30;
			if( nowPos.y > orgPos.y +20 )
			{
				PRG = 0;
				nowPos.y = orgPos.y +20;
				// A count of 2 gives two 20-unit steps, 40 in total, and the overshoot is clamped
				// each time.
				MoveBlockCount --;
			}
			transform.position = nowPos;
		}
	}
}

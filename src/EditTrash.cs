/*
 * Confirms or cancels clearing the editor stage. The window is parked off screen at y -1000, and
 * OnClick_Delete moves it into view.
 */
using UnityEngine;
using System.Collections;

public class EditTrash : MonoBehaviour
{
	private GameObject		WindowObj;

	void Start()
	{
		WindowObj	= GameObject.Find( "EditTrashWindow" );
		WindowObj.transform.position = new Vector3( 0, -1000, 0 );	
	}

	void Update()
	{
	}
	
	public void OnClick_OK()
	{
		Main.PlaySound = 0;
		StartCoroutine( DestroyObject() ) ;
	}

	IEnumerator DestroyObject()  
	{
		GameObject PartsObjects = GameObject.Find( "PartsObjects" );
		// Everything under PartsObjects except the root and both balls is destroyed, and the balls
		// return to x -10 and 10.
		foreach( Transform child in PartsObjects.GetComponentsInChildren<Transform>() )
		{
			if( child.name != "PartsObjects" && child.name != "BallA" && child.name != "BallB" )
			{
				Destroy(child.gameObject);
			}

			if( child.name == "BallA" )
			{
				child.transform.position = new Vector3( -10, 10, 5 );
			}

			if( child.name == "BallB" )
			{
				child.transform.position = new Vector3(  10, 10, 5 );
			}
		}

		// Waits one frame, after the deferred Destroy calls have run, before hiding the window.
		yield return null;

		WindowObj.transform.position = new Vector3( 0, -1000, 0 );	
	}

	
	public void OnClick_NG()
	{
		Main.PlaySound = 1;
		WindowObj.transform.position = new Vector3( 0, -1000, 0 );	
	}
}

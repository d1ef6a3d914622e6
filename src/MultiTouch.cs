/*
 * Doubles this object's x and y scale while any current touch lands on its 2D collider, and writes
 * touch diagnostics into a text object each frame. The instance with ID 1 replaces the text with
 * the touch count. Every instance then appends its own name and hits, so the output depends on
 * Update order.
 */
using UnityEngine;
using UnityEngine.UI;   // Textを使うために必要
using UnityEngine.EventSystems;


public class MultiTouch : MonoBehaviour
{
	private bool TouchThis;
	private Vector3	scaleOrg;
	private UnityEngine.UI.Text DebugTextBox;

	public int ID;


	// Use this for initialization
	void Start()
	{
		scaleOrg = transform.localScale;
		// A UI object at DebugInfo/Text must exist when this starts.
		DebugTextBox = GameObject.Find("DebugInfo/Text").GetComponent<UnityEngine.UI.Text>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if( ID == 1 )
		{
			DebugTextBox.text = Input.touchCount + "\n";
		}
		CheckMultiTouch();

		if( TouchThis )
		{
			transform.localScale = new Vector3( scaleOrg.x*2, scaleOrg.y*2, scaleOrg.z );
		} else {
			transform.localScale = scaleOrg;
		}
	}

	void CheckMultiTouch()
	{
		DebugTextBox.text += "\n";
		DebugTextBox.text += "*" + this.gameObject.name + "\n";
		TouchThis = false;
		if( 0 < Input.touchCount)
		{
			// Each touch is converted to a world point and cast as a zero-length ray, which hits
			// only the collider under that point.
			for( int i=0; i<Input.touchCount; i++ )
			{
				var touch = Input.GetTouch(i);
				var pos = Camera.main.ScreenToWorldPoint(touch.position);
				var collition2d = Physics2D.Raycast(pos, Vector2.zero);
				if( collition2d.collider != null)
				{
					DebugTextBox.text += " -" + collition2d.collider.gameObject.name;
					if ( collition2d.collider.gameObject == this.gameObject)
					{
						TouchThis = true;
						DebugTextBox.text += "  HIT!";
					}
					DebugTextBox.text += "\n";
				}
			}
		}
	}

	/// <summary>
	/// Moves the object to the pointer at its own depth, clamped to ±50 in x and ±80 in y.
	/// </summary>
	void OnMouseDragXXX()
	{
		// スクリーン座標とワールド座標の変換を行っています
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		Vector3 fixedPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(fixedPos);
		worldPoint.z = transform.position.z;
		if( worldPoint.x > 50 ) worldPoint.x = 50;
		if( worldPoint.x < -50 ) worldPoint.x = -50;
		if( worldPoint.y > 80 ) worldPoint.y = 80;
		if( worldPoint.y < -80 ) worldPoint.y = -80;
		transform.position = worldPoint;
	}
}

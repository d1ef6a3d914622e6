/*
 * Closes the parts window when tapped and times how long it has been since the last close.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditWindowClose : MonoBehaviour
{
	private GameObject PartsWindow;
	private Vector3		PartsWindowPos;

	private GameObject	ButtonTrash;

	private GameObject	ButtonBack;

	// Use this for initialization
	void Start()
	{
		PartsWindow = GameObject.Find("PartsWindow");
		PartsWindowPos = PartsWindow.transform.position;
	
		ButtonTrash			= GameObject.Find("ButtonTrash");
		ButtonBack			= GameObject.Find("ButtonBack");

	}

	// Update is called once per frame
	void Update()
	{
		// EditButtons ignores Back and Delete until this reaches 0.5 seconds, so the closing tap
		// does not trigger them too.
		Main.WindowCloseCount += Time.deltaTime;
	}
	
	void OnMouseDown() 
	{
		PartsWindow.transform.position = new Vector3( PartsWindowPos.x, -1000, PartsWindowPos.z );
		Main.WindowCloseCount = 0.0f;

		// Restores the buttons that OnClick_PartsWindow disabled.
		ButtonTrash.GetComponent<Button>().enabled = true;
		ButtonBack.GetComponent<Button>().enabled = true;
	}

	public void OnClick_Inside()
	{
	}
}

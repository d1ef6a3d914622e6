/*
 * Request opens this app's store page through a market URL.
 */
using UnityEngine;


public class ReviewManager : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}


	public void Request()
	{
		string urlString = string.Empty;
		urlString = "market://details?id=com.puzzlemaker.kissme";
		Application.OpenURL( urlString );
	}
}

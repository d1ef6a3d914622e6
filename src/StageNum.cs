using UnityEngine;


/// <summary>
/// Contains no logic. It acts as a marker component.
/// </summary>
public class StageNum : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}

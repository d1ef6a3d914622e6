using UnityEngine;


/// <summary>
/// Contains no logic. It acts as a marker component on falling parts.
/// </summary>
public class PartsFall : MonoBehaviour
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

/*
 * Opens a fixed web address in the system browser on click.
 */
using UnityEngine;

public class ButtonReel : MonoBehaviour
{
	private string URL = "http://www.gamemaker.example/";
  void Start()
  {
  }

  void Update()
  {
  }

  public void OnClick()
  {
	  Application.OpenURL(URL);
  }

}

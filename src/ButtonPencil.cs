using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Opens the name input field and the on-screen keyboard once; the flag blocks reopening until a
/// scene resets it in Start.
/// </summary>
public class ButtonPencil : MonoBehaviour
{
  void Start()
  {
	  Main.KeyboardOpened = false;
  }

  void Update()
  {
  }

  public void OnClick()
  {
	  if (Main.KeyboardOpened == false) {
		  	Main.KeyboardOpened = true;
			GameObject obj = GameObject.Find("InputField");
			obj.transform.localPosition = new Vector3(0+15,0,0);
			// Clears the field only when no user name is stored yet, so an existing name stays
			// editable.
			if (Main.UserName==string.Empty) {
				obj.GetComponent<InputField>().text = string.Empty;
			}
			obj.GetComponent<InputField>().ActivateInputField();
			TouchScreenKeyboard.Open(string.Empty,TouchScreenKeyboardType.NamePhonePad);

	  }
  }

}

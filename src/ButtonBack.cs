/*
 * Plays sound 1, then loads the Group scene from the Complete, Select or Users scenes and the
 * Title scene from any other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonBack : MonoBehaviour {

    // Use this for initialization
    void Start () {
	}
	
    void Awake() {
    }

    public void OnClick() {
        Main.PlaySound = 1;

        if (SceneManager.GetActiveScene().name == "Complete") {
            SceneManager.LoadScene("Scenes/Group");
        } else if (SceneManager.GetActiveScene().name == "Select") {
            SceneManager.LoadScene("Scenes/Group");
        } else if (SceneManager.GetActiveScene().name == "Users") {
            SceneManager.LoadScene("Scenes/Group");
        } else {
            SceneManager.LoadScene("Scenes/Title");
        }

    }
}

/*
 * Closes the review popup by destroying the spawned ReviewWindow(Clone) instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonReviewNotYet : MonoBehaviour
{
  void Start()
  {
  }

  public void OnClick()
  {
    GameObject reviewWindow =  GameObject.Find("ReviewWindow(Clone)");
    Destroy(reviewWindow);
  }

}

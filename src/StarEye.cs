/*
 * Spins its object clockwise at 30 degrees per second.
 */
using UnityEngine;

public class StarEye : MonoBehaviour {

	void Start() {

	}

  void Update() {
    transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 30f));
  }
}

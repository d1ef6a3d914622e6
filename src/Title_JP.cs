/*
 * Slides a Japanese-only element 120 units in from the side over 1.4 s; in any other language the
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title_JP : MonoBehaviour {
  public float L_OR_R = 1f;
  Vector3 orgPos;
  float check_time_org;
  float check_time_now;
  float check_time_max = 1.4f;
  float tx;
  int PRG = 1;

  void Start() {
    switch (Main.Language) {
      case "Japanese":
        break;
      default:
        // Destroy takes effect after this frame, so the rest of Start still runs.
        Destroy(this.gameObject);
        break;
    }

    orgPos = transform.position;
    check_time_org = Time.realtimeSinceStartup;
    transform.position = new Vector3(0, 9999, 0);
  }

  void Update() {
    if (PRG == 1) {
      check_time_now = Time.realtimeSinceStartup - check_time_org;
      if (check_time_now > check_time_max) {
        PRG = 99;
        check_time_now = check_time_max;
      }

      // Starts offset by -120 * L_OR_R and eases out to orgPos.x; L_OR_R = -1 slides in from the
      // other side.
      tx = (1 - Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 0.5f)) * -120 * L_OR_R + orgPos.x;
      transform.position = new Vector3(tx, orgPos.y, orgPos.z);
    }
  }
}

/*
 * Plays the title intro animation for the object it sits on. Start records the starting position
 * and scale and, in the Title scene, calls Show at once; other scenes wait for Show to be called.
 * An object named TitleBg is centered above the midpoint of the two ball clones and grows fast for
 * 8 s. Every other object eases from x = 0 to its recorded x over 1.4 s, fading in and growing
 * from 80 to 100 percent of its recorded scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Title : MonoBehaviour {
  Vector3 orgPos;
  Vector3 orgScale;
  GameObject BA;
  GameObject BB;
  float BCx;
  float BCy;
  float check_time_org = 0;
  float check_time_max = 1.4f;
  float check_time_now;
  float check_time_org2 = 0;
  float check_time_max2 = 8.0f;
  float check_time_now2;
  float tx;
  float ty;
  SpriteRenderer FaderRenderer;
  int PRG = 0;

  void Start() {
    orgPos = transform.position;
    orgScale = transform.localScale;
    if (SceneManager.GetActiveScene().name == "Game") {
      // In the Game scene the final height is forced to 60.
      orgPos.y = 60;
    }
    if (SceneManager.GetActiveScene().name == "Title") {
      // Starting at x = 0 makes the ease slide outward to the recorded x.
      transform.position = new Vector3(0, orgPos.y, orgPos.z);
      Show();
    }
    FaderRenderer = GetComponent<SpriteRenderer>();
  }

  void Update() {
    if (PRG == 1) {
      check_time_now = Time.realtimeSinceStartup - check_time_org;
      if (transform.name == "TitleBg") {
        check_time_now2 = Time.realtimeSinceStartup - check_time_org2;
        if (check_time_now2 > check_time_max2) {
          PRG = 99;
          check_time_now2 = check_time_max2;
        }
        transform.position = new Vector3(BCx, BCy, orgPos.z);

        float scl = 200 * (check_time_now2 / check_time_max2);
        // Grows as (t + 1)^7: 1 at start, 128 after 1 s, about 4.8 million when capped at 8 s.
        scl = Mathf.Pow(check_time_now2 + 1, 7);
        transform.localScale = new Vector3(scl, scl, scl);
      } else {
        if (check_time_now > check_time_max) {
          PRG = 99;
          check_time_now = check_time_max;
        }

        // Sine ease-out: reaches orgPos.x exactly at 1.4 s, faster at first.
        tx = Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 0.5f) * orgPos.x;
        ty = orgPos.y;
        transform.position = new Vector3(tx, ty, orgPos.z);

        Color col = FaderRenderer.color;
        col.a = check_time_now / check_time_max;
        FaderRenderer.color = col;

        // Uses orgScale.x for all three axes, so a non-uniform starting scale becomes uniform.
        float scl = (Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 0.5f) * 0.2f + 0.8f) * orgScale.x;
        transform.localScale = new Vector3(scl, scl, scl);
      }
    }
  }

  public void Show() {
    PRG = 1;
    check_time_org = Time.realtimeSinceStartup;
    check_time_org2 = Time.realtimeSinceStartup;
    if (transform.name == "TitleBg") {
      // Both ball clones must exist when Show runs, or reading their positions fails.
      BA = GameObject.Find("BallA(Clone)");
      BB = GameObject.Find("BallB(Clone)");
      Vector3 posA = BA.transform.position;
      Vector3 posB = BB.transform.position;
      BCx = (posA.x + posB.x) / 2;
      // Three units above the balls' midpoint.
      BCy = (posA.y + posB.y) / 2 + 3f;
    }
  }
}

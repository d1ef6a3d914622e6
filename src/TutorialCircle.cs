/*
 * Shows tutorial hints (growing circles and a bobbing finger) while the player has cleared fewer
 * than three stages. Start reads saved progress, places the finger over the first uncleared stage
 * of the first five in the Select scene, and destroys the hint outside groups 0 and 1. Update
 * hides it far off screen when it should not show, fades in the finger's image, grows circles
 * linearly, and bobs and pulses the finger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialCircle : MonoBehaviour {
  public float START_SCALE;
  float AnimTime = 1.2f;
  float check_time_max = 1.8f;
  float check_time_org;
  float check_time_now;
  Vector3 orgPos;
  float orgScale;
  int clearsStageCount;
  int stage1;
  int stage2;
  int stage3;
  int stage4;
  int stage5;
  SpriteRenderer spRenderer;
  float alpha;

  void Start() {
    if (transform.name == "Finger") {
      // The finger's animation time is halved to 0.6 s.
      AnimTime = AnimTime / 2;
    }

    orgPos = transform.position;
    orgScale = this.gameObject.transform.localScale.x;
    // A positive START_SCALE pushes the start time later, keeping the hint hidden longer; 1 delays
    // it by one AnimTime.
    check_time_org = Time.realtimeSinceStartup + AnimTime * START_SCALE;

    // Every instance fades the Finger/Image sprite, not its own renderer.
    spRenderer = GameObject.Find("Finger/Image").GetComponent<SpriteRenderer>();
    Color setAlpha = spRenderer.color;
    setAlpha.a = alpha;
    spRenderer.color = setAlpha;

    // Read once here, so clears made while the scene is open do not hide the hint.
    clearsStageCount = PlayerPrefs.GetInt("CLEAR_STAGE_COUNT");

    if (SceneManager.GetActiveScene().name == "Select") {
      GameObject stage = this.gameObject.transform.parent.gameObject;
      stage1 = PlayerPrefs.GetInt("Group_001/STAGE_1", 0);
      stage2 = PlayerPrefs.GetInt("Group_001/STAGE_2", 0);
      stage3 = PlayerPrefs.GetInt("Group_001/STAGE_3", 0);
      stage4 = PlayerPrefs.GetInt("Group_001/STAGE_4", 0);
      stage5 = PlayerPrefs.GetInt("Group_001/STAGE_5", 0);

      float plusX = -64.4f;
      // Points at the first uncleared stage, 21 units apart: stage 1 cleared and 2 not gives -64.4
      // + 42 = -22.4. With all five cleared, x is left as is.
      if (stage1 == 0) {
        orgPos.x = plusX + 21;
      } else if (stage2 == 0) {
        orgPos.x = plusX + 42;
      } else if (stage3 == 0) {
        orgPos.x = plusX + 63;
      } else if (stage4 == 0) {
        orgPos.x = plusX + 84;
      } else if (stage5 == 0) {
        orgPos.x = plusX + 105;
      }
      transform.position = orgPos;
    }

    if (Main.Group > 1) {
      Destroy(this.gameObject);
    }
  }

  void Update() {
    if (Main.GameButtonEnable == false) {
      if (SceneManager.GetActiveScene().name == "Game") {
        // Y = 9999 moves the hint off screen instead of disabling it, so it reappears once buttons
        // are enabled again.
        transform.position = new Vector3(0, 9999, 0);
        return;
      }
    }
    if (SceneManager.GetActiveScene().name == "Title") {
      if (clearsStageCount >= 3) {
        transform.position = new Vector3(0, 9999, 0);
        return;
      }
    }
    if (SceneManager.GetActiveScene().name == "Group") {
      if (clearsStageCount >= 3) {
        transform.position = new Vector3(0, 9999, 0);
        return;
      }
    }
    if (SceneManager.GetActiveScene().name == "Select") {
      if (clearsStageCount >= 3) {
        transform.position = new Vector3(0, 9999, 0);
        return;
      }
    }

    check_time_now = Time.realtimeSinceStartup - check_time_org;

    float nonviewMin = 0.1f;
    if (SceneManager.GetActiveScene().name == "Select") {
      nonviewMin = 0.9f;
    }

    // Hidden for the first 0.1 s, or 0.9 s in Select, after its start time.
    if (check_time_now < nonviewMin) {
      transform.position = new Vector3(0, 9999, 0);
      return;
    }

    // Alpha rises from 0 to 1 over 0.5 s after the hidden period.
    alpha = (check_time_now - nonviewMin) * 2;
    if (alpha < 0) { alpha = 0; }
    if (alpha > 1) { alpha = 1; }

    Color setAlpha = spRenderer.color;
    setAlpha.a = alpha;
    spRenderer.color = setAlpha;

    if (transform.name != "Finger") {
      // Reaches orgScale at t = AnimTime and keeps growing without a cap here.
      float scl = check_time_now / AnimTime * orgScale;
      transform.localScale = new Vector3(scl, scl, scl);
    } else {
      float baseScale = 10f;
      // The 4.5 pi over 1.8 s gives a 0.8 s period: scale pulses between 9.5 and 10.5 and the
      // finger bobs 1.5 units, slightly out of phase.
      float scale = Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 4.5f) * 0.5f + baseScale;
      float checkPosY = Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 4.5f + 0.3f) * 1.5f;

      transform.localScale = new Vector3(scale, scale, scale);
      transform.position = new Vector3(orgPos.x, checkPosY + orgPos.y, orgPos.z);
    }
  }
}

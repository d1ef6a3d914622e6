/*
 * Fades a Text or Image in from transparent after a short delay, growing it from 0.9 to full scale
 * as it fades. Start zeroes the alpha and Update runs a small state machine that waits, fades and
 * stops. Whether the fade starts at all depends on STAGE_TYPE, the current group and edit-play
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextStage : MonoBehaviour {
  public float DELAY_TIME = 0.2f;
  public float FADE_SPEED = 1.5f;
  int PRG = 0;
  Color TextColor;
  float alpha = 0;
  float wait = 0;
  //OBJECT_TYPE 0=Text 1=Image 
  public int OBJECT_TYPE = 0;
  //STAGE_TYPE 0=Normal 1=User 
  public int STAGE_TYPE = 0;
  // Use this for initialization 
  void Start() {

    if (OBJECT_TYPE == 0) {
      // The cached color keeps the original RGB, so the fade only changes alpha.
      TextColor = GetComponent<Text>().color;
      TextColor.a = alpha;
      GetComponent<Text>().color = TextColor;
    } else {
      TextColor = GetComponent<Image>().color;
      TextColor.a = alpha;
      GetComponent<Image>().color = TextColor;
    }
  }

  // Update is called once per frame 
  void Update() {
    float scl;

    switch (PRG) {
      case 0:
        wait = wait + Time.deltaTime;
        if (wait > DELAY_TIME) {
          // The conditions are checked again each frame, so a hidden object stays at alpha 0 and
          // can still start later. Normal objects show only in groups below 100 outside edit play;
          // user objects only in group 100 or edit play.
          if (STAGE_TYPE == 0 && Main.Group < 100 && Main.EditPlayMode == false) {
            PRG = 1;
          } else if (STAGE_TYPE == 1) {
            if (Main.Group == 100 || Main.EditPlayMode == true) {
              PRG = 1;
            }
          }
        }
        break;
      case 1:
        // At speed 1.5 the fade takes about 0.67 s.
        alpha = alpha + Time.deltaTime * FADE_SPEED;
        if (alpha > 1) {
          alpha = 1;
          PRG = 2;
        }
        TextColor.a = alpha;
        if (OBJECT_TYPE == 0) {
          GetComponent<Text>().color = TextColor;
        } else {
          GetComponent<Image>().color = TextColor;
        }
        break;
      default:
        break;
    }

    // Scale tracks alpha: 0.9 while hidden, 1.0 when fully shown.
    scl = alpha * 0.1f + 0.9f;
    transform.localScale = new Vector3(scl, scl, scl);
  }
}

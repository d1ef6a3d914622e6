/*
 * Keeps this egg's pupils (its EyeBlack child) on a small ellipse around the egg so they look at
 * the partner egg, or at the mouse pointer in the Select scene. Start finds the objects by name,
 * adding "(Clone)" only in the Game scene. Update recomputes the pupil position every frame and
 * centres it whenever the matching Ball's EYE_control is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BallEye : MonoBehaviour {

    // 座標格納
    Vector3 orgPos;

    // 顔オブジェクト
    GameObject EB;
    GameObject BB;

    Ball EyeScript = null;

    /// <summary>
    /// Half-widths of the ellipse the pupils move on: 1 across and 1.1 vertically.
    /// </summary>
    float EYE_SIZE_X = 1f;          // 範囲
    float EYE_SIZE_Y = 1.1f;          // 範囲（眼球と瞳孔の方向に合わせる）

    void Start () {
        string clone = "(Clone)";
        if (SceneManager.GetActiveScene().name != "Game") {
            clone = "";
        }

        // Any other name is handled as the B egg.
        if (transform.name == "BallA" + clone) {
            BB = GameObject.Find("BallB" + clone);
            if (SceneManager.GetActiveScene().name == "Title") {
                // タイトル用の名前有効
                EB = GameObject.Find("BallA/FaceControl/EyeBlack");
                EyeScript = GameObject.Find("BallA").GetComponent<Ball>();
            } else {
                EB = GameObject.Find("BallA" + clone + "/FaceControl/EyeBlack");
                EyeScript = GameObject.Find("BallA" + clone).GetComponent<Ball>();
            }

        } else {
            BB = GameObject.Find("BallA" + clone);
            if (SceneManager.GetActiveScene().name == "Title") {
                // タイトル用の名前有効
                EB = GameObject.Find("BallB/FaceControl/EyeBlack");
                EyeScript = GameObject.Find("BallB").GetComponent<Ball>();
            } else {
                EB = GameObject.Find("BallB" + clone + "/FaceControl/EyeBlack");
                EyeScript = GameObject.Find("BallB" + clone).GetComponent<Ball>();
            }
        }
    }


    void Update() {
        // orgPos and MyPos both hold the egg's current position.
        orgPos = this.gameObject.transform.position;
        Vector3 MyPos = this.gameObject.transform.position;
        Vector3 PartnerPos = BB.gameObject.transform.position;
        Vector3 EyePos = EB.gameObject.transform.position;

        // 自分の腹位置　Selectの場合はマウスを相手とする
        if ( SceneManager.GetActiveScene().name == "Select")
        {
            Vector3 pos = Input.mousePosition;
            // A depth of 10 places the pointer 10 units in front of the camera when converted to
            // world space.
            pos.z = 10;
            PartnerPos = Camera.main.ScreenToWorldPoint(pos);
        }


        // Atan2(dx, dy) measures the angle from +y, and 3π/2 minus it gives the direction from
        // this egg toward the partner. Example: partner to the right gives Atan2(-d, 0) = -π/2 and
        // 2π, so the pupils move right; partner above gives π and π/2, so they move up.
        EyePos.x = Mathf.Cos(4.712389f - Mathf.Atan2(MyPos.x - PartnerPos.x, MyPos.y - PartnerPos.y) ) * EYE_SIZE_X + orgPos.x;          // 4.7 は 270度
        EyePos.y = Mathf.Sin(4.712389f - Mathf.Atan2(MyPos.x - PartnerPos.x, MyPos.y - PartnerPos.y) ) * EYE_SIZE_Y + orgPos.y;

        // EYE_controlがfalseの場合は座標を原点にする。
        if (EyeScript.EYE_control == false) {
            EyePos.x = orgPos.x;
            EyePos.y = orgPos.y;
        }


        EB.transform.position = new Vector3(EyePos.x, EyePos.y, EyePos.z);
    }

}

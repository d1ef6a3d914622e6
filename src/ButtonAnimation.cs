using UnityEngine;

/// <summary>
/// Pop-in scale for a button once Main.ButtonAnimationStart is set, or at once when StartCheck is
/// not 0, after DELAY seconds.
/// </summary>
public class ButtonAnimation : MonoBehaviour {

    int PRG = 0;

    float check_time_org;
    float check_time_now;

    float scaleSize = 0.9f;
    float scaleSpeed = 10.0f;

    // 外部から設定する変数
    public float DELAY;
    public int StartCheck = 0;      // このオブジェクトだけ実行（失敗ボタンのみが該当する）


    // Use this for initialization
    void Start() {
        // Buttons start at zero scale so they stay hidden until the pop-in.
        transform.localScale = new Vector3(0f, 0f, 0f);

    }
    
    // Update is called once per frame
    void Update() {
        if (!Main.ButtonAnimationStart && StartCheck == 0)
            return;
        StartCheck = 1;                 // Started: goes on after the shared flag is cleared.

        DELAY -= Time.deltaTime;
        if (DELAY > 0f) {
            return;
        }

        if (PRG == 0) {
            PRG = 1;
            check_time_org = Time.realtimeSinceStartup;
        }

        check_time_now = Time.realtimeSinceStartup - check_time_org;

        if (PRG == 1) {
            float timebase = check_time_now * scaleSpeed;

            // With speed 10 the animation runs π/10, about 0.31 s, then clears the shared start
            // flag; buttons that already saw it go on through StartCheck.
            if (timebase > Mathf.PI) {
                timebase = Mathf.PI;
                PRG = 99;               // 変形終了
                Main.ButtonAnimationStart = false;
            }


            // 変形をなんとかしてなめらかにしようとした。（３と４で検算してちゃんと演算したら変わらないはずｗ）
            float scaleButton = (Mathf.Sin(timebase) * scaleSize * 0.3f) + (Mathf.Sin(timebase / 4f) * scaleSize + 0.5f);

            transform.localScale = new Vector3(scaleButton, scaleButton, scaleButton);
        }
    }

}

/*
 * Loops a pulse on a block's sprite: over each 1.8 s cycle it grows from nothing to its original
 * scale while fading from opaque to clear. The first cycle starts DELAY seconds after Start. Once
 * the parent BlockMain enters phase 1, alpha is forced to 0 for good.
 */
using UnityEngine;

public class BlockAnimation : MonoBehaviour {

    int PRG = 0;

    // 変数
    Rigidbody2D rb;             // Rigidbodyを使用
    float check_time_org;       // 時刻比較用変数
    float check_time_now;       // 時刻比較用変数
    float check_time_max = 1.8f;       // 演出の速度
    float orgScaleX, orgScaleY, orgScaleZ;
    SpriteRenderer spRenderer;          // 通常卵(0)・パカった卵(1)用の色制御
    float scale_size = 1f;

    // 外部から変更する変数
    public float DELAY;



    GameObject parentObject;
    BlockMain parentScript;

    // Use this for initialization
    void Start () {
        orgScaleX = this.gameObject.transform.localScale.x;
        orgScaleY = this.gameObject.transform.localScale.y;
        orgScaleZ = this.gameObject.transform.localScale.z;
        spRenderer = this.GetComponent<SpriteRenderer>();
        // A positive DELAY puts the start in the future; the clamp below keeps the scale at 0
        // until then.
        check_time_org = Time.realtimeSinceStartup + DELAY;         // DELAYを利用

        // 親オブジェクト
        parentObject = (transform.parent).gameObject;
        parentScript = parentObject.GetComponent<BlockMain>();

    }
    
    // Update is called once per frame
    void Update () {
        if (parentScript.PRG == 1) {
            // 削除
            PRG = 1;
        }

        // 時刻
        check_time_now = Time.realtimeSinceStartup - check_time_org;
        // 遅延時刻（コンストラクタで与えたDELAYを加えて評価する）
        if (check_time_now < 0f)
            check_time_now = 0f;

        // Example: at 0.9 s, sin(π/4) ≈ 0.707 gives 70.7% scale and alpha about 0.293.
        float ee = Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 0.5f) * scale_size;
        this.transform.localScale = new Vector3(orgScaleX * ee, orgScaleY * ee, orgScaleZ);
        float ff = 1f - Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 0.5f);
        Color c = spRenderer.color;
        if (PRG == 1)
            ff = 0f;
        c.a = ff;
        spRenderer.color = c;

        // Resetting the origin restarts the cycle, so the pulse repeats.
        if (check_time_now > check_time_max)
            check_time_org = Time.realtimeSinceStartup;
    }
}

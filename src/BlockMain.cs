/*
 * Makes a block disappear once erased. EraceBlock, which BlockTouch calls, plays sound 10, turns
 * off the collider and starts phase 1, in which the sprite swells while fading. Children read the
 * public PRG to start their own effects. At speed 3, phase 1 ends at π/6 ≈ 0.52 s; phase 9 then
 * waits until π/3 ≈ 1.05 s and deactivates the object.
 */
using UnityEngine;

public class BlockMain : MonoBehaviour {

    // 制御変数
    public int PRG = 0;
    float check_time_org;       // 時刻比較用変数
    float check_time_now;       // 時刻比較用変数

    float scale_speed = 3f;
    float orgScaleX, orgScaleY, orgScaleZ;
    SpriteRenderer spRenderer;          // 通常卵(0)・パカった卵(1)用の色制御
    float scale_size = 0.7f;


    // Use this for initialization
    void Start () {
        orgScaleX = this.gameObject.transform.localScale.x;
        orgScaleY = this.gameObject.transform.localScale.y;
        orgScaleZ = this.gameObject.transform.localScale.z;
        spRenderer = this.GetComponent<SpriteRenderer>();
    }
    
    // Update is called once per frame
    void Update () {
        // 時刻
        check_time_now = Time.realtimeSinceStartup - check_time_org;


        if (PRG == 1) {
            // 変形
            float ee = Mathf.Sin((Time.realtimeSinceStartup - check_time_org) * scale_speed) * scale_size;
            this.transform.localScale = new Vector3(orgScaleX * ee + orgScaleX, orgScaleY * ee + orgScaleY, orgScaleZ);

            // 非表示
            float ff = 1f - Mathf.Sin(check_time_now * scale_speed);
            Color c = spRenderer.color;
            c.a = ff;
            spRenderer.color = c;

            // 終わり
            if (check_time_now * scale_speed > Mathf.PI / 2f) {
                PRG = 9;
            }
        }

        // Deactivating the object also stops the child animations.
        if (PRG == 9 && check_time_now * scale_speed > Mathf.PI)
        {
            PRG = 99;
            this.gameObject.SetActive(false);

        }
    }


    // タッチされたらなくなる
    public void EraceBlock() {
        Main.PlaySound = 10;
        PRG = 1;
        check_time_org = Time.realtimeSinceStartup;

        // 消したブロックは当たり判定いらない
        Collider2D colli = GetComponent<Collider2D>();
        colli.enabled = false;
    }


}

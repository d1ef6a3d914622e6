/*
 * Animates one fragment of a breaking block. It hides off-screen at x 9999 until the parent
 * BlockMain leaves phase 0. It then flies out from its start point along its own angle, spinning
 * and fading over 0.5 s, and stops at alpha 0 in phase 99. Size, spin, distance and a small angle
 * jitter are random per fragment.
 */
using UnityEngine;

public class BlockBroke : MonoBehaviour {

    // 外部からいじる項目
    public float ID;
    float BLOCKS = 9f;
    float DistBase = 2f;
    float DistScale_min = 12f;
    float DistScale_max = 15f;



    // ここから内部状態変数
    int PRG = 0;

    // 変数
    float check_time_org;       // 時刻比較用変数
    float check_time_now;       // 時刻比較用変数
    float check_time_max = 0.5f;
    Vector3 orgPos;
    float Angle;
    float Scale;
    float DistScale;
    float Rot;
    SpriteRenderer spRenderer;          // 通常卵(0)・パカった卵(1)用の色制御


    GameObject parentObject;
    BlockMain parentScript;


    // Use this for initialization
    void Start () {
        orgPos = this.gameObject.transform.position;
        // 通常表示時はなかったことにする
        this.gameObject.transform.position = new Vector3(9999f, 0, 0);

        spRenderer = this.GetComponent<SpriteRenderer>();
        check_time_org = Time.realtimeSinceStartup;         // Prg 02では経過秒数を実行

        // 角度決め
        Angle = Mathf.PI * 2f / BLOCKS * ID + Random.Range(-Mathf.PI * 0.1f, +Mathf.PI * 0.1f);

        // 大きさ
        Scale = Random.Range(0.1f, 0.3f);
        this.gameObject.transform.localScale = new Vector3(Scale, Scale, Scale);

        // The fragment ends DistBase + DistScale away, between 14 and 17 units.
        DistScale = Random.Range(DistScale_min, DistScale_max);

        // 回転（角度割り算はちょっとずらす）
        this.gameObject.transform.Rotate(new Vector3(0f, 0f, Random.Range(0f, 360f) )  );
        // Passed to Rotate every frame, so the spin is this many degrees per frame.
        Rot = Random.Range(-Mathf.PI * 2f, Mathf.PI * 2f);

        // 親オブジェクト
        parentObject = (transform.parent).gameObject;
        parentScript = parentObject.GetComponent<BlockMain>();
    }
    
    // Update is called once per frame
    void Update () {
        if (PRG == 0) {
            // Until the parent block is erased, the fragment stays hidden.
            if (parentScript.PRG == 0) {
                return;
            }
            PRG = 1;
            check_time_org = Time.realtimeSinceStartup;
        }


        if (PRG == 1) {
            // 時刻
            check_time_now = Time.realtimeSinceStartup - check_time_org;
            // 遅延時刻（コンストラクタで与えたDELAYを加えて評価する）
            if (check_time_now < 0f)
                check_time_now = 0f;

            // Example: at 0.25 s, sin(π/4) ≈ 0.707, so the distance is 2 + 0.707·DistScale, and
            // the alpha below is cos(π/4) ≈ 0.707.
            float dist = Mathf.Sin(check_time_now / check_time_max * Mathf.PI * 0.5f) * DistScale + DistBase;
            float posX = Mathf.Cos(Angle) * dist;
            float posY = Mathf.Sin(Angle) * dist;
            this.gameObject.transform.position = new Vector3(orgPos.x + posX, orgPos.y + posY, orgPos.z);
            this.gameObject.transform.Rotate(new Vector3(0f, 0f, Rot));

            
            float alpha = Mathf.Cos(check_time_now / check_time_max * Mathf.PI * 0.5f);
            Color c = spRenderer.color;

            // After 0.5 s the fragment settles in phase 99 and no longer moves.
            if (check_time_now > check_time_max) {
                PRG = 99;
                alpha = 0;
            }

            c.a = alpha;
            spRenderer.color = c;
        }

	}
}

/*
 * Drives one egg character through launch, flight, catch or fall. ReStart puts it still at its
 * start point with gravity off, and 0.5 s of real time later Update throws it upward; its face
 * sprites change along the way. In the Game scene, touching another "Ball"-tagged object while
 * flying below y 100 clears the stage: the egg freezes, loses its collider, bobs in place and
 * shows the heart and title objects. Falling below y -90 before that marks failure through Main's
 * static flags and makes the partner egg cry. BallEye reads EYE_control to decide whether the
 * pupils track the partner or stay centred.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ball : MonoBehaviour {
    // 座標格納
    Vector3 orgPos;
    Object orgPrefab;

    // 顔オブジェクト
    GameObject H1;
    GameObject MouthObj;
    SpriteRenderer MouthSpr;
    GameObject EyeObjL;
    SpriteRenderer EyeSprL;
    GameObject EyeObjR;
    SpriteRenderer EyeSprR;

    // 相手側の表情（成功時とかに変更するため）
    GameObject BallPartnerMouth;
    SpriteRenderer MouthSpr_Partner;
    GameObject BallPartnerTear;
    SpriteRenderer TearSpr_Partner;
    GameObject BallPartnerEyeL;
    GameObject BallPartnerEyeR;
    SpriteRenderer EyeSprL_Partner;
    SpriteRenderer EyeSprR_Partner;

    // シーンごとの追加オブジェクト。
    Heart ScriptH = null;
    Title ScriptTBG = null;
    Title ScriptT1 = null;
    Title ScriptT2 = null;
    Title ScriptT3 = null;
    Title ScriptT4 = null;
    Title ScriptT5 = null;
    Title ScriptT6 = null;
    Title ScriptT7 = null;

    // 制御変数
    float check_time_org;       // 時刻比較用変数
    float check_time_now;       // 時刻比較用変数
    int FACE = 0;              // 顔パターン
    /// <summary>
    /// Phase: 1 waiting to be thrown, 2 flying, 5 caught and bobbing, 10 fallen out, 12 set 1.5 s
    /// after falling.
    /// </summary>
    int PRG = 0;                // プログラム
    /// <summary>
    /// Seconds left on the pain face; Update counts it down only while Main.GameButtonEnable is
    /// true.
    /// </summary>
    float FACE_PAIN = 0f;      // 衝突アニメ時間
    /// <summary>
    /// Update calls ReStart on its first frame whatever the scene, so outside the Editor scene
    /// ReStart runs both in Start and on that frame.
    /// </summary>
    bool ReStartDone = false;  // 一回だけ起動する設定用

    // コンポーネント用
    CircleCollider2D colli;


    // ----
    // Inspectorで設定する変数

    public bool EYE_control = true;
    public Sprite EYE_close;
    public Sprite EYE_normal;
    public Sprite EYE_pain;
    public Sprite EYE_happy;
    public Sprite FACE_smile;
    public Sprite FACE_move;
    public Sprite FACE_sad;
    public Sprite FACE_happy;
    // ----


    // variables
    Vector2 BoundPos = Vector2.zero;
    float BoundTime = 0f;
    Rigidbody2D rg;
    /// <summary>
    /// Seconds left on the happy face in the Title scene.
    /// </summary>
    float FaceTitleSmile = 0f;

    void Awake() {
    }

    /// <summary>
    /// Only the Game scene looks up the heart, the title scripts and the partner's face parts; both
    /// BallA(Clone) and BallB(Clone) must already exist by then, or the GetComponent calls on the
    /// found objects throw.
    /// </summary>
    void Start () {
        orgPos = transform.position;
        rg = GetComponent<Rigidbody2D>();
        rg.gravityScale = 0f;
        rg.velocity = Vector2.zero;
        rg.angularVelocity = 0f;

        if (SceneManager.GetActiveScene ().name == "Game") {
            H1 = GameObject.Find("HeartA");
            ScriptH = H1.GetComponent<Heart>();

            // ２個１（だと２回走る、一方レイヤーが重なっていると、しらーってしてあたかも一回だけみたいに見える）
            ScriptTBG = GameObject.Find("TitleBg").GetComponent<Title>();
            ScriptT1 = GameObject.Find("Title1").GetComponent<Title>();
            ScriptT2 = GameObject.Find("Title2").GetComponent<Title>();
            ScriptT3 = GameObject.Find("Title3").GetComponent<Title>();
            ScriptT4 = GameObject.Find("Title4").GetComponent<Title>();
            ScriptT5 = GameObject.Find("Title5").GetComponent<Title>();
            ScriptT6 = GameObject.Find("Title6").GetComponent<Title>();
            ScriptT7 = GameObject.Find("Title7").GetComponent<Title>();
        }

        // オブジェクト識別（プレハブ作成のため、オブジェクト名で判断はここだけ）
        MouthObj = GameObject.Find(transform.name + "/FaceControl/Mouth");
        EyeObjL = GameObject.Find(transform.name + "/FaceControl/EyeBlack/EyeBL");
        EyeObjR = GameObject.Find(transform.name + "/FaceControl/EyeBlack/EyeBR");

        MouthSpr = MouthObj.GetComponent<SpriteRenderer>();
        EyeSprL = EyeObjL.GetComponent<SpriteRenderer>();
        EyeSprR = EyeObjR.GetComponent<SpriteRenderer>();


        if (SceneManager.GetActiveScene().name == "Game") {
            // 相手側の色設定
            if (transform.name == "BallA(Clone)") {
                BallPartnerEyeL = GameObject.Find("BallB(Clone)/FaceControl/EyeBlack/EyeBL");
                BallPartnerEyeR = GameObject.Find("BallB(Clone)/FaceControl/EyeBlack/EyeBR");
                BallPartnerMouth = GameObject.Find("BallB(Clone)/FaceControl/Mouth");
                BallPartnerTear = GameObject.Find("BallB(Clone)/FaceControl/Tear");
            } else {
                BallPartnerEyeL = GameObject.Find("BallA(Clone)/FaceControl/EyeBlack/EyeBL");
                BallPartnerEyeR = GameObject.Find("BallA(Clone)/FaceControl/EyeBlack/EyeBR");
                BallPartnerMouth = GameObject.Find("BallA(Clone)/FaceControl/Mouth");
                BallPartnerTear = GameObject.Find("BallA(Clone)/FaceControl/Tear");
            }

            EyeSprL_Partner = BallPartnerEyeL.GetComponent<SpriteRenderer>();
            EyeSprR_Partner = BallPartnerEyeR.GetComponent<SpriteRenderer>();
            MouthSpr_Partner = BallPartnerMouth.GetComponent<SpriteRenderer>();
            TearSpr_Partner = BallPartnerTear.GetComponent<SpriteRenderer>();
        }

        // The Editor scene skips this call; there the first Update does the ReStart instead.
        if (SceneManager.GetActiveScene().name != "Editor")
            ReStart();
    }

    void Update() {
        // Editorから起動した場合のみ、必要な処理として、Update時にReStartを実行する
        if (!ReStartDone) {
            ReStartDone = true;
            ReStart();
        }

        // たま君の時刻取得
        check_time_now = Time.realtimeSinceStartup - check_time_org;

        // 投げる（０．５秒間エサを食べて、その後に投げる。あと表情の変え方）
        if (PRG == 1 && check_time_now > 0.5f) {
            rg.gravityScale = 14f;

            if (transform.name == "BallA(Clone)") {
                rg.velocity = new Vector2(-8f, 30f);
            } else {
                rg.velocity = new Vector2( 8f, 30f);
            }
            if (SceneManager.GetActiveScene().name == "Title") {
                rg.velocity = new Vector2( 0f, 30f);
            }
            PRG = 2;
        }

        // Titleの時だけ
        if (PRG == 2) {
            if (SceneManager.GetActiveScene().name == "Title") {
                FaceTitleSmile -= Time.deltaTime;
                if (FaceTitleSmile < 0f) {
                    // 目玉は通常（追っかけ有効）にする。
                    EYE_control = true;
                    EyeSprL.sprite = EYE_normal;
                    EyeSprR.sprite = EYE_normal;
                    MouthSpr.sprite = FACE_smile;
                }
                // Any upward speed over 120 restarts a 2 s happy face. Once that runs out, the
                // normal face is set again on every frame.
                if (rg.velocity.y > 120f) {
                    // 目玉は嬉しい顔にする。
                    EYE_control = false;
                    EyeSprL.sprite = EYE_happy;
                    EyeSprR.sprite = EYE_happy;
                    MouthSpr.sprite = FACE_smile;
                    FaceTitleSmile = 2f;
                }
                return;
            }
        }


        // 表情
        // 投げる時（かぶりつき）
        if (check_time_now > 0.8f && FACE == 0) {
            // 目玉は通常（追っかけ有効）にする。
            EYE_control = true;
            EyeSprL.sprite = EYE_normal;
            EyeSprR.sprite = EYE_normal;
            MouthSpr.sprite = FACE_move;
            FACE = 2;
        }

        // 投げる時（かぶりつき）（ボールが見切れる問題対応）
        if (check_time_now > 1.5f && FACE == 1) {
            MouthSpr.sprite = FACE_move;
            FACE = 2;
        }

        // 失敗処理
        if (PRG == 2 && Main.StageCleared == false) {
            if (transform.position.y < -90f) {
                // Leaving phase 2 keeps this egg from re-entering the check.
                PRG = 10;               // 固定

                // スコア計算処理は、１回のみ実行（Mainコントロール）
                if (Main.BallOut == false) {
                    Main.BallOut = true;

                    // WidgetUpdate() の呼び出しもここで実行
                    Main.GameButtonEnable = false;          // ボタン類を全て無効化する（このタイミングが一番安全。Updateの処理順序とかがぐちゃぐちゃになるから…。
                    GameObject.Find ("Failed").transform.position = new Vector3( 0f, 55f, 0f);  // 移動して表示
                    // In edit-play mode the retry button is not shown.
                    if (!Main.EditPlayMode) {
                        GameObject.Find ("ButtonFailed").GetComponent<ButtonFailed> ().Show();    // 変数も設定
                    }
                    Main.ButtonAnimationStart = true;
                    Main.PlaySound = 4;

                    EYE_control = false;
                    EyeSprL_Partner.sprite = EYE_close;
                    EyeSprR_Partner.sprite = EYE_close;
                    MouthSpr_Partner.sprite = FACE_sad;
                    TearSpr_Partner.enabled = true;
                }

                // The timer restarts here so that the phase-10 step below counts 1.5 s from the
                // moment of falling.
                check_time_org = Time.realtimeSinceStartup;
                check_time_now = 0;

            }
        }

        // 初回だけ特殊時刻設定
        if (PRG == 10 && check_time_now > 1.5f) {
            PRG = 12;               // 固定

            return;
        }


        // 成功処理
        // 位置をプルンプルン
        if (PRG == 5) {
            // Bob height starts at 30 and drops 3 per second, reaching 0 at 10 s. For example at t
            // = 1 it is 27, and |sin(3.5)| ≈ 0.351 puts the egg about 9.5 above orgPos.
            float pos_y_org = 30f - check_time_now * 3f;

            if (pos_y_org < 0f)
                pos_y_org = 0f;

            transform.position = new Vector3(orgPos.x, Mathf.Abs(Mathf.Sin(check_time_now * 3.5f) ) * pos_y_org + orgPos.y, orgPos.z);
        }


        // 表情・衝突アニメ終了
        if (FACE_PAIN > 0f && Main.GameButtonEnable == true) {
            FACE_PAIN -= Time.deltaTime;
            if (FACE_PAIN <= 0f) {
                // 目玉は通常（追っかけ有効）にする。
                EYE_control = true;
                EyeSprL.sprite = EYE_normal;
                EyeSprR.sprite = EYE_normal;
                MouthSpr.sprite = FACE_move;
                TearSpr_Partner.enabled = false;
            }
        }
    }


    // 再スタートイベント（与えられた場所にたまごを出現させて、方向と速度を加える）
    public void ReStart() {
        transform.position = orgPos;
        rg.gravityScale = 0f;
        rg.velocity = Vector2.zero;
        rg.angularVelocity = 0f;
        check_time_org = Time.realtimeSinceStartup;
        PRG = 1;                    // 変数初期化
        FACE = 0;                   // 変数初期化
        EYE_control = true;         // 目玉は通常（追っかけ有効）にする。
        EyeSprL.sprite = EYE_normal;
        EyeSprR.sprite = EYE_normal;
        MouthSpr.sprite = FACE_smile;   // 通常顔
        BoundPos = Vector2.zero;
        // Starting BoundTime now blocks a pain reaction in the first 0.3 s.
        BoundTime = Time.realtimeSinceStartup;
    }

    // 相手のたまごを捕まえたらおしまいｗ
    void OnCollisionEnter2D(Collision2D other) {
        Vector3 pos = transform.position;
        // 惑星ではないことが重要https://stackoverflow.com/questions/39579196/applying-tags-to-objects-in-the-project-tab
        // 上部の２ボールを除外
        if (other.gameObject.tag == "Ball" && PRG == 2 && pos.y < 100f) {

            // 成功処理
            Main.GameButtonEnable = false;          // ボタン類を全て無効化する（このタイミングが一番安全。Updateの処理順序とかがぐちゃぐちゃになるから…。
            // StageCleared also stops the fall check in Update for both eggs.
            Main.StageCleared = true;
            PRG = 5;
            rg.gravityScale = 0f;
            rg.velocity = new Vector2(0, 0);
            rg.angularVelocity = 0f;

            // 当たり判定を無効化（跳ね返らないように。
            colli = GetComponent<CircleCollider2D>();
            colli.enabled = false;

            check_time_org = Time.realtimeSinceStartup;         // 成功表示用の座標の値の取得
            // The bobbing in Update is centred on this new orgPos.
            orgPos = transform.position;

            // 紙吹雪表示
            ScriptH.Show();
            // チュータ表示
            ScriptTBG.Show();
            ScriptT1.Show();
            ScriptT2.Show();
            ScriptT3.Show();
            ScriptT4.Show();
            ScriptT5.Show();
            ScriptT6.Show();
            ScriptT7.Show();


            // 表情
            EYE_control = false;
            EyeSprL.sprite = EYE_happy;
            EyeSprR.sprite = EYE_happy;
            MouthSpr.sprite = FACE_happy;    // たまはかぶりつき顔、投げる時点に更新

            // 涙オフ
            TearSpr_Partner.enabled = false;

        } else {


            // Only eggs that have already been thrown react to hits.
            if (PRG > 1) {
                float speed = rg.velocity.magnitude;
                // speedが50以上で、直線距離があるなら衝突アニメ
                if (speed > 50f && Main.GameButtonEnable == true && Time.realtimeSinceStartup - BoundTime > 0.3f) {
                    // ボールの座標取得
                    Vector2 now = transform.position;
                    // 座標保存位置と、今の座標との距離
                    float BallDist = Mathf.Sqrt(Mathf.Pow(BoundPos.x - now.x, 2) + Mathf.Pow(BoundPos.y - now.y, 2));

                    if (BallDist > 3f) {
                        // 表情
                        EYE_control = false;
                        EyeSprL.sprite = EYE_pain;
                        EyeSprR.sprite = EYE_pain;
                        FACE_PAIN = 0.12f;             // 衝突アニメ時間
                        Main.PlaySound = 5;

                        // 座標保存
                        BoundPos = now;
                        BoundTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
    }



    // 相手の卵を壊さなかった場合に、゛いがいが゛って言う。
    public void SoundIgaiga() {
        Main.PlaySound = 9;
        EYE_control = false;
        EyeSprL.sprite = EYE_pain;
        EyeSprR.sprite = EYE_pain;
        MouthSpr.sprite = FACE_sad;
        FACE_PAIN = 0.5f;

    }
}

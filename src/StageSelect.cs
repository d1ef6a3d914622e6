/*
 * Builds the stage-selection grid at scene start, then runs two real-time animations on it. Start
 * counts the current group's stages with nonzero saved progress, saves that count and the
 * opened-stage count to PlayerPrefs, and instantiates one button per stage from a prefab in a
 * locked, under-construction, not-yet or done look. The opened count saved on the previous visit
 * lets Update find newly unlocked buttons and animate up to five in turn. Update also pops in the
 * star of Main.HeartTargetStage once, then clears that target. Groups numbered 100 and up hold
 * user stages, with their own counts, paging and lock rules.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelect : MonoBehaviour {
    [SerializeField]
    GameObject btnPref;
    /// <summary>
    /// Heart animation phase: 0 waits 0.1 s, 1 scales the star, 99 finished.
    /// </summary>
    int PRG = 0;
    float check_time_org = 0;
    float check_time_now;
    float check_time_org2 = 0;
    float check_time_now2;
    /// <summary>
    /// Elapsed time for one button, measured from that button's own staggered start.
    /// </summary>
    float check_time_now2x;
    float scaleSize = 1.6f;
    float scaleSpeed = 5;
    float scaleSize2 = 0.75f;
    float scaleSpeed2 = 5;
    GameObject HeartObj;
    int stage_clear;
    int StageOpenedNew;
    int StageOpenedOld;
    /// <summary>
    /// How many buttons the unlock animation handles: 5 for a normal group whose opened count
    /// changed, 1 after publishing, 0 for none.
    /// </summary>
    int StageOpen5;
    /// <summary>
    /// Indexed by the unlock loop's i, which is below StageOpen5, so StageOpen5 must not exceed 5.
    /// </summary>
    bool[] stageopendflag = new bool[5];
    bool[] stageopendsound = new bool[5];
    float StageOpenDelay = 0.25f;
    /// <summary>
    /// Counts finished unlock animations; 99 is a value the count check in Update never matches,
    /// which stops that check from firing.
    /// </summary>
    int stageopendcount = 0;

    void Start() {
        Main.EditPlayMode = false;

        // 効果音 
        Main.SoundMute = PlayerPrefs.GetInt("SOUND", 0);

        // BGM
        if (Main.BgmPlaying == false) {
            // Music starts only when neither sound nor music is muted; BgmPlaying stays false
            // otherwise, so a later visit tries again.
            if (Main.SoundMute == 0 && Main.MusicMute == 0) {
                BgmManager.Instance.Play("music");
                Main.BgmPlaying = true; //一度再生されたらBGMが止まるまでは再生開始しない 
            }
        }

        //取得スター数カウント 
        stage_clear = 0;        // クリアした数
        // Normal groups count and draw all Main.StageAll stages; user groups count
        // Main.UserStagesG stages but always draw 30 buttons.
        int nloop = Main.StageAll;
        int nloop2 = Main.StageAll;
        if (Main.Group >= 100) {
            nloop = Main.UserStagesG;
            nloop2 = 30;
        }

        for (int i = 0; i < nloop; i++) {
            int n = i + 1;
            //ステージクリア情報取得
            int clear = PlayerPrefs.GetInt(Main.GroupStr + "/STAGE_" + n, 0);        //0:no、1:yet、2以上:clear
            // Any nonzero value counts, so both the 1 and the 2-or-more states in the comment
            // above are included.
            if (clear != 0) {
                stage_clear++;
            }
        }
        PlayerPrefs.SetInt(Main.GroupStr + "/CLEAR", stage_clear);
        // Shows the count just saved, e.g. "7/20".
        GameObject.Find("TextGroup").GetComponent<Text>().text = PlayerPrefs.GetInt(Main.GroupStr + "/CLEAR") + "/" + Main.StageAll;
        //取得スター数ここまで 

        GameObject StageSelect = (GameObject)Resources.Load("Prefabs/StageSelect");
        if (Main.Group < 100) {
            // Opens stages in blocks of five, one block ahead of the cleared count: 7 cleared
            // gives (7 + 5) / 5 = 2 by integer division, times 5 = 10 open, then clamped to
            // Main.StageAll.
            StageOpenedNew = Mathf.FloorToInt((stage_clear + 5) / 5) * 5;
            if (StageOpenedNew > Main.StageAll) { StageOpenedNew = Main.StageAll; }
        } else {
            StageOpenedNew = Main.UserStagesG;
        }
        // The old value is read before being overwritten, so a change is seen only on the first
        // visit after new stages open; later visits read the new value and play no animation.
        StageOpenedOld = PlayerPrefs.GetInt(Main.GroupStr + "/STAGE_OPENED", 0);
        PlayerPrefs.SetInt(Main.GroupStr + "/STAGE_OPENED", StageOpenedNew);

        //開放演出が必要なら開場演出を行う 
        if (StageOpenedOld != StageOpenedNew) {
            if (Main.Group < 100) {
                StageOpen5 = 5;
            }
        }

        // After a publish, the single newest user stage is animated: with StageOpenedOld =
        // UserStagesG, Update computes n = UserStagesG + 0 + 1 - 1.
        if (Main.PublishStageInt > 0) {
            StageOpenedOld = Main.UserStagesG;
            StageOpen5 = 1;
            Main.PublishStageInt = 0;
        }

        for (int i = 0; i < nloop2; i++) {
            int n = i + 1;
            if (Main.Group >= 100) {
                // User-group buttons are numbered from the current page start, so page start 31
                // shows stages 31 to 60.
                n = Main.UserStagePage + i;
            }

            //ステージクリア情報取得
            int clear = PlayerPrefs.GetInt(Main.GroupStr + "/STAGE_" + n, 0);        //0:no、1:yet、2以上:clear

            //座標計算 
            float plusX = (i % 5) * 212;
            // Five columns 212 units apart with rows going down: i = 7 gives column 2 (x = 424)
            // and row 1 (y = -212).
            float plusY = (i / 5) * -212;
            float scale = 0.75f;

            GameObject g = Instantiate(StageSelect, new Vector3(plusX, plusY, 20), Quaternion.identity);
            g.transform.localScale = new Vector3(scale, scale, scale);
            g.name = "StageSelect_" + n;
            // With worldPositionStays false the plusX/plusY offsets are kept relative to this
            // object.
            g.transform.SetParent(this.transform, false);
            //ステージ数(表示用) 
            g.transform.GetComponentInChildren<Text>().text = n.ToString();
            g.transform.GetComponentInChildren<ButtonStage>().STAGE = n;
            g.transform.GetComponentInChildren<Text>().color = new Color(1, 1, 1);

            //ステージ開放演出
            if (n > StageOpenedOld && Main.Group < 100) {
                g.transform.GetComponentInChildren<ButtonStage>().STATUS = "LOCK";
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg0").GetComponent<Image>().enabled = true;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg1").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star0").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star1").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Lock").GetComponent<Image>().enabled = true;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Const").GetComponent<Image>().enabled = false;
            } else if (Main.Group >= 100 && n > Main.UserStagesG) {
                g.transform.GetComponentInChildren<ButtonStage>().STATUS = "LOCK";
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg0").GetComponent<Image>().enabled = true;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg1").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star0").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star1").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Lock").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Const").GetComponent<Image>().enabled = true;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Text").GetComponent<Text>().enabled = false;
            } else if (clear == 0) {
                g.transform.GetComponentInChildren<ButtonStage>().STATUS = "NOTYET";
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg0").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg1").GetComponent<Image>().enabled = true;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star0").GetComponent<Image>().enabled = true;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star1").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Lock").GetComponent<Image>().enabled = false;
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Const").GetComponent<Image>().enabled = false;
            } else {
                // This branch deactivates whole child objects instead of disabling their Images;
                // GameObject.Find does not return inactive objects, so later lookups by path only
                // reach the Bg1 and Star1 children of done buttons.
                g.transform.GetComponentInChildren<ButtonStage>().STATUS = "DONE";
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg0").SetActive(false);
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg1").SetActive(true);
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star0").SetActive(false);
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Star1").SetActive(true);
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Lock").SetActive(false);
                GameObject.Find("StageSelect_" + n + "/ButtonStage/Const").SetActive(false);
            }
            //公開してある時はピンアイコン表示 
            if (PlayerPrefs.GetInt("PUBLISH_" + n, 0) != 0 && Main.Group >= 100) {
                GameObject.Find("StageSelect_" + n + "/ButtonStage/IconPin").GetComponent<Image>().enabled = true;
            }
        }

        // The star is shrunk to zero at once so it is not seen at full size before Update's pop-in
        // starts.
        if (Main.HeartTargetStage > 0) {
            HeartObj = GameObject.Find("StageSelect_" + Main.HeartTargetStage + "/ButtonStage/Star1");
            HeartObj.transform.localScale = new Vector3(0, 0, 0);
        }

        // Both timers use realtimeSinceStartup, so the animations are unaffected by
        // Time.timeScale.
        check_time_org = Time.realtimeSinceStartup;
        check_time_org2 = Time.realtimeSinceStartup;

        stageopendflag[0] = false;
        stageopendflag[1] = false;
        stageopendflag[2] = false;
        stageopendflag[3] = false;
        stageopendflag[4] = false;

        if (Main.DebugReview) {
            Main.DebugReview = false;
            // Setting 99 here keeps the five-unlock count check in Update from ever matching on
            // this visit.
            stageopendcount = 99;
            GameObject Canvas = GameObject.Find("Canvas");
            GameObject reviewPrefab = (GameObject)Resources.Load("Prefabs/ReviewWindow");
            GameObject reviewWindow = Instantiate(reviewPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            reviewWindow.transform.SetParent(Canvas.transform, false);
            Main.ReviewTimeOrg = Time.realtimeSinceStartup;
        }
    }

    void Update() {
        check_time_now = Time.realtimeSinceStartup - check_time_org;

        //ハートピョコピョコ演出 
        if (Main.HeartTargetStage > 0) {
            // After the 0.1 s wait the timer restarts, so the scale curve below starts at zero
            // time.
            if (PRG == 0 && check_time_now > 0.1f) {
                PRG = 1;
                check_time_org = Time.realtimeSinceStartup;
                check_time_now = 0;
                HeartObj = GameObject.Find("StageSelect_" + Main.HeartTargetStage + "/ButtonStage/Star1");
                HeartObj.transform.localScale = new Vector3(0, 0, 0);
                Main.PlaySound = 8;
            }

            if (PRG == 1) {
                // The pop lasts until B passes pi, about 0.63 s at speed 5; clearing
                // HeartTargetStage keeps it from replaying on the next load.
                float B = check_time_now * scaleSpeed;
                if (B > Mathf.PI) {
                    B = Mathf.PI;
                    PRG = 99;
                    Main.HeartTargetStage = 0;
                }
                // Peaks near B = pi/2 at about 2.4 + 0.61 + 0.2 = 3.2 and settles at B = pi to 0 +
                // 1.13 + 0.2 = 1.33.
                float scl = Mathf.Sin(B) * scaleSize * 1.5f + (Mathf.Sin(B / 4) * scaleSize + 0.2f);
                HeartObj.transform.localScale = new Vector3(scl, scl, scl);
            }
        }


        //ステージ開放演出のアニメーション 
        if (StageOpen5 > 0) {
            check_time_now2 = Time.realtimeSinceStartup - check_time_org2;
            for (int i = 0; i < StageOpen5; i++) {
                // Newly opened stages follow the old opened count: old 5 with i = 0..4 animates
                // stages 6 to 10.
                int n = StageOpenedOld + i + 1;
                if (Main.Group >= 100) {
                    n = n - 1;
                }

                // Each button starts 0.25 s after the previous one, numbers past Main.StageAll are
                // skipped, and a finished button is no longer touched.
                if (check_time_now2 > i * StageOpenDelay && n <= Main.StageAll && stageopendflag[i] == false) {
                    // Plays the sound once per button, on the first frame of its animation.
                    if (stageopendsound[i] == false) {
                        Main.PlaySound = 11;
                        stageopendsound[i] = true;
                    }
                    check_time_now2x = Time.realtimeSinceStartup - check_time_org2 - i * StageOpenDelay;
                    float B = check_time_now2x * scaleSpeed2;
                    // Swaps from locked to open look once B passes 0.4 pi, about 0.25 s into that
                    // button's animation; user groups keep their look and only scale.
                    if (B > Mathf.PI * 0.4f && Main.Group < 100) {
                        GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg0").GetComponent<Image>().enabled = false;
                        GameObject.Find("StageSelect_" + n + "/ButtonStage/Bg1").GetComponent<Image>().enabled = true;
                        GameObject.Find("StageSelect_" + n + "/ButtonStage/Star0").GetComponent<Image>().enabled = true;
                        GameObject.Find("StageSelect_" + n + "/ButtonStage/Star1").GetComponent<Image>().enabled = false;
                        GameObject.Find("StageSelect_" + n + "/ButtonStage/Lock").GetComponent<Image>().enabled = false;
                    }
                    if (B > Mathf.PI) {
                        B = Mathf.PI;
                        stageopendflag[i] = true;
                        stageopendcount++;
                    }
                    GameObject btn = GameObject.Find("StageSelect_" + n + "/ButtonStage");
                    // Grows from 0.5 at B = 0 through about 1.2 near B = pi/2 to about 1.03 at B =
                    // pi.
                    float scl = Mathf.Sin(B) * scaleSize2 * 0.55f + (Mathf.Sin(B / 4) * scaleSize2 + 0.5f);
                    btn.transform.localScale = new Vector3(scl, scl, scl);
                    // The button becomes playable from its first animation frame, not when the
                    // animation finishes.
                    btn.transform.GetComponentInChildren<ButtonStage>().STATUS = "NOTYET";
                }
            }

            float checkT = Time.realtimeSinceStartup - Main.ReviewTimeOrg;
            // The count check fires only once all five unlock animations are done, the time since
            // Main.ReviewTimeOrg exceeds Main.ReviewTimeMax and more than 15 stages are cleared;
            // setting 99 then stops it from firing again.
            if (stageopendcount == 5 && checkT > Main.ReviewTimeMax && stage_clear > 15) {
                stageopendcount = 99;
            }
        }
    }
}

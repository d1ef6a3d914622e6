using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Retry button parked off screen until a failure calls Show.
/// </summary>
public class ButtonFailed : MonoBehaviour {
    Vector3 posOrg;

    // Use this for initialization
    void Start () {
        posOrg = this.transform.position;
        // Show moves the button to y = -47 while keeping the x and z from the scene.
        posOrg.y = -47f;
	}
    
    // Update is called once per frame
    void Update () {
		
	}

    // 表示移動
    public void Show() {
        this.transform.position = posOrg;

        Main.RetryFlag = true;              // リトライボタン押したらMainが再スタートを実行する
        // Asks Main to preload an interstitial ad before the player presses retry.
        Main.AdInterstitialPreLoad = 1;     // ロードの段階から1が与えられる事があり、2に変更する（ボタンを押された時の経過時間を計測する必要がある）


    }
    /// <summary>
    /// Pressing retry starts the ad; Main handles the restart through RetryFlag.
    /// </summary>
    public void OnClick() {
        Main.PlaySound = 0;
        Main.AdInterstitialStart = true;     // リトライボタン押したらMainが再スタートを実行する
    }




}

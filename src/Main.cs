/*
 * Keeps game-wide state in static fields, plays queued sound effects, obtains a user ID from the
 * server and works out the ad countdown at startup. Awake keeps the first instance alive across
 * scene loads and destroys any later copy. Start reads the stored user ID, or posts a request for
 * one, then derives AdsTimeNow from the stored clear count. Other scripts set PlaySound or
 * GameSound to an audioClip index, and Update plays that clip once on a later frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;


public class Main: MonoBehaviour
{
	public static bool	DEBUG_FLAG = false;
	public static int	MusicMute = 0;
	public static bool	DebugReview = false;
	public static bool	MainScriptEntey = false;
	public static int	Group = 1;
	public static string	GroupStr = "Group_001";
	static AudioSource	audioSource;


	public static int	StageNow = 0;
	public static int	StageAllTmp = 40;
	public static int	StageAll = 40;
	public static bool	StageCleared;
	public static bool	BallOut;
	public static int	EditPartsMax = 25;
	public static int	PlaySound = -1;
	public static int	GameSound = -1;
	public static float	AdsTimeMax = 239;
	public static float	AdsTimeMin = 119;
	public static float	AdsTimeNow = 120;
	public static float	AdsTimeReset = 1800;
	public static float	AdsTimeJitan = 39;
	public static float	AdsClearStage = 9;
	public static float	ReviewTimeMax = 600;
	public static string	NextScene = string.Empty;
	public static bool	GameButtonEnable;
	public static bool	DebugStage;
	public static int	PartsID = 1;
	public static bool	ButtonAnimationStart;
	public static bool	BgmPlaying;
	public static int	SoundMute;
	public static bool	RetryFlag;
	public static bool	EditPlayMode;
	public static int	PublishStageInt;
	public static int	BlockErace = 1;
	public static bool	FadeFinnished;
	public static BannerView bannerView;
	public static	int	AdInterstitialPreLoad = 0;
	public static bool	AdInterstitialStart = false;
	public static float	ReviewTimeOrg = 0;
	public static GameObject TutorialObj;
	public static string Language = "English";
	public static bool StageButtonTouched = false;
	public static int HeartTargetStage = 0;
	public static bool DeadLock_flag = false;
	public static int orgClear = 0;
	public static Font fontJP;

	public static string	UserID = string.Empty;
	public static string	UserName = string.Empty;
	public static string	URL = "http://www.puzzle-maker.example/KissMeData/KissMeAgain.php";
	public static string	URL_DEBUG = "http://www.puzzle-maker.example/KissMeTest/KissMeAgain.php";
	public static float		TIMEOUTSEC = 5.0f;
	public static int		UserStagePage = 1;
	public static string	CreaterName = string.Empty;
	public static int		UserStagesG = 0;
	public static int		UserStagesU = 0;
	public static int		UserStageLoad = 0;
	public static int		UserStageClear = 0;
	public static int		EditBlockCount = 0;
	public static int		GoodOrBad = 0;	// 0=Good 1=BAD
	public static int		VoteValue = 0;
	public static int		VoteReload = 0;
	public static string	UsersListCache = string.Empty;
	public static float		UsersListVertical = 1.0f;
	public static int		ObjectUniqueCounter = 0;

	public static float		WindowCloseCount = 0;
	public static bool		KeyboardOpened = false;
	public static string	StageDataJoin = string.Empty;

	public static string	NowLoading = "NONE";

	UnityEngine.UI.Text DebugTextBox;

	public List<AudioClip> audioClip= new List<AudioClip>();

	void Awake()
	{
		if( DEBUG_FLAG ){
				Debug.Log( "■MainScript/Awake(" + SceneManager.GetActiveScene().name + ") " + UserID + " GROUP:" + Group + "/" + StageNow + "  ADS=" + AdsTimeNow + "秒" );
			}

		if( Main.bannerView != null ) Main.bannerView.Show();
		// A copy created when a scene loads again destroys itself, so only the first instance
		// persists and plays sounds. The flag is set only after DontDestroyOnLoad, so the first
		// object is the one that counts.
		if( MainScriptEntey )
		{
			Destroy( this.gameObject );
			return;
		}
		DontDestroyOnLoad( this );
		MainScriptEntey = true;
		if( DEBUG_FLAG ){
			// Debug builds send every request to the test endpoint, because HttpPost reads URL at
			// call time.
			URL = URL_DEBUG;
			fontJP = Resources.Load<Font>("Fonts/TanukiMagic");
		}
	}
	
	// Use this for initialization
	void Start()
	{
		GetUserID();
		UserStagePage = PlayerPrefs.GetInt("USER_STAGE_PAGE", 1);

		// CLEAR-STAGEの回数に応じて、CM表示までの時間を短縮する
		System.DateTime _datetimeNow = System.DateTime.Now;
		// The stored time is a DateTime.ToBinary string. On first run it defaults to now, so
		// timeSa starts at 0.
		string _timeNow = _datetimeNow.ToBinary().ToString();
		string _timeStr = PlayerPrefs.GetString("ADS_TIME_ORG", _timeNow );	// ADS_TIME_ORG は、CM表示が０になった時刻
		System.DateTime _dateTmp = System.DateTime.FromBinary( System.Convert.ToInt64(_timeStr));
		PlayerPrefs.SetString( "ADS_TIME_ORG", _dateTmp.ToBinary().ToString() );
		int timeSa = (int)_datetimeNow.Subtract(_dateTmp).TotalSeconds;
		// Each cleared stage takes one second off AdsTimeMax, with AdsTimeMin as the floor. For
		// example, 50 clears give 239-50=189, and 150 clears give 89, which is clamped to 119.
		AdsTimeNow = ( AdsTimeMax - PlayerPrefs.GetInt("CLEAR_STAGE_COUNT",0) );
		if( AdsTimeNow < AdsTimeMin ) AdsTimeNow = AdsTimeMin;
		// If more than AdsTimeReset seconds (1800) have passed since the stored time, it moves to
		// now. AdsTimeNow is still computed from the clear count either way.
		if( timeSa > AdsTimeReset ){
			PlayerPrefs.SetString( "ADS_TIME_ORG", _datetimeNow.ToBinary().ToString() );
		}
		PlayerPrefs.Save();

		audioSource = gameObject.AddComponent<AudioSource>();
		StageCleared = false;
		BallOut = false;

		// The field is static, so it keeps the first start time for the whole process.
		if( ReviewTimeOrg == 0 )
		{
			ReviewTimeOrg = Time.realtimeSinceStartup;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Only one clip per channel plays per frame. If a field is set twice before Update runs,
		// the last index wins. The index is reset even when muted or during an interstitial, so
		// the sound is dropped rather than delayed.
		if( PlaySound >= 0 )
		{
			if( SoundMute ==0 && AdInterstitialStart == false )
				audioSource.PlayOneShot( audioClip[ PlaySound ]);
			PlaySound = -1;
		}
		if( GameSound >= 0 )
		{
			if( SoundMute ==0 && AdInterstitialStart == false )
				audioSource.PlayOneShot( audioClip[ GameSound ]);
			GameSound = -1;
		}
	}

	public static int	GetStage()
	{
		return StageNow;
	}
	public static void	SetStage(int i)
	{
		StageNow = i;
	}

	/// <summary>
	/// Puts the error window prefab under the object named Canvas. The active scene must contain
	/// one.
	/// </summary>
	public static void NetworkError(string errorString){
		GameObject canvasObj = GameObject.Find("Canvas");
		GameObject prefab = (GameObject)Resources.Load("Prefabs/NetworkError");
		GameObject window = Instantiate (prefab, new Vector3(0,0,0), Quaternion.identity);
		window.transform.SetParent(canvasObj.transform, false);
	}

	/// <summary>
	/// Returns true when server data can't be used. A DataVersion of 0 shows maintenance. An app
	/// version below DataVersion shows the update error, for example app "1.5" parsed as 1.5
	/// against data 1.6. ShowFlag only controls whether a window appears.
	/// </summary>
	public static bool VersionCheck(float DataVersion,bool ShowFlag){
		float apVersion = float.Parse(Application.version, CultureInfo.InvariantCulture);
		if( DataVersion == 0 ){
			if( ShowFlag ){
				GameObject canvasObj = GameObject.Find("Canvas");
				GameObject prefab = (GameObject)Resources.Load("Prefabs/UnderMaintenance");
				GameObject window = Instantiate (prefab, new Vector3(0,0,0), Quaternion.identity);
				window.transform.SetParent(canvasObj.transform, false);
			}
			return true;
		}
		if( apVersion < DataVersion ){
			if( ShowFlag ){
				GameObject canvasObj = GameObject.Find("Canvas");
				GameObject prefab = (GameObject)Resources.Load("Prefabs/VersionError");
				GameObject window = Instantiate (prefab, new Vector3(0,0,0), Quaternion.identity);
				window.transform.SetParent(canvasObj.transform, false);
			}
			return true;
		}
		return false;
	}







	/// <summary>
	/// The reply sets UserID asynchronously, so UserID can still be empty right after Start has
	/// run.
	/// </summary>
	public void GetUserID(){
		UserID = PlayerPrefs.GetString("USERID", string.Empty);
		UserName = PlayerPrefs.GetString("USERNAME", string.Empty);
		if( UserID == string.Empty ){
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("PRG", "UserID");
			StartCoroutine(HttpPost(post));
		}
	}

	/// <summary>
	/// Sends every pair as a form field. The reply is comma separated with a command tag first, so
	/// "UserID,abc" stores abc both in memory and in PlayerPrefs.
	/// </summary>
	private IEnumerator HttpPost(Dictionary<string, string> post){
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(URL, form);

		// Waiting on the nested coroutine suspends this one until the response arrives or the
		// timeout ends.
		yield return StartCoroutine(CheckTimeOut(www, TIMEOUTSEC));
		if (www.error != null)
		{
			NetworkError(www.error);
		} else {
			// After a timeout the request may still be unfinished with no error, so nothing is
			// parsed.
			if (www.isDone){
				string[] dataValues = www.text.Split(',');
				switch(dataValues[0]){

				case "UserID":
					UserID = dataValues[1];
					PlayerPrefs.SetString("USERID",dataValues[1]);
					PlayerPrefs.Save();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Polls once per frame against scaled Time.time. When the time runs out it shows the error
	/// window and stops waiting, but it doesn't abort the request.
	/// </summary>
	private IEnumerator CheckTimeOut(WWW www, float timeout) {
		float requestTime = Time.time;

		while (!www.isDone) {
			if (Time.time - requestTime < timeout) {
				yield return null;
			} else { 
				NetworkError("TimeOut");
				break;  
			}
		}

		yield return null;
	}
}

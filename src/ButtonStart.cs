/*
 * Builds and runs one play of a stage, with labels in Japanese or English. Awake picks where the
 * layout comes from and spawns it: a built-in prefab, a downloaded text layout for groups 100 and
 * above, or parts saved by the editor for a test play. Start then swaps the INIT and POS_Block
 * markers that Awake spawned for real balls and blocks, so the two must run in that order. Update
 * shows the tutorial when both balls stay still too long, and OnClick restarts the stage.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonStart : MonoBehaviour {
	GameObject		BA;
	GameObject		BB;
	GameObject		H1;
	Ball			ScriptA;
	Ball			ScriptB;
	Heart			ScriptH;
	GameObject[]	stageCount;
	Vector3			BlockPos;
	int				PRG = 0;
	GameObject		BallA;
	GameObject		BallB;
	GameObject 		BallPosA;
	GameObject 		BallPosB;
	Vector3			PosA;
	Vector3			PosB;
	Vector3			PosA_old;
	Vector3			PosB_old;
	float			DeadLock_time = 0.0f;
	int				DeadLock_count = 0;
	GameObject		TutorialPrefab;

	void Awake(){
		Main.SoundMute = PlayerPrefs.GetInt("SOUND",0);
		if(Main.BgmPlaying == false & Main.SoundMute == 0 & Main.MusicMute == 0){
			Main.BgmPlaying = true;
			BgmManager.Instance.Play("music");
		}
		Main.GameButtonEnable = true;
		Main.DeadLock_flag = false;
		Main.BallOut = false;
		Instantiate(Resources.Load("Prefabs/FadeIn"),new Vector3(0,0,0), Quaternion.identity);
		TutorialPrefab = (GameObject)Resources.Load("Prefabs/Tutorial");

		if(Main.EditPlayMode == false){
			if(Main.Group < 100){
				// Stage 0, or a number past the stage count, falls back to stage 1.
				if(Main.StageNow == 0) Main.StageNow = 1;
				if(Main.StageNow > Main.StageAllTmp) Main.StageNow = 1;
				// Stage numbers are padded to five digits, so stage 7 loads "stage_00007" from the
				// group's folder.
				string Filename = "stage_" + Main.StageNow.ToString("00000");
				switch(Main.Language){
				case "Japanese":
					GameObject.Find ("TextStage1").GetComponent<Text>().font = Main.fontJP;
					GameObject.Find ("TextStage1").GetComponent<Text>().text = "エピソード " + Main.Group;
					GameObject.Find ("TextStage2/Text").GetComponent<Text>().text = Main.StageNow.ToString();
					GameObject.Find ("FailedText").GetComponent<Text>().font = Main.fontJP;
					GameObject.Find ("FailedText").GetComponent<Text>().text = "もういちどチャレンジ";
					break;
				default:
					GameObject.Find ("TextStage1").GetComponent<Text>().text = "Episode " + Main.Group;
					GameObject.Find ("TextStage2/Text").GetComponent<Text>().text = Main.StageNow.ToString();
					break;
				}
				// A stage object already placed in the scene with the StageData tag is used as it
				// is, and its name is shown instead of loading one.
				stageCount = GameObject.FindGameObjectsWithTag("StageData");
				if(stageCount.Length > 0){
					Main.DebugStage = true;
					GameObject.Find ("TextStage1").GetComponent<Text>().text = stageCount[0].transform.name;
				}
				else{
					Main.DebugStage = false;
					GameObject obj = (GameObject)Resources.Load("Stage/" + Main.GroupStr + "/" + Filename);
					Instantiate(obj, new Vector3(0,0,0),Quaternion.identity);
				}
			}
			else{
				// The first line is a header that supplies the author label from fields 3 and 5.
				// Each following line is one part: name, x, y, scale, angle, speed.
				string[] stageDatas = Main.StageDataJoin.Split('\n');
				string[] tmp = stageDatas[0].Split(',');
				string Hensyu = tmp[5];
				if(Hensyu == string.Empty){
					// Without field 5 the first three characters of field 3 (all of it when shorter)
					// stand in as the author label.
					Hensyu = tmp[3].Substring(0,Mathf.Min(3,tmp[3].Length));
				}
				switch(Main.Language){
				case "Japanese":
					GameObject.Find ("TextStage3").GetComponent<Text>().font = Main.fontJP;
					GameObject.Find ("TextStage3").GetComponent<Text>().text = Hensyu + "のエピソード " + Main.StageNow;
					break;
				default:
					GameObject.Find ("TextStage3").GetComponent<Text>().text = Hensyu + "'s Episode " + Main.StageNow;
					break;
				}
				for(int i=1;i<stageDatas.Length;i++){
					string[] datas = stageDatas[i].Split (',');
					// Blank lines, such as one after a trailing newline, split into an empty name
					// and are skipped.
					if(datas[0] != string.Empty){
						// Invariant culture keeps "1.5" reading as one and a half on devices whose
						// locale uses a decimal comma.
						SpawnStagePrefab(datas[0],float.Parse(datas[1],CultureInfo.InvariantCulture),float.Parse(datas[2],CultureInfo.InvariantCulture),float.Parse(datas[3],CultureInfo.InvariantCulture),float.Parse(datas[4],CultureInfo.InvariantCulture),float.Parse(datas[5],CultureInfo.InvariantCulture));
					}
				}
			}
		}
		else{
			switch(Main.Language){
			case "Japanese":
				GameObject.Find ("PublishText").GetComponent<Text>().font = Main.fontJP;
				GameObject.Find ("PublishText").GetComponent<Text>().text = "作ったステージを公開する";
				GameObject.Find ("TextStage3").GetComponent<Text>().font = Main.fontJP;
				GameObject.Find ("TextStage3").GetComponent<Text>().text = "テストプレイ";
				break;
			default:
				GameObject.Find ("TextStage3").GetComponent<Text>().text = "Testing";
				break;
			}
			string N;
			float X;
			float Y;
			float S;
			float A;
			float V;
			// Parts are read from index 1 upward, and reading stops at the first empty name, so
			// saved parts must be stored without gaps.
			for(int p=1;p<Main.EditPartsMax;p++){
				N = PlayerPrefs.GetString("N:" + p,string.Empty);
				X = PlayerPrefs.GetFloat("X:" + p ,0);
				Y = PlayerPrefs.GetFloat("Y:" + p ,0);
				S = PlayerPrefs.GetFloat("S:" + p ,0);
				A = PlayerPrefs.GetFloat("A:" + p ,0);
				V = PlayerPrefs.GetFloat("V:" + p ,0);
				if(N != string.Empty){
					SpawnStagePrefab(N,X,Y,S,A,V);
				}
				else{
					break;
				}
			}
		}
	}

	void Start(){
	// ボール最初の位置
		BallPosA = GameObject.Find("INIT_BallA");
		BallPosB = GameObject.Find("INIT_BallB");
		GameObject prefabA = (GameObject)Resources.Load("Prefabs/BallA");
		GameObject prefabB = (GameObject)Resources.Load("Prefabs/BallB");
		// Balls sit at z 50, blocks at z 65 and markers at z 100, which keeps a fixed depth order.
		PosA = BallPosA.transform.position;
		PosA.z = 50;
		PosA_old = PosA;
		PosB = BallPosB.transform.position;
		PosB.z = 50;
		PosB_old = PosB;
		BallA = Instantiate(prefabA, PosA,BallPosA.transform.localRotation);
		BallB = Instantiate(prefabB, PosB,BallPosB.transform.localRotation);
		// Markers are hidden once used, so only the spawned objects stay visible.
		BallPosA.SetActive(false);
		BallPosB.SetActive(false);

	// ブロック
		GameObject[] posBlock = GameObject.FindGameObjectsWithTag("POS_Block");
		foreach(GameObject BlockObj in posBlock){
			GameObject BlockPrefab = (GameObject)Resources.Load("Parts/Block");
			BlockPos = BlockObj.transform.position;
			BlockPos.z = 65;
			Instantiate(BlockPrefab, BlockPos, BlockObj.transform.localRotation);
			BlockObj.SetActive(false);
		}

	// Terrain
		var Terrains = GameObject.FindGameObjectsWithTag("Terrain");
		foreach(GameObject TerrainsObj in Terrains){
			TerrainsObj.GetComponent<SpriteRenderer>().color = new Color(0.44f,0.86f,0.80f,1.0f);
		}

		int FirstClear = PlayerPrefs.GetInt("CLEAR_STAGE_COUNT");
		// The tutorial appears only for players with fewer than 3 cleared stages, in group 1,
		// outside a test play.
		if(FirstClear < 3 & Main.Group == 1 & Main.EditPlayMode == false){
			// BlockPos still holds the last block's position, or the origin when there are no
			// blocks; the tutorial goes one unit left and three up from it.
			BlockPos.z = 6;
			BlockPos.x --;
			BlockPos.y+=3;
			// Setting the flag here also keeps the stuck-ball check in Update from showing a
			// second tutorial.
			Main.DeadLock_flag = true;
			Main.TutorialObj = Instantiate(TutorialPrefab,BlockPos,Quaternion.identity);
		}
	}

	/// <summary>
	/// Spawns one part at z 100 from its name, position, scale, angle and speed. Balls and blocks
	/// become marker objects that Start later swaps for the real ones, and every other name loads
	/// the matching Game_ prefab.
	/// </summary>
	void SpawnStagePrefab(string N,float X,float Y,float S,float A,float V){
		GameObject prefab;
		if(N == "BallA" | N =="BallB"){
			prefab = Instantiate((GameObject)Resources.Load("Prefabs/INIT_" + N),
				new Vector3(X,Y,100),Quaternion.identity);
			// The clone suffix is dropped so that Start's lookup by name finds the marker.
			prefab.name = "INIT_" + N;
		}
		else if(N == "Block"){
			prefab = Instantiate((GameObject)Resources.Load("Prefabs/POS_Block"),
				new Vector3(X,Y,100), Quaternion.identity);
			prefab.transform.localScale = new Vector3(S,S,S);
			prefab.transform.eulerAngles = new Vector3(0,0,A);
		}
		else{
			prefab = Instantiate((GameObject)Resources.Load("Parts/xGame/Game_" + N),
				new Vector3(X,Y,100), Quaternion.identity);
			prefab.transform.localScale = new Vector3(S,S,S);
			prefab.transform.eulerAngles = new Vector3(0,0,A);
			// Only these two rotating parts use the speed value V.
			if(N == "AutoTriangle" | N == "AutoStar"){
				PartsWheel work = prefab.GetComponent<PartsWheel>();
				work.ROT_SPEED = V;
			}
		}
	}

	void Update () {
		// PRG only records that the game buttons have been switched off.
		if(PRG == 0 & Main.GameButtonEnable == false){
			PRG = 1;
		}
		DeadLock_time += Time.deltaTime;
		// Ball positions are sampled every 2.5 s. The timer keeps running while the flag is set,
		// so a check follows right after the flag is cleared.
		if(DeadLock_time > 2.5f & Main.DeadLock_flag == false){
			PosA = BallA.transform.position;
			PosB = BallB.transform.position;
			float distmA = (PosA - PosA_old).magnitude;
			float distmB = (PosB - PosB_old).magnitude;
			DeadLock_time = 0.0f;
			PosA_old  = PosA;
			PosB_old  = PosB;
			// A sample where both balls moved less than one unit counts as stuck, and any larger
			// move resets the count. The third stuck sample in a row, after more than 7.5 s, shows
			// the tutorial.
			if(distmA < 1.0f & distmB < 1.0f){
				DeadLock_count++;
				if(DeadLock_count > 2){
					Main.DeadLock_flag = true;
					Main.TutorialObj = Instantiate(TutorialPrefab, new Vector3(45.5f,-70.0f,0),Quaternion.identity);
				}
			}
			else{
				DeadLock_count = 0;
			}
		}
	}

	/// <summary>
	/// Reloads the Game scene, which restarts the current stage from Awake.
	/// </summary>
	public void OnClick(){
		Main.PlaySound = 0;
		SceneManager.LoadScene("Scenes/Game");
	}
}

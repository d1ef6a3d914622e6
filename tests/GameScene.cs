// The Game scene as far as its scripts look objects up, and the prefabs that they load.
using UnityEngine;
using UnityEngine.UI;

public abstract partial class GameTest
{
	/// <summary>
	/// An orthographic size of 100 seen from z -100, tagged so that Camera.main finds it for the
	/// screen-point helpers.
	/// </summary>
	protected static void Camera()
	{
		UnityEngine.Camera camera = Add<UnityEngine.Camera>("Main Camera", null, c => c.orthographicSize = 100);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -100);
	}

	/// <summary>
	/// Ball prefabs carry the Ball tag, physics and the face parts that Ball and BallEye look up by
	/// path.
	/// </summary>
	static void BallPrefab(string name)
	{
		GameObject ball = Host.Prefab("Prefabs/" + name);
		ball.tag = "Ball";
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<CircleCollider2D>();
		foreach (string part in new[] { "FaceControl/Mouth", "FaceControl/Tear", "FaceControl/EyeBlack/EyeBL", "FaceControl/EyeBlack/EyeBR" })
			Add<SpriteRenderer>(part, ball);
		ball.AddComponent<Ball>();
		ball.AddComponent<BallEye>();
	}

	/// <summary>A stage prefab at Stage/Group_00n/stage_000nn: the two balls' places and one block's.</summary>
	protected static void StagePrefab(int group, int stage)
	{
		// For example, group 1 and stage 2 give Stage/Group_001/stage_00002; a tagged MoveBlock
		// also sits 20 to the right.
		GameObject root = Host.Prefab("Stage/Group_" + group.ToString("000") + "/stage_" + stage.ToString("00000"));
		Obj("INIT_BallA", root).transform.localPosition = new Vector3(-10, 10, 0);
		Obj("INIT_BallB", root).transform.localPosition = new Vector3(10, 10, 0);
		GameObject block = Obj("BlockPlace", root);
		block.tag = "POS_Block";
		block.transform.localPosition = new Vector3(0, -20, 0);
		GameObject move = Obj("MoveBlock", root);
		move.tag = "PARTS_MoveBlock";
		move.transform.localPosition = new Vector3(20, 0, 0);
		move.AddComponent<PartsMoveBlock>();
	}

	/// <summary>
	/// Registers the prefabs the Game scene instantiates, with both fade-outs at speed 4. A block
	/// has a touch circle of radius 4, an animation child and nine pieces, Broke0 to Broke8, with
	/// ids 0 to 8.
	/// </summary>
	static void Prefabs()
	{
		SpritePrefab<FadeIn>("Prefabs/FadeIn");
		SpritePrefab<FadeOut>("Prefabs/FadeOut").FADESPEED = 4;
		SpritePrefab<FadeOut>("Prefabs/FadeOutClear").FADESPEED = 4;
		SpritePrefab<MoveBlockAnimation>("Prefabs/MoveBlockAnimation");
		Host.Prefab("Prefabs/Tutorial").AddComponent<SpriteRenderer>();
		BallPrefab("BallA");
		BallPrefab("BallB");
		Host.Prefab("Prefabs/INIT_BallA");
		Host.Prefab("Prefabs/INIT_BallB");
		Host.Prefab("Prefabs/POS_Block").tag = "POS_Block";

		GameObject block = Host.Prefab("Parts/Block");
		block.AddComponent<SpriteRenderer>();
		block.AddComponent<CircleCollider2D>();
		block.AddComponent<BlockMain>();
		GameObject touch = Obj("Touch", block);
		touch.AddComponent<SpriteRenderer>();
		touch.AddComponent<CircleCollider2D>().radius = 4;
		touch.AddComponent<BlockTouch>();
		GameObject animation = Obj("Animation", block);
		animation.AddComponent<SpriteRenderer>();
		animation.AddComponent<BlockAnimation>();
		for (int i = 0; i < 9; i++)
		{
			GameObject piece = Obj("Broke" + i, block);
			piece.AddComponent<SpriteRenderer>();
			piece.AddComponent<BlockBroke>().ID = i;
		}

		GameObject spring = Host.Prefab("Parts/xGame/Game_Spring");
		spring.AddComponent<Rigidbody2D>().gravityScale = 0;
		spring.AddComponent<PartsSpring>();
		GameObject wheel = Host.Prefab("Parts/xGame/Game_AutoStar");
		wheel.AddComponent<Rigidbody2D>().gravityScale = 0;
		wheel.AddComponent<PartsWheel>();
	}

	/// <summary>The Game scene, for episode, community and edit-play stages alike.</summary>
	protected static void LayoutGame()
	{
		Prefabs();
		Camera();
		Obj("Canvas");
		foreach (string text in new[] { "TextStage1", "TextStage2/Text", "TextStage3", "FailedText", "PublishText", "ClearText" }) Add<Text>(text);
		Add<TextStage>("TextStage1");
		// TextStage3 is the title the tests read, such as "Testing" or "o2's Episode 3".
		Add<TextStage>("TextStage3", null, t => t.STAGE_TYPE = 1);
		Add<ClearText>("ClearText");
		Add<SpriteRenderer>("HeartA");
		Add<Heart>("HeartA");
		foreach (string title in new[] { "TitleBg", "Title1", "Title2", "Title3", "Title4", "Title5", "Title6", "Title7" })
		{
			Add<SpriteRenderer>(title);
			Add<Title>(title);
		}
		Add<Image>("Failed");
		Add<FailedAnimation>("Failed", null, f => f.VECTOR = 1);
		Add<ButtonFailed>("ButtonFailed");
		Add<ButtonAnimation>("ButtonFailed", null, b => b.StartCheck = 1);
		Add<ButtonReset>("ButtonReset");
		Add<SpriteRenderer>("Loading");
		Add<LoaginAnimation>("Loading");
		Add<VoteWindow>("VoteWindow");
		for (int i = 1; i <= 5; i++)
		{
			// Copied to a local so that each lambda sets its own star value from 1 to 5, not the
			// loop's final value.
			int stars = i;
			Add<Image>("ButtonBase/ButtonStar" + i);
			Add<ButtonStar>("ButtonBase/ButtonStar" + i, null, b => b.STAR_VALUE = stars);
		}
		Obj("PulishingInfo");
		foreach (string publish in new[] { "ButtonPublish", "ButtonReTest", "ButtonBackToEditor" }) Add<ButtonPublish>(publish);
		Add<AdInterstitial>("AdInterstitial");
		Add<ButtonStart>("ButtonStart");
	}

	/// <summary>
	/// Balls exist only as clones of the ball prefabs, so they are found by their clone names.
	/// </summary>
	protected static GameObject BallA { get { return GameObject.Find("BallA(Clone)"); } }
	protected static GameObject BallB { get { return GameObject.Find("BallB(Clone)"); } }

	protected static void WaitForTheThrow()
	{
		// The throw counts as begun once BallA's gravity scale reaches 14, which must happen
		// within two seconds.
		Xunit.Assert.True(Host.RunUntil(() => BallA.GetComponent<Rigidbody2D>().gravityScale == 14f, 2f));
	}

	/// <summary>The balls come to rest, as on ground.</summary>
	protected static void RestTheBalls()
	{
		foreach (GameObject ball in new[] { BallA, BallB })
		{
			ball.GetComponent<Rigidbody2D>().gravityScale = 0;
			ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
	}

	/// <summary>The balls meet: the host reports the contact to each.</summary>
	protected static void Kiss()
	{
		BallA.SendMessage("OnCollisionEnter2D", new Collision2D(BallB));
		BallB.SendMessage("OnCollisionEnter2D", new Collision2D(BallA));
	}

	/// <summary>A finger on the point of the world, for a frame.</summary>
	protected static void Touch(Vector3 world)
	{
		// Touches are emptied after the frame, so the finger lifts again.
		Host.Touches = new Vector2[] { UnityEngine.Camera.main.WorldToScreenPoint(world) };
		Host.Frame();
		Host.Touches = new Vector2[0];
	}
}

// The stage editor.
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Xunit;

public class EditorTests : GameTest
{
	/// <summary>
	/// With no parent, the part is registered as the prefab Parts/xEdit/Edit_&lt;name&gt;;
	/// otherwise it becomes a scene child. Each part gets a sprite, a body without gravity and an
	/// EditParts with the given type.
	/// </summary>
	static EditParts Part(string name, GameObject parent, string type = "")
	{
		GameObject part = parent == null ? Host.Prefab("Parts/xEdit/Edit_" + name) : Obj(name, parent);
		part.AddComponent<SpriteRenderer>();
		part.AddComponent<Rigidbody2D>().gravityScale = 0;
		EditParts script = part.AddComponent<EditParts>();
		script.TYPE = type;
		return script;
	}

	/// <summary>
	/// The balls live in PartsObjects and are kept out of the parts window. Block and AutoStar
	/// exist only as prefabs the editor builds from saved data, and PartsWindow holds one
	/// Edit_Block template to drag from.
	/// </summary>
	void LayoutEditor()
	{
		Camera();
		GameObject parts = Obj("PartsObjects");
		Part("BallA", parts).forPartsWindow = false;
		Part("BallB", parts).forPartsWindow = false;
		Part("Block", null);
		Part("AutoStar", null, "PartsWheel");
		Part("Edit_Block", Obj("PartsWindow"));
		Add<Image>("IconLimitOver");
		Add<SpriteRenderer>("ArrowBlock");
		foreach (string button in new[] { "ButtonScale_Big", "ButtonScale_Small", "ButtonScale_TurnL", "ButtonScale_TurnR", "ButtonErace" }) Add<Image>(button);
		Add<Button>("ButtonTrash");
		Add<Button>("ButtonBack");
		Obj("NameInput");
		Add<EditManager>("EditManager");
		Add<EditButtons>("ButtonParts");
		Add<EditTrash>("EditTrashWindow");
		Add<EditWindowClose>("WindowClose");
		Add<ChooseArrow>("ChooseArrow");
	}

	/// <summary>
	/// Writes part i as the editor reads it, always with scale 10.
	/// </summary>
	static void Save(int i, string name, float x, float y, float angle = 0, float speed = 0)
	{
		PlayerPrefs.SetString("N:" + i, name);
		PlayerPrefs.SetFloat("X:" + i, x);
		PlayerPrefs.SetFloat("Y:" + i, y);
		PlayerPrefs.SetFloat("S:" + i, 10);
		PlayerPrefs.SetFloat("A:" + i, angle);
		PlayerPrefs.SetFloat("V:" + i, speed);
	}

	/// <summary>
	/// Saves two balls, a block turned 30 degrees and a wheel with speed 64, then opens the editor
	/// and runs one frame.
	/// </summary>
	EditButtons OpenEditor()
	{
		Save(1, "BallA", -5, 5);
		Save(2, "BallB", 5, 5);
		Save(3, "Block", 5, 6, 30);
		Save(4, "AutoStar", 0, 20, 0, 64);
		Scenes["Editor"] = LayoutEditor;
		Load("Editor");
		Host.Frame();
		return Find<EditButtons>("ButtonParts");
	}

	/// <summary>
	/// Presses the part at its own screen point, then drags to a world point through the mouse
	/// messages the part handles.
	/// </summary>
	static void Drag(GameObject part, Vector3 to)
	{
		Host.MousePosition = UnityEngine.Camera.main.WorldToScreenPoint(part.transform.position);
		part.SendMessage("OnMouseDown");
		Host.MousePosition = UnityEngine.Camera.main.WorldToScreenPoint(to);
		part.SendMessage("OnMouseDrag");
	}

	static EditManager Manager { get { return Find<EditManager>("EditManager"); } }

	[Fact]
	public void EditorLoadsPlacesErasesAndSavesTheParts()
	{
		EditButtons buttons = OpenEditor();
		Assert.Equal(new Vector3(-5, 5, 5), GameObject.Find("PartsObjects/BallA").transform.position);
		// Loaded parts after the balls are named Edit_<name>(n), counting from 1, so the next one
		// placed is (3).
		GameObject block = GameObject.Find("PartsObjects/Edit_Block(1)");
		Assert.Equal(30f, block.transform.eulerAngles.z, 3);
		Assert.Equal(10f, block.transform.localScale.x);
		Assert.Equal(64f, Find<EditParts>("PartsObjects/Edit_AutoStar(2)").VECTOR);
		Assert.Equal(-1000f, GameObject.Find("PartsWindow").transform.position.y);

		buttons.OnClick_PartsWindow();
		Assert.Equal(0f, GameObject.Find("PartsWindow").transform.position.y);
		GameObject template = GameObject.Find("PartsWindow/Edit_Block");
		// Dragging the template moves that very object into PartsObjects as Edit_Block(3), closes
		// the window and leaves a fresh template behind.
		Drag(template, new Vector3(20, 30, 0));
		Assert.Equal("Edit_Block(3)", template.name);
		Assert.Equal("PartsObjects/Edit_Block(3)", template.transform.parent.name + "/" + template.name);
		Assert.Equal(20f, template.transform.position.x, 2);
		Assert.Equal(30f, template.transform.position.y, 2);
		Assert.Equal(-1000f, GameObject.Find("PartsWindow").transform.position.y);
		Assert.NotNull(GameObject.Find("PartsWindow/Edit_Block"));
		Assert.Same(template, Manager.CurrentParts);
		Assert.True(Find<Image>("ButtonErace").enabled);

		buttons.OnClick_Erace();
		// The erase only takes effect after some time, so the test waits 0.6 seconds.
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("Edit_Block(3)"));
		buttons.OnClick_Back();
		Host.Frame();
		Assert.Equal("Group", Scene);
		// Back saves the four parts again and clears slot N:5, then goes to Group.
		Assert.Equal(new[] { "BallA", "BallB", "Block", "AutoStar", "" }, new[] { 1, 2, 3, 4, 5 }.Select(i => PlayerPrefs.GetString("N:" + i)).ToArray());
		Assert.Equal(5f, PlayerPrefs.GetFloat("X:3"));
		Assert.Equal(30f, PlayerPrefs.GetFloat("A:3"), 3);
		Assert.Equal(64f, PlayerPrefs.GetFloat("V:4"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ScaleAndTurnStayWithinTheirLimitsAndWheelsChangeSpeed()
	{
		EditButtons buttons = OpenEditor();
		GameObject block = GameObject.Find("Edit_Block(1)");
		Drag(block, new Vector3(0, 0, 0));
		// Scale stays between 5 and 20; one right turn from 30 degrees leaves 25.
		for (int i = 0; i < 12; i++) buttons.OnClick_ScaleBig();
		Assert.Equal(20f, block.transform.localScale.x, 3);
		for (int i = 0; i < 20; i++) buttons.OnClick_ScaleSmall();
		Assert.Equal(5f, block.transform.localScale.x, 3);
		buttons.OnClick_TurnR();
		Assert.Equal(25f, block.transform.eulerAngles.z, 3);

		GameObject wheel = GameObject.Find("Edit_AutoStar(2)");
		Drag(wheel, new Vector3(100, 100, 0));
		// A drag toward (100, 100) is held back to (46, 79).
		Assert.Equal(new Vector2(46, 79), (Vector2)wheel.transform.position);
		// On a wheel, turning changes the speed VECTOR instead of the angle: two left turns take
		// 64 to 160, and six right turns take it to -160.
		buttons.OnClick_TurnL();
		buttons.OnClick_TurnL();
		Assert.Equal(160f, wheel.GetComponent<EditParts>().VECTOR);
		for (int i = 0; i < 6; i++) buttons.OnClick_TurnR();
		Assert.Equal(-160f, wheel.GetComponent<EditParts>().VECTOR);
	}

	[Fact]
	public void TrashAllKeepsTheBallsAndPlaySavesAndTestPlays()
	{
		EditButtons buttons = OpenEditor();
		Host.Run(0.6f);
		buttons.OnClick_Delete();
		Assert.Equal(120f, GameObject.Find("EditTrashWindow").transform.localPosition.z);
		// OK removes every part but the balls and puts the balls back at (-10, 10) and (10, 10);
		// two frames pass before the check.
		Find<EditTrash>("EditTrashWindow").OnClick_OK();
		Host.Frame();
		Host.Frame();
		Assert.Null(GameObject.Find("Edit_Block(1)"));
		Assert.Null(GameObject.Find("Edit_AutoStar(2)"));
		Assert.Equal(new Vector3(-10, 10, 5), GameObject.Find("PartsObjects/BallA").transform.position);
		Assert.Equal(new Vector3(10, 10, 5), GameObject.Find("PartsObjects/BallB").transform.position);
		Assert.Equal(-1000f, GameObject.Find("EditTrashWindow").transform.position.y);
		// Play saves only the two balls, leaving N:3 empty, and starts Game in edit-play mode.
		buttons.OnClick_Play();
		Host.Frame();
		Assert.Equal("Game", Scene);
		Assert.True(Main.EditPlayMode);
		Assert.Equal("BallB", PlayerPrefs.GetString("N:2"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("N:3"));
	}
}

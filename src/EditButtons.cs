using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class EditButtons : MonoBehaviour
{
	private GameObject EditManagerObject;
	private EditManager	EditManager;

	private EditParts EditParts;

	private GameObject	PartsWindow;
	private Vector3		PartsWindowPos;

	private GameObject	ButtonScale_Big;
	private GameObject	ButtonScale_Small;
	private GameObject	ButtonScale_TurnL;
	private GameObject	ButtonScale_TurnR;
	private GameObject	ButtonErace;
	private GameObject	ButtonTrash;
	private GameObject	ButtonBack;
	private GameObject	BallObj;

	private GameObject	PartsObjectsEntry;
	private GameObject	ArrowBlockObj;

	private string[]	PartsNameTmp;

	public		float	SCALE		= 1;

	void Start()
	{
		if( SceneManager.GetActiveScene().name == "Editor" )
		{
			EditManagerObject	= GameObject.Find("EditManager");
			EditManager = EditManagerObject.GetComponent<EditManager>();

			PartsWindow = GameObject.Find("PartsWindow");
			PartsWindowPos = PartsWindow.transform.position;

			if( this.name == "ButtonParts" )
			{
				PartsWindow.transform.position = new Vector3( PartsWindowPos.x, -1000, PartsWindowPos.z );
				PartsObjectsEntry	= GameObject.Find("PartsObjects");
			}
			
			ButtonScale_Big		= GameObject.Find("ButtonScale_Big");
			ButtonScale_Small	= GameObject.Find("ButtonScale_Small");
			ButtonScale_TurnL	= GameObject.Find("ButtonScale_TurnL");
			ButtonScale_TurnR	= GameObject.Find("ButtonScale_TurnR");
			ButtonErace			= GameObject.Find("ButtonErace");
			ButtonTrash			= GameObject.Find("ButtonTrash");
			ButtonBack			= GameObject.Find("ButtonBack");

			ArrowBlockObj		= GameObject.Find("ArrowBlock");

			PartsEditButtonOff();
		}
	}

	private void PartsEditButtonOff()
	{
		ButtonScale_Big.GetComponent<Image>().enabled = false;
		ButtonScale_Small.GetComponent<Image>().enabled = false;
		ButtonScale_TurnL.GetComponent<Image>().enabled = false;
		ButtonScale_TurnR.GetComponent<Image>().enabled = false;
		ButtonErace.GetComponent<Image>().enabled = false;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void OnClick_EditStart()
	{
		int		stg;

		stg = 100;
		
		Main.Group = stg;
		Main.GroupStr = stg.ToString("Group_000");

		Main.PlaySound = 0;
			
		SceneManager.LoadScene("Scenes/Editor");
	}

	private void SaveEditData()
	{
		GameObject	PartsObjects;
		int			cnt;

		PartsObjects	= GameObject.Find("PartsObjects");

		cnt = 1;
		foreach( Transform child in PartsObjects.GetComponentsInChildren<Transform>() )
		{
			if( child.name != "PartsObjects" )
			{
				EditParts = child.GetComponent<EditParts>();

				string tmpName = child.name;
				string[] tmp = tmpName.Split(new[] { '_', '(' });
				if (tmp.Length > 1) {
					tmpName = tmp [1];
				} else {
					tmpName = tmp [0];
				}

				PlayerPrefs.SetString( "N:"+cnt	,	tmpName );
				PlayerPrefs.SetFloat( "X:"+cnt	,	child.transform.position.x );			
				PlayerPrefs.SetFloat( "Y:"+cnt	,	child.transform.position.y );			
				PlayerPrefs.SetFloat( "S:"+cnt	,	child.transform.localScale.x );			
				PlayerPrefs.SetFloat( "A:"+cnt	,	child.transform.eulerAngles.z );
				PlayerPrefs.SetFloat( "V:"+cnt	,	EditParts.VECTOR );

				cnt++;
			}
		}

		PlayerPrefs.SetString( "N:"+cnt	,	string.Empty );

		PlayerPrefs.Save();
	}

	public void OnClick_Back()
	{
		if( Main.WindowCloseCount < 0.5f )
			return;

		SaveEditData();

		Main.PlaySound = 1;
		SceneManager.LoadScene("Scenes/Group");
	}

	public void OnClick_Play()
	{
		SaveEditData();

		Main.EditPlayMode = true;

		Main.PlaySound = 0;
		SceneManager.LoadScene("Scenes/Game");
	}

	public void OnClick_PartsWindow()
	{
		int		cnt;

		Main.PlaySound = 0;

		ButtonTrash.GetComponent<Button>().enabled = false;
		ButtonBack.GetComponent<Button>().enabled = false;

		cnt = 1;
		Main.EditBlockCount = 0;
		foreach( Transform child in PartsObjectsEntry.GetComponentsInChildren<Transform>() )
		{
			if( child.name.Contains("Edit_Block") )
			{
				Main.EditBlockCount++;
			}
			cnt++;
		}

		if( Main.EditBlockCount == 0 )
		{
			ArrowBlockObj.GetComponent<SpriteRenderer>().enabled = true;
		}else{
			ArrowBlockObj.GetComponent<SpriteRenderer>().enabled = false;
		}

		if( cnt >= Main.EditPartsMax )
			return;

		EditManager.CurrentParts = null;
		PartsEditButtonOff();

		if( PartsWindow.transform.position.y < 0 )
		{
			PartsWindow.transform.position = PartsWindowPos;
		}else{
			PartsWindow.transform.position = new Vector3( PartsWindowPos.x, -1000, PartsWindowPos.z );
		}
	}

	public void OnClick_Delete()
	{
		if( Main.WindowCloseCount < 0.5f )
			return;

		Main.PlaySound = 0;
#if UNITY_ANDROID
		GameObject.Find("EditTrashWindow").transform.localPosition = new Vector3(  0, 0, -120.0f );
#else
		GameObject.Find("EditTrashWindow").transform.localPosition = new Vector3(  0, 0, 120.0f );
#endif
	}

	public void OnClick_ScaleBig()
	{
		if( EditManager.CurrentParts )
		{
			Main.PlaySound = 0;
			EditParts = EditManager.CurrentParts.GetComponent<EditParts>();

			Vector3		pos;
			
			pos = EditManager.CurrentParts.transform.localScale;
			pos.x += EditParts.SCALE * 0.1f;
			if( pos.x > EditParts.SCALE * 2 )
				pos.x = EditParts.SCALE * 2;
			
			EditManager.CurrentParts.transform.localScale = new Vector3( pos.x, pos.x, pos.x );
		}
	}

	public void OnClick_ScaleSmall()
	{
		if( EditManager.CurrentParts )
		{
			Main.PlaySound = 0;
			EditParts = EditManager.CurrentParts.GetComponent<EditParts>();

			Vector3		pos;
			
			pos = EditManager.CurrentParts.transform.localScale;
			pos.x -= EditParts.SCALE * 0.1f;
			if( pos.x < EditParts.SCALE * 0.5f )
				pos.x = EditParts.SCALE * 0.5f;
			
			EditManager.CurrentParts.transform.localScale = new Vector3( pos.x, pos.x, pos.x );
		}
	}

	public void OnClick_TurnL()
	{
		Main.PlaySound = 0;

		if( EditManager.CurrentParts )
		{
			Vector3		pos;

			EditParts = EditManager.CurrentParts.GetComponent<EditParts>();

			if( EditParts.TYPE == "PartsWheel" )
			{
				EditParts.VECTOR += 64;
				if( EditParts.VECTOR > 160 )
					EditParts.VECTOR =160;
			}else{
				pos = EditManager.CurrentParts.transform.eulerAngles;
				pos.z += 5;
				EditManager.CurrentParts.transform.eulerAngles = new Vector3( pos.x, pos.y, pos.z );
			}
		}
	}

	public void OnClick_TurnR()
	{
		Main.PlaySound = 0;

		if( EditManager.CurrentParts )
		{
			Vector3		pos;

			EditParts = EditManager.CurrentParts.GetComponent<EditParts>();

			if( EditParts.TYPE == "PartsWheel" )
			{
				EditParts.VECTOR -= 64;
				if( EditParts.VECTOR < -160 )
					EditParts.VECTOR =-160;
			}else{
				pos = EditManager.CurrentParts.transform.eulerAngles;
				pos.z -= 5;
				EditManager.CurrentParts.transform.eulerAngles = new Vector3( pos.x, pos.y, pos.z );
			}
		}
	}

	public void OnClick_Erace()
	{
		Main.PlaySound = 0;

		if( EditManager.CurrentParts )
		{
			ButtonScale_Big.GetComponent<Image>().enabled = false;
			ButtonScale_Small.GetComponent<Image>().enabled = false;
			ButtonScale_TurnL.GetComponent<Image>().enabled = false;
			ButtonScale_TurnR.GetComponent<Image>().enabled = false;
			ButtonErace.GetComponent<Image>().enabled = false;

			PartsEditButtonOff();
			Destroy(EditManager.CurrentParts);
			EditManager.CurrentParts = null;
		}
	}
}

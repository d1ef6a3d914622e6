using UnityEngine;
using UnityEngine.UI;

public class EditParts : MonoBehaviour
{
	private GameObject EditManagerObject;
	private EditManager	EditManager;

	private GameObject	PartsWindow;
	private Vector3		PartsWindowPos;

	private GameObject	ButtonScale_Big;
	private GameObject	ButtonScale_Small;
	private GameObject	ButtonScale_TurnL;
	private GameObject	ButtonScale_TurnR;
	private GameObject	ButtonErace;
	private GameObject	ButtonTrash;
	private GameObject	ButtonBack;
	
	private SpriteRenderer spRenderer;

	private	Rigidbody2D	rg;
	
	private string[]	PartsNameTmp;

	private string		PartsName;

	public	float		SCALE	= 10.0f;
			
	public	string		TYPE	= string.Empty;
	private	float		RotTime = 0.0f;
	
	private float		TouchOffsetX;
	private float		TouchOffsetY;

	public	float		VECTOR	= 0.0f;
	public	bool		forPartsWindow = true;
	private	Vector3		inputPos;

	// Use this for initialization
	void Start()
	{
		EditManagerObject	= GameObject.Find("EditManager");
		EditManager = EditManagerObject.GetComponent<EditManager>();

		PartsWindow = GameObject.Find("PartsWindow");
		PartsWindowPos = PartsWindow.transform.position;

		ButtonScale_Big		= GameObject.Find("ButtonScale_Big");
		ButtonScale_Small	= GameObject.Find("ButtonScale_Small");
		ButtonScale_TurnL	= GameObject.Find("ButtonScale_TurnL");
		ButtonScale_TurnR	= GameObject.Find("ButtonScale_TurnR");
		ButtonErace			= GameObject.Find("ButtonErace");
		ButtonTrash			= GameObject.Find("ButtonTrash");
		ButtonBack			= GameObject.Find("ButtonBack");

		inputPos	= GameObject.Find("NameInput").transform.position;

		PartsNameTmp = this.name.Split(new[] { '_', '(' });
		
		if (PartsNameTmp.Length > 1)
		{
			PartsName = PartsNameTmp[1];
		}else{
			PartsName = PartsNameTmp[0];
		}
		
		rg	= this.GetComponent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update()
	{
		if( forPartsWindow )
			return;
			
		if( EditManager.CurrentParts )
		{
			if( this.name != EditManager.CurrentParts.name && PartsName != "BgEdit" )
			{
				Vector3		pos;

				pos = this.transform.position;

				pos.z = 50.0f;
				this.transform.position = pos;
			}
		}else{
			spRenderer = this.GetComponent<SpriteRenderer>();
			Color pos = spRenderer.color;
			pos.a = 1;				
			spRenderer.color = pos;
		}

		if( TYPE == "PartsWheel" )
		{
			RotTime += Time.deltaTime;
			rg.MoveRotation( RotTime * VECTOR );
		}
	}
	
	void OnMouseDown() 
	{
		Vector3 objectPoint = this.transform.position;
		Vector3 objectPointInScreen = Camera.main.WorldToScreenPoint(this.transform.position);
		Vector3 mousePointInScreen	= new Vector3(Input.mousePosition.x, Input.mousePosition.y, objectPointInScreen.z);
		Vector3 mousePointInWorld = Camera.main.ScreenToWorldPoint(mousePointInScreen);
		TouchOffsetX = objectPoint.x - mousePointInWorld.x;
		TouchOffsetY = objectPoint.y - mousePointInWorld.y;
	}
	
	void OnMouseDrag()
	{
		Main.WindowCloseCount = 0.0f;

		PartsWindowPos = PartsWindow.transform.position;

		if( forPartsWindow == false && PartsWindowPos.y >= 0.0f )
			return;

		if( forPartsWindow && PartsName != "BallA" && PartsName != "BallB" )
		{
			GameObject parent = GameObject.Find("PartsObjects");
			this.transform.SetParent( parent.transform, false );
			this.transform.localScale = new Vector3( SCALE, SCALE, SCALE );
			PartsWindow.transform.position = new Vector3( PartsWindowPos.x, -1000, PartsWindowPos.z );

			PartsSpawn();
			forPartsWindow = false;

			this.name = this.name+"("+Main.PartsID+")";
			Main.PartsID++;
		}

		GameObject.Find("NameInput").transform.position = new Vector3( inputPos.x, 9999, inputPos.z );

		if( PartsName == "Block" )
		{
			ButtonScale_Big.GetComponent<Image>().enabled = false;
			ButtonScale_Small.GetComponent<Image>().enabled = false;
			ButtonScale_TurnL.GetComponent<Image>().enabled = true;
			ButtonScale_TurnR.GetComponent<Image>().enabled = true;
			ButtonErace.GetComponent<Image>().enabled = true;
			ButtonTrash.GetComponent<Button>().enabled = true;
			ButtonBack.GetComponent<Button>().enabled = true;
		}else if( PartsName == "BallA" || PartsName == "BallB" )
		{
			ButtonScale_Big.GetComponent<Image>().enabled = false;
			ButtonScale_Small.GetComponent<Image>().enabled = false;
			ButtonScale_TurnL.GetComponent<Image>().enabled = false;
			ButtonScale_TurnR.GetComponent<Image>().enabled = false;
			ButtonErace.GetComponent<Image>().enabled = false;
			ButtonTrash.GetComponent<Button>().enabled = true;
			ButtonBack.GetComponent<Button>().enabled = true;
		}else if( PartsName == "BgEdit" )
		{
			ButtonScale_Big.GetComponent<Image>().enabled = false;
			ButtonScale_Small.GetComponent<Image>().enabled = false;
			ButtonScale_TurnL.GetComponent<Image>().enabled = false;
			ButtonScale_TurnR.GetComponent<Image>().enabled = false;
			ButtonErace.GetComponent<Image>().enabled = false;
			ButtonTrash.GetComponent<Button>().enabled = true;
			ButtonBack.GetComponent<Button>().enabled = true;
		}else if( PartsName == "Spring" )
		{
			ButtonScale_Big.GetComponent<Image>().enabled = true;
			ButtonScale_Small.GetComponent<Image>().enabled = true;
			ButtonScale_TurnL.GetComponent<Image>().enabled = false;
			ButtonScale_TurnR.GetComponent<Image>().enabled = false;
			ButtonErace.GetComponent<Image>().enabled = true;
			ButtonTrash.GetComponent<Button>().enabled = true;
			ButtonBack.GetComponent<Button>().enabled = true;
		}else{
			ButtonScale_Big.GetComponent<Image>().enabled = true;
			ButtonScale_Small.GetComponent<Image>().enabled = true;
			ButtonScale_TurnL.GetComponent<Image>().enabled = true;
			ButtonScale_TurnR.GetComponent<Image>().enabled = true;
			ButtonErace.GetComponent<Image>().enabled = true;
			ButtonTrash.GetComponent<Button>().enabled = true;
			ButtonBack.GetComponent<Button>().enabled = true;
		}

		if( PartsName == "BgEdit" )
		{
			EditManager.CurrentParts = null;	
			GameObject.Find("NameInput").transform.position	= inputPos;
		}else{
			Vector3 objectPointInScreen = Camera.main.WorldToScreenPoint(this.transform.position);
			Vector3 mousePointInScreen	= new Vector3(Input.mousePosition.x, Input.mousePosition.y, objectPointInScreen.z);
			Vector3 mousePointInWorld = Camera.main.ScreenToWorldPoint(mousePointInScreen);
			mousePointInWorld.x += TouchOffsetX;
			mousePointInWorld.y += TouchOffsetY;
			mousePointInWorld.z = 10;

			if( mousePointInWorld.x > 46 )
				mousePointInWorld.x = 46;

			if( mousePointInWorld.x < -46 )
				mousePointInWorld.x = -46;

			if( mousePointInWorld.y > 79 )
				mousePointInWorld.y = 79;

			if( mousePointInWorld.y < (-30-33) )
				mousePointInWorld.y = (-30-33);

			this.transform.position = mousePointInWorld;

			EditManager.CurrentParts = this.gameObject;
		}

	}
	 
	public void PartsSpawn()
	{
#if UNITY_ANDROID
		Vector3 objectPointInScreen = Camera.main.WorldToScreenPoint( this.transform.position );
#else
		Vector3 objectPointInScreen = this.transform.position;
#endif
		Vector3 mousePointInScreen	= new Vector3(Input.mousePosition.x, Input.mousePosition.y, objectPointInScreen.z);
		Vector3 mousePointInWorld = Camera.main.ScreenToWorldPoint(mousePointInScreen);
		
		if( mousePointInWorld.x > 46 )
			mousePointInWorld.x = 46;
		
		if( mousePointInWorld.x < -46 )
			mousePointInWorld.x = -46;
		
		if( mousePointInWorld.y > 79 )
			mousePointInWorld.y = 79;
		
		if( mousePointInWorld.y < -63 )
			mousePointInWorld.y = -63;

		mousePointInWorld.z = 0;

		Vector3		pos;
		pos = this.transform.position;
		pos.z = 0;

		GameObject prefab = (GameObject)Resources.Load("Parts/xEdit/Edit_"+PartsName);
		GameObject obj = Instantiate( prefab, pos, prefab.transform.rotation );
		obj.name = "Edit_"+PartsName;
		EditManager.CurrentParts = obj;

		GameObject parent = GameObject.Find("PartsWindow");
		obj.transform.SetParent( parent.transform, false );
	}
}

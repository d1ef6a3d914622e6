/*
 * Rebuilds the editor stage from saved PlayerPrefs entries at scene start. Each frame it
 * highlights the selected part, shows a limit icon when the part count is full, and bobs a hint
 * arrow while no block exists. CurrentParts is the selection shared with EditParts and
 * EditButtons.
 */
using UnityEngine;
using UnityEngine.UI;


public class EditManager : MonoBehaviour
{
	public	GameObject		CurrentParts;

	private SpriteRenderer	spRenderer;
	private	float			alpha	= 0.0f;
	
	private string		partsName;
	private float		partsPosX;
	private float		partsPosY;
	private float		partsScale;
	private float		partsAngle;
	private	float		partsVector;

	private	GameObject		PartsObjectsEntry;
	private	Image			IconLimitOverImage;
	private GameObject		ArrowBlockObj;
	private Vector3			ArrowBlockPos;

	// Use this for initialization
	void Start()
	{
		Main.EditPlayMode = false;

		PartsObjectsEntry	= GameObject.Find("PartsObjects");
		IconLimitOverImage	=  GameObject.Find("IconLimitOver").GetComponent<Image>();
		
		ArrowBlockObj		=  GameObject.Find("ArrowBlock");
		ArrowBlockPos		= ArrowBlockObj.transform.localPosition;

		// Keys are numbered from 1, as SaveEditData writes them, and an empty name ends the list
		// because SaveEditData writes one after the last part.
		for( int i = 1; i < Main.EditPartsMax; i++ )
		{
			partsName = PlayerPrefs.GetString( "N:"+i);
			partsPosX = PlayerPrefs.GetFloat (  "X:"+i, 0.0f );
			partsPosY = PlayerPrefs.GetFloat (  "Y:"+i, 0.0f );
			partsScale = PlayerPrefs.GetFloat(  "S:"+i, 0.0f );
			partsAngle = PlayerPrefs.GetFloat(  "A:"+i, 0.0f );
			partsVector = PlayerPrefs.GetFloat( "V:"+i, 0.0f );

			// The balls already exist in the scene, so they are moved rather than created; other
			// parts are loaded from Resources and placed at z 10.
			if( partsName == "BallA" || partsName == "BallB" )
			{
				GameObject obj = GameObject.Find(partsName);
				obj.transform.position		= new Vector3( partsPosX, partsPosY, 5 );
				obj.transform.localScale	= new Vector3( partsScale, partsScale, partsScale );
				obj.transform.eulerAngles	= new Vector3( 0, 0, partsAngle );
			}else if( partsName != string.Empty ){
				
				GameObject prefab = Instantiate( (GameObject)Resources.Load( "Parts/xEdit/Edit_"+partsName ), new Vector3( partsPosX, partsPosY, 10 ), Quaternion.identity );
				prefab.transform.localScale	= new Vector3( partsScale, partsScale, partsScale );
				prefab.transform.eulerAngles = new Vector3( 0, 0, partsAngle );
				// The PartsID suffix keeps names unique, which EditParts relies on when it
				// compares its own name with the selection.
				prefab.name = "Edit_"+partsName+"("+Main.PartsID+")";
				Main.PartsID++;

				GameObject parent = GameObject.Find("PartsObjects");
				prefab.transform.SetParent( parent.transform, false );

				EditParts editParts = prefab.GetComponent<EditParts>();

				if( editParts.TYPE == "PartsWheel" )
				{
					editParts.VECTOR = partsVector;
				}

				editParts.forPartsWindow = false;

			}else{
				break;
			}
		}

		if( !Main.BgmPlaying && Main.SoundMute == 0 && Main.MusicMute == 0 )
		{
			BgmManager.Instance.Play("music");
			Main.BgmPlaying = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if( CurrentParts )
		{
			spRenderer = CurrentParts.GetComponent<SpriteRenderer>();
			Color pos = spRenderer.color;

			// The sine is mapped to 0..1 and then to an alpha of 0.6..1.0, so a sine of 0 gives
			// 0.8.
			pos.a = ( ( Mathf.Sin( Time.realtimeSinceStartup * 8 ) + 1 ) / 2 * 0.4f ) + 0.6f;
			spRenderer.color = pos;

			Vector3		z;
			
			z = CurrentParts.transform.position;
			z.z = 20.0f;
			CurrentParts.transform.position = z;
		}

		// The count includes PartsObjects itself, so three children give 5. OnClick_PartsWindow
		// counts the same way and refuses to open at this limit.
		int cnt = 1;
		foreach( Transform child in PartsObjectsEntry.GetComponentsInChildren<Transform>() )
		{
			cnt++;
		}

		if( cnt >= Main.EditPartsMax )
		{
			IconLimitOverImage.enabled = true;
		}else{
			IconLimitOverImage.enabled = false;
		}

		if( Main.EditBlockCount == 0 )
		{
			float temp;
			// The scale swings between 7.5 and 8.5, and the y offset swings by 2 either way around
			// the position stored in Start.
			temp = Mathf.Sin( Time.realtimeSinceStartup * 4 ) * 0.5f + 8.0f;
			ArrowBlockObj.transform.localScale = new Vector3( temp, temp, temp );

			float temp2;
			temp2 = Mathf.Sin( Time.realtimeSinceStartup * 4 ) * 2.0f;
			ArrowBlockObj.transform.localPosition = new Vector3( ArrowBlockPos.x, ArrowBlockPos.y + temp2, ArrowBlockPos.z );
		}
	}
}

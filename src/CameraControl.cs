/*
 * Fits the orthographic camera to the device's screen shape when the scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour {

	void Awake(){
		string DebugText = string.Empty;
		float org_developAspect = 0.5622189f;
		float developAspect     = org_developAspect;
		float deviceAspect      = (float)Screen.width / (float)Screen.height;
		// Screens near 0.75 or 0.625 width to height use that ratio as the design aspect, which
		// makes the scale 1 and leaves the camera unchanged.
		if(deviceAspect > 0.74f & deviceAspect < 0.76f){
			developAspect = 0.75f;
		}
		else if(deviceAspect > 0.62f & deviceAspect < 0.63f){
			developAspect = 0.625f;
		}
		// Dividing the size by the scale keeps the visible width the same as at the design aspect.
		// For example, a 1080 by 2340 screen gives 0.4615 and a scale of about 0.82, so the
		// orthographic size grows by about 1.22.
		float scale = deviceAspect / developAspect;
		// Debug text appears only when the debug flag is on and the DebugInfo text object exists.
		if(Main.DEBUG_FLAG && GameObject.Find("DebugInfo/Text")){
			DebugText += "Org developAspect = " + org_developAspect + "\n";
			DebugText += "New developAspect = " + developAspect     + "\n";
			DebugText += "\n";
			DebugText += "Screen.width  = " + Screen.width  + "\n";
			DebugText += "Screen.height = " + Screen.height + "\n";
			DebugText += "deviceAspect  = " + deviceAspect  + "\n";
			DebugText += "\n";
			DebugText += "scale             = " + scale             + "\n";
			DebugText += "\n";
			DebugText += "Main.AdsTimeMax     = " + Main.AdsTimeMax     + "\n";
			DebugText += "Main.AdsTimeMin     = " + Main.AdsTimeMin     + "\n";
			DebugText += "Main.AdsTimeJitan   = " + Main.AdsTimeJitan   + "\n";
			DebugText += "Main.AdsClearStage = " + Main.AdsClearStage + "\n";
			GameObject.Find("DebugInfo/Text").GetComponent<Text>().text = DebugText;
		}
		Camera camera = Camera.main;
		float oSize = camera.orthographicSize;
		float newSize = 1.0f / scale;
		camera.orthographicSize = oSize * newSize;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

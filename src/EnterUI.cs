using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-level controller that starts VR mode, asks the plugin for HTTP headers and hands back to
/// the 2D screen on a multi-touch or the viewer back button.
/// </summary>
public class EnterUI : MonoBehaviour {
	private float enterTime;
	private bool enterTimeStart;
	private bool multiTouch;
	// Use this for initialization
	void Start(){
		GvrViewer.Instance.VRModeEnabled = true;
		DataInstance.getInstance().basePlugin.requestHeaders ();
	}
	
	// Update is called once per frame
	void Update (){
		// Two or more simultaneous touches leave VR once, when they begin; a single tap is left to
		// gaze input.
		if(Input.touchCount > 1 && !multiTouch){
			Debug.Log("Touch");
			enterAndroid();
		}
		multiTouch = Input.touchCount > 1;
	}
	 void LateUpdate(){
		// State is refreshed here so BackButtonPressed reflects this frame before it is read.
		GvrViewer.Instance.UpdateState ();
		if (GvrViewer.Instance.BackButtonPressed) {
			enterAndroid ();
		}
    }
	void OnApplicationFocus(bool focusState){
	}
	void setOrientation(string res){
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	void enterAndroid(){
		DataInstance.getInstance().basePlugin.enter2D ();
	}
	void OnApplicationPause(bool pauseState){
		if (!pauseState)
		{
		}
	}
	/// <summary>
	/// Receives the header string from the native side and stores it for later WWW requests.
	/// </summary>
	void setHttpHeader(string headers){
		DataInstance.getInstance ().setHaders (headers);

	}
	
}

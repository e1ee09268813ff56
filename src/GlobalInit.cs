/*
 * Enables VR mode and asks the native plugin for headers at start, and hands the VR back button to
 * enter2D. It reloads scene 1 on return to the app when the scene that was left had build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalInit : MonoBehaviour {
	private bool mFocusState = true;
	// Use this for initialization
	void Start () {
		GvrViewer.Instance.VRModeEnabled = true;
		DataInstance.getInstance().basePlugin.requestHeaders ();
		Debug.Log ("GlobalInit Start");
	}
	
	void OnApplicationFocus(bool focusState){
		Debug.Log ("GlobalInit OnApplicationFocus:" + focusState);
		// mFocusState starts true, so only a focus gain after a loss counts. lastScene is set in
		// enterAndroid.
		if (!mFocusState && focusState && DataInstance.getInstance().lastScene == 2) {
			PlayerPrefs.SetInt("PreScene",SceneManager.GetActiveScene().buildIndex);
			SceneManager.LoadScene (1);
		}
		mFocusState = focusState;
	}
	void Update (){
		
	}
	void LateUpdate(){
		GvrViewer.Instance.UpdateState ();
		if (GvrViewer.Instance.BackButtonPressed) {
			enterAndroid ();
		}
	}
	public void enterAndroid(){
		int activeSceneIndex = SceneManager.GetActiveScene().buildIndex;
		DataInstance.getInstance ().lastScene = activeSceneIndex;
		DataInstance.getInstance().basePlugin.enter2D ();
	}
	void setHttpHeader(string headers){
		DataInstance.getInstance ().setHaders (headers);
	}
}

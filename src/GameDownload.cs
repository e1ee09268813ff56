using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Download or launch button; while a download runs, gaze input is ignored and the label animates
/// until the native side reports the package again.
/// </summary>
public class GameDownload : MonoBehaviour,GazeAction {
	public Text label;
	private bool displayOpen;
	private bool isDownloading;
	private float mTime;
	private Animator animator;
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		label.fontSize = 50;
	}
	
	// Update is called once per frame
	void Update () {
		if (isDownloading) {
			mTime += Time.deltaTime;
			// Cycles one, two, three dots a second apart; at 3 to 4 seconds mTime resets, so the
			// cycle length is about 3 seconds plus a frame.
			if (mTime - 1 < 0) {
				label.text = "下载中.";
			} else if (mTime - 2 < 0) {
				label.text = "下载中..";
			} else if (mTime - 3 < 0) {
				label.text = "下载中...";
			} else if (mTime - 4 < 0){
				mTime = 0;
			}
		}

	}
	public void requestDownloadInfo(){
		DataInstance.getInstance().basePlugin.requestDowndloadInfo ();
	}
	/// <summary>
	/// Called from the native side with the string "true" when the package is installed; any other
	/// value means download.
	/// </summary>
	void isDowndloaded(string res){
		Debug.Log ("isDownloaded = " + res);
		isDownloading = false;
		label.fontSize = 50;
		if (res == "true") {
			displayOpen = true;
			label.text = "启动";
		} else {
			displayOpen = false;
			label.text = "下载";
		}
	}
	public void onGazeExit(){
		// While downloading, the animator is left as is so the button does not react.
		if (isDownloading) {
			return;
		}
		animator.SetTrigger ("out");
	}
	public void onGazeSelected(){
		if (isDownloading) {
			return;
		}

		if (displayOpen) {
			DataInstance.getInstance().basePlugin.openApp();
		} else {
			DataInstance.getInstance().basePlugin.requestDownload();
			isDownloading = true;
			// Smaller font makes room for the longer "downloading" label.
			label.fontSize = 40;
		}
	}
	public void onGazeStart(){
		if (isDownloading) {
			return;
		}
		animator.SetTrigger ("in");
	}
}

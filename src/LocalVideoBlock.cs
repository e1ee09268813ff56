/*
 * One tile of the local video grid. LocalVideoList fills it through setVideoInfo, and gaze toggles
 * the Selected and UnSelected triggers. Selection passes the video's path to the native plugin's
 * playVideo.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalVideoBlock : MonoBehaviour,GazeAction {
	public Image image;
	public Text name;
	private LocalVideoInfo videoInfo;
	private Animator ani;
	// Use this for initialization
	void Start () {
		ani = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void setVideoInfo(LocalVideoInfo info){
		videoInfo = info;
		image.GetComponent<NetImage> ().setImage (info.image);
		name.text = info.name;
	}
	public void onGazeExit(){
		ani.SetTrigger ("UnSelected");
	}
	public void onGazeSelected(){
        DataInstance.getInstance().basePlugin.playVideo(videoInfo.path);
	}
	public void onGazeStart(){
		ani.SetTrigger ("Selected");
	}
}

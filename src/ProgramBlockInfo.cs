/*
 * One live-program tile. setProgramInfo fills the image, name and online count, and gaze toggles
 * the Animator triggers. Selection runs request, which asks the server for a play URL for the
 * program id and hands it to the native plugin's playVideo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class ProgramBlockInfo : MonoBehaviour,GazeAction {
	public Image image;
	public Image icon;
	public string apiAddress = "liveservice/program/requestrtmpurl.action";
	public Text name;
	public Text count;
	private ProgramInfo programInfo;
	private Animator ani;
	// Use this for initialization
	void Start () {
		ani = GetComponent<Animator> ();
	}
	
	private IEnumerator request()
	{
		// Uses the programInfo given to setProgramInfo, so that call must come before any
		// selection.
		string url = DataInstance.SERVER_ADDRESS + apiAddress + "?proid="+programInfo.id;
		WWW w = new WWW (url,null,DataInstance.getInstance().getHeaders());
		
		yield return w;
		if (w.error != null) {
			Debug.LogError("Error: " + w.error);
			yield break;
		}
		
		if(string.IsNullOrEmpty(w.text)){
			yield break;
		}
		
		JsonData result = JsonMapper.ToObject (w.text);
		int errorCode = (int)result["status"];
		if (errorCode != 0) {
			string msg = (string)result["msg"];
			Debug.LogError("http response error : " + errorCode + " reason: " + msg);
			yield break;
		}
		// On status 0 the data field is the URL itself as a string. Errors are only logged, and
		// nothing plays.
		string playURL = (string)result["data"];
		Debug.Log ("play url:" + playURL);
        DataInstance.getInstance().basePlugin.playVideo(playURL);
	}
	public void setProgramInfo(ProgramInfo info){
		programInfo = info;
		image.GetComponent<NetImage> ().setImage (info.image);
		name.text = info.name;
		count.text = info.onlines.ToString ();
	}
    public void onGazeExit()
    {
        ani.SetTrigger("UnSelected");
    }
    public void onGazeSelected()
    {
        StartCoroutine(request());
    }
    public void onGazeStart()
    {
        ani.SetTrigger("Selected");
    }
}

using UnityEngine;

/// <summary>
/// Bridge to the Android activity that hosts the player; its answers come back through
/// UnitySendMessage. The calls about a game pass what the activity needs of the current game.
/// </summary>
public class BasePlugin {
	private AndroidJavaObject getActivity(){
		return new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
	}
	public void requestHeaders(){
		getActivity ().Call ("requestHeaders");
	}
	public void enter2D(){
		getActivity ().Call ("enter2D");
	}
	public void requestDowndloadInfo(){
		getActivity ().Call ("requestDowndloadInfo", DataInstance.getInstance ().getCurrentGame ().packageName);
	}
	public void requestDownload(){
		GameInfo game = DataInstance.getInstance ().getCurrentGame ();
		getActivity ().Call ("requestDownload", game.androidURL, game.packageName);
	}
	public void openApp(){
		getActivity ().Call ("openApp", DataInstance.getInstance ().getCurrentGame ().packageName);
	}
	public void playVideo(string url){
		getActivity ().Call ("playVideo", url);
	}
	public void requestLocalVideoList(){
		getActivity ().Call ("requestLocalVideoList");
	}
}

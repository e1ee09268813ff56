/*
 * Steps the detail panel to the game after the current one. A selection starts one request at a
 * time and asks the server for a single-game page at the next position. It then makes the reply's
 * game current in DataInstance and has GameDetails redraw from it.
 */
using System.Collections;
using UnityEngine;
using LitJson;

public class NextGameDetail : MonoBehaviour,GazeAction {
	public GameDetails gd;
	// Use this for initialization
	public string apiAddress = "liveservice/game/querygamelist.action";
	public int countOnePage = 1;
	private Animator animator;
	/// <summary>
	/// Set while a request is in flight, so repeated selections don't start a second one.
	/// </summary>
	private bool isRequesting;
	void Start () {
		animator = GetComponent<Animator> ();
	}
	private IEnumerator request()
	{
		isRequesting = true;
		// With one game a page, page n holds the game at overall position n, which is the
		// numbering GameList gives to index. This holds only while countOnePage is 1.
		int index = DataInstance.getInstance ().getCurrentGame ().index + 1;
		string url = DataInstance.SERVER_ADDRESS + apiAddress +"?nums="+countOnePage+"&page="+index+"&sort=1&gametype=all";
		WWW www = new WWW(url,null,DataInstance.getInstance().getHeaders());
		yield return www;
		// Cleared right after the reply, so error and empty replies, which leave early, also free
		// the button.
		isRequesting = false;
		
		if(www.error != null){
			Debug.LogError("Error:" + www.error);
			yield break;
		}
		
		if (string.IsNullOrEmpty (www.text)) {
			yield break;
		}
        
		JsonData result = JsonMapper.ToObject (www.text);
		int errorCode = (int)result["status"];
		if (errorCode != 0) {
			string msg = (string)result["msg"];
			Debug.LogError("http response error : " + errorCode + " reason: " + msg);
			yield break;
		}
		JsonData games = result ["data"] ["games"];
		// Past the last game the array is empty and the details stay as they are.
		if (games.IsArray && games.Count > 0) {
			GameInfo info = new GameInfo();
			// Reads only the first entry.
			JsonData game = games[0];
			info.id = (string)game["_id"];
			info.name = (string)game["name"];
			info.image = (string)game["spic"];
			info.follows = (int) game["follows"];
			info.desc = (string) game["desc"];
			info.status = (int)game["status"];
			info.iosURL = (string)game["url_ios"];
			info.androidURL = (string)game["url_android"];
			info.download = (int)game["download"];
			info.packageName = (string)game["package_name"];
			info.type = (string)game["gametypename"];
			info.size = (string)game["size"];
			info.index = index; 
			// The current game has to be replaced first, because showDetails reads it back from
			// DataInstance.
			DataInstance.getInstance().setCurrentGame(info);
			gd.showDetails();	
		}
		isRequesting = false;
	}
    public void onGazeExit()
    {
        animator.SetTrigger("Leave");
    }
    public void onGazeSelected()
    {
        if (isRequesting)
        {
            return;
        }
        StartCoroutine (request ());
    }
    public void onGazeStart()
    {
        animator.SetTrigger("Enter");
    }
}

/*
 * Shows the remote game catalogue as a paged grid of three columns and slides its parent between
 * three positions. A request coroutine fetches one page, rebuilds the tiles through addGame and
 * resets the page count. prePage and nextPage change currentPage and fetch again. Gazing at the
 * list slides it forward, moves the video list and sends LocalVideoList away, and moveOut chooses
 * the slide back. Update animates whatever slide state holds.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameList : PageSelectInterface, GazeAction {

	public string apiAddress = "liveservice/game/querygamelist.action";
	public VideoList vl;
	public LocalVideoList lvl;
    public PreButton preButton;
    public NextButton nextButton;
    public Canvas floor;
    public Vector3 position1;
    public Vector3 position2;
    public Vector3 position3;

    /// <summary>
    /// Set in Start but never read.
    /// </summary>
    private Quaternion quaternion1;
    private Quaternion quaternion2;

    /// <summary>
    /// Slide in progress: 0 none, 1 toward position1, 2 toward position2, 3 toward position3.
    /// lastState keeps the finished one, starting at 2, and picks where the next slide starts.
    /// </summary>
    private int state = 0;
    private int lastState = 2;
    private float moveTime = 0;

    public Text pageText;
    public GameObject block;
    private int countOfPage = 1;
    private int currentPage = 1;
    public int countOnePage = 6;
    public Vector3 startPos = new Vector3(-380,150,0);
    private int index = 0;
    public int dis = 50;
    private List<GameObject>  GamesList = new List<GameObject>();

    bool mCurrentState;
    Animator animator;
	// Use this for initialization
	void Start () {
		StartCoroutine (request ());
        mCurrentState = false;
        floor.enabled = false;
        animator = GetComponentInParent<Animator>();
        quaternion2 = Quaternion.Euler(0, 327.9f, 0);
        quaternion1 = Quaternion.Euler(0, 317.64f, 0);
    }
	
	// Update is called once per frame
	void Update () {
        if (state == 0)
        {
            return;
        }
        moveTime += Time.deltaTime;
        Vector3 target;

        switch (state)
        {
            case 1:
                // Lerp clamps t to 1, so each slide takes half a second: at moveTime 0.25 the
                // parent is halfway, and from 0.5 on it sits on the target.
                target = Vector3.Lerp(position2, position1, moveTime * 2);
                break;
            case 2:
                if (lastState == 1)
                {
                    target = Vector3.Lerp(position1, position2, moveTime * 2);
                }
                else
                {
                    target = Vector3.Lerp(position3, position2, moveTime * 2);
                } break;
            case 3:
                target = Vector3.Lerp(position2, position3, moveTime * 2);
                break;
            default:
                return;

        }
        Debug.Log("last state = " + lastState + "   state="+state);
        transform.parent.position = target;
        // Past half a second the slide is done and its end becomes lastState.
        if (moveTime - 0.5 > 0)
        {
            lastState = state;
            state = 0;
        }

    }

	private void addGame(GameInfo info){
		// Column is index%3 and row is index/3. With startPos (-380,150,0) and dis 50, index 4
		// lands at x = -380 + 350 = -30, y = 150 - 250 = -100.
		float x = startPos.x + (index%3) * (300+dis);
		float y = startPos.y - (index / 3)*(200+dis);
		GameObject game = Instantiate(block,new Vector3(x,y,0),Quaternion.identity);
		GamesList.Add(game);
		game.transform.parent = gameObject.transform;
		// Outer columns are turned and pushed forward on z, while the middle column keeps a 359.69
		// degree turn and z 0.
		float z = 0;
		float ra = 359.69f;
		if (index % 3 == 0){
			ra = 359.0f;
			z = -3.98f;
		}
		if (index % 3 == 2) {
			ra = 0.57f;
			z = -1.06f;
        }
        
        game.transform.localRotation = Quaternion.Euler (0,ra,0);
        // Set after parenting, so x, y and z are taken relative to this list.
        game.transform.localPosition = new Vector3 (x,y,z);

        game.GetComponent<GameBlockInfo> ().setGameInfo (info);
		index ++;
	}
    void updatePageButton()
    {
        if (currentPage == 1)
        {
            preButton.disable();
        }
        else
        {
            preButton.enable();
        }

        if (currentPage == countOfPage)
        {
            nextButton.disable();
        }
        else
        {
            nextButton.enable();
        }
    }
    public override void prePage(){
		if (currentPage <= 1) {
			return;
		}
		currentPage --;
		pageText.text = currentPage.ToString () + "/" + countOfPage.ToString ();
		StartCoroutine (request ());
		updatePageButton();
	}
	public override void nextPage(){
		if (currentPage >= countOfPage) {
			return;
		}
		currentPage ++;
		pageText.text = currentPage.ToString () + "/" + countOfPage.ToString ();
		StartCoroutine (request ());
		updatePageButton();
	}

	public void back(){
	}
	private void clearGame(){
		for (int i = 0;i < GamesList.Count;i++) {
			GameObject game = GamesList[i];
			Destroy(game);
		}
		GamesList.Clear ();
		index = 0;
	}
	private IEnumerator request()
	{
		// The server does the paging: nums and page select the slice, so each page change costs a
		// request.
		string url = DataInstance.SERVER_ADDRESS + apiAddress +"?nums="+countOnePage+"&page="+currentPage+"&sort=1&gametype=all";
		WWW www = new WWW(url,null,DataInstance.getInstance().getHeaders());
		yield return www;
		
		if(www.error != null){
			Debug.LogError("Error:" + www.error);
			yield break;
		}
		
		if (string.IsNullOrEmpty (www.text)) {
			yield break;
		}

		// Old tiles are removed only once a non-empty reply arrives, so a network error keeps
		// them. A reply with a nonzero status is checked after this and leaves the grid empty.
		clearGame ();
        
		JsonData result = JsonMapper.ToObject (www.text);
		Debug.Log ("result: " + result.ToString());
		int errorCode = (int)result["status"];
		if (errorCode != 0) {
			string msg = (string)result["msg"];
			Debug.LogError("http response error : " + errorCode + " reason: " + msg);
			yield break;
		}
		int cnt = (int)result ["data"] ["cnt"];
		// Ceiling division: 13 games at 6 a page gives (13 + 5) / 6 = 3 pages; 0 games gives one
		// empty page.
		countOfPage = Mathf.Max (1, (cnt + countOnePage - 1) / countOnePage);
		pageText.text = currentPage.ToString () + "/" + countOfPage.ToString ();
		JsonData games = result ["data"] ["games"];
		if (games.IsArray) {
			// First overall position on this page, counting from 1. Page 2 at 6 a page gives 12 -
			// 5 = 7, so the games get 7 to 12, and NextGameDetail asks for index + 1.
			int currentIndex = currentPage*countOnePage-(countOnePage-1);
			for(int i = 0;i < games.Count;i++){
				JsonData game = games[i];
				GameInfo info = new GameInfo();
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
				info.index = currentIndex + i; 
				addGame(info);
			}
		}
	}
    public void moveOut()
    {
        // Maps where the last slide ended to the next one: from position1 or position3 back to
        // position2, and from position2 on to position3.
        switch (lastState)
        {
            case 1:
                state = 2;
                break;
            case 2:
                state = 3;
                break;
            case 3:
                state = 2;
                break;
        }
        mCurrentState = false;
        floor.enabled = false;
        moveTime = 0;
        Debug.Log("Game list move out. state=" + state);
    }
    public void onGazeStart()
    {
        // mCurrentState keeps repeated gaze from restarting the slide while the list is already in
        // front.
        if (!mCurrentState)
        {
            mCurrentState = true;
            floor.enabled = true;
            state = 1;
            moveTime = 0;
            Debug.Log("Game list move in");
            vl.move(3);
            lvl.moveOut();
        }
    }
    public void onGazeExit()
    {

    }
    public void onGazeSelected()
    {

    }
}

/*
 * Shows the videos reported by the native plugin as a paged grid of three columns and slides its
 * parent the same way GameList does. Start asks the plugin for the list, and
 * localVideoListResponse receives it as a JSON array, keeps every entry in videoList and draws the
 * current page. After that, paging only slices videoList in displayVideo, with no further request.
 * Gazing at the list brings it forward, moves the video list and sends GameList away.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class LocalVideoList : PageSelectInterface, GazeAction {
	public GameList gl;
	public VideoList vl;
    public PreButton preButton;
    public NextButton nextButton;
    public Canvas floor;
    public Vector3 position1;
    public Vector3 position2;
    public Vector3 position3;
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
	private List<GameObject> localBlockList = new List<GameObject> ();
	private List<LocalVideoInfo> videoList = new List<LocalVideoInfo>();
	bool mCurrentState;
	Animator animator;
	// Use this for initialization
	void Start () {
		mCurrentState = false;
		animator = GetComponentInParent<Animator>();
		floor.enabled = false;
		DataInstance.getInstance ().basePlugin.requestLocalVideoList ();
	}
	/// <summary>
	/// A reply that is not a JSON array is ignored and leaves the list as it was.
	/// </summary>
	void localVideoListResponse(string data){
		Debug.LogWarning ("localVideoListResponse");
		Debug.LogWarning (data);
		JsonData result = JsonMapper.ToObject (data);
		if (result.IsArray) {
			int cnt = result.Count;
			// Ceiling division: 7 videos at 6 a page gives 2 pages, and none gives one empty page.
			countOfPage = Mathf.Max (1, (cnt + countOnePage - 1) / countOnePage);
			// A reply with fewer pages moves to its last page.
			currentPage = Mathf.Min (currentPage, countOfPage);
			pageText.text = currentPage.ToString () + "/" + countOfPage.ToString ();
			// The reply replaces the whole list rather than adding to it.
			clearVideoList();
			Debug.LogWarning("count=" + cnt.ToString());
			for (int i=0;i<cnt;i++) {
				LocalVideoInfo info;
				info = new LocalVideoInfo();
				JsonData video = result[i];
				info.name = (string)video["displayName"];
				info.path = (string)video["path"];
				info.image = "file:///sdcard/cn.talteza.mvr/" + (string)video["title"]+".png";
				videoList.Add(info);
			}
			displayVideo();
			updatePageButton();
		}
	}
	private void clearVideoList(){
		videoList.Clear ();
	}
	private void displayVideo(){
		clearVideoBlock ();
		// Slice for the current page: page 2 at 6 a page covers videoList[6] to [11], and with 7
		// videos only [6] is drawn.
		int min = (currentPage - 1) * (countOnePage);
		for (int i = min; i < min + countOnePage && i < videoList.Count; i++) {
			addVideo (videoList [i]);
		}
	}
	void Update () {
        if (state == 0)
        {
            return;
        }
        moveTime += Time.deltaTime;
        Vector3 target;
        // Same slide states as GameList: 0 idle, 1 to position1, 2 to position2 from wherever
        // lastState left it, and 3 to position3. Each slide takes half a second because Lerp
        // clamps t at 1.
        switch (state)
        {
            case 1:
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
        transform.parent.position = target;
        if (moveTime - 0.5 > 0)
        {
            lastState = state;
            state = 0;
        }

    }

	private void addVideo(LocalVideoInfo info){
		Debug.Log (info);
	    // Grid slot from index: column index%3 and row index/3, so index 3 starts a second row at
	    // x = startPos.x, y = startPos.y - (200 + dis).
	    float x = startPos.x + (index%3) * (300+dis);
		float y = startPos.y - (index / 3)*(200+dis);
		GameObject video = Instantiate(block,new Vector3(x,y,0),Quaternion.identity);
		localBlockList.Add(video);
		video.transform.parent = gameObject.transform;
		float z = 0;
		// The middle column stays flat at z 0, and the two outer columns turn half a degree in
		// opposite directions and come forward by 1.58.
		float ra = 0;
		if (index % 3 == 0){
			ra = 359.5f;
			z = -1.58f;
		}
		if (index % 3 == 2) {
			ra = 0.5f;
			z = -1.58f;
		}
        
        video.transform.localRotation = Quaternion.Euler (0,ra,0);
        video.transform.localPosition = new Vector3 (x,y,z);

        video.GetComponent<LocalVideoBlock> ().setVideoInfo (info);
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
		// Page changes redraw from videoList without asking the plugin again.
		displayVideo ();
		updatePageButton();
	}
	public override void nextPage(){
		if (currentPage >= countOfPage) {
			return;
		}
		currentPage ++;
		pageText.text = currentPage.ToString () + "/" + countOfPage.ToString ();
		displayVideo ();
		updatePageButton();
	}

	private void clearVideoBlock(){
		for (int i = 0;i < localBlockList.Count;i++) {
			GameObject video = localBlockList[i];
			Destroy(video);
		}
		localBlockList.Clear ();
		// Resetting index restarts the layout at the top-left slot for the next page.
		index = 0;
	}
	public void moveOut()
	{
		// Same mapping as GameList.moveOut: after position1 or position3 the next slide goes to
		// position2, and after position2 it goes to position3.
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
		Debug.Log("local Video list move out. state=" + state);
	}
	public void onGazeStart()
	{
		if (!mCurrentState)
		{
			mCurrentState = true;
			floor.enabled = true;
			state = 1;
			moveTime = 0;
			Debug.Log("Game list move in");
			// Moves the video list with 1 where GameList passes 3, and sends the game list out, so
			// gazing at either list pushes the other back.
			vl.move(1);
			gl.moveOut();
		}
	}
	public void onGazeExit()
	{
		
	}
	public void onGazeSelected()
	{
		
	}
}

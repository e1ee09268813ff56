/*
 * Declares plain data structs for albums, games, local videos and programs, a few gaze and
 * controller interfaces, and the VideoList panel. VideoList fetches one page of an album's
 * programs from the server, lays them out as a three-column grid of instantiated blocks, and
 * supports previous and next paging. It also slides its parent between three preset positions,
 * either when move is called or when a gaze brings it back in. requestList sets the album id that
 * later paging requests reuse. The paging fields and the move state are shared by Update, move,
 * onGazeStart and the request coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public struct AlbumInfo
{
	public string id;
	public string name;
}
public struct GameInfo{
	public string id;
	public string name;
	public string desc;
	public string image;
	public string iosURL;
	public string androidURL;
	public string packageName;
	public int status;
	public int follows;
	public int download;
	public string size;
	public string type;
	public int index;
}
public struct LocalVideoInfo{
	public string name;
	public string image;
	public string path;
}
public struct ProgramInfo{
	public string id;
	public string name;
	public string desc;
	public string image;
	public string url;
	public int onlines;
	public int isFollow;
	public int collect;
}
public enum GvrConnectionState {
    Disconnected = 0,
    Scanning = 1,
    Connecting = 2,
    Connected = 3,
    Error = 4
}
/// A generic interface for gaze events.
public interface IGvrGazeResponder {
    void OnGazeEnter();
    void OnGazeExit();
    void OnGazeTrigger();
}
namespace Gvr.Internal
{
    /// Provides Controller data to the GVR C# API's.
	internal interface IControllerProvider {
	  void ReadState(ControllerState outState);
		void OnPause();
		void OnResume();
	}
}
public interface GazeAction
{
	void onGazeStart();
	void onGazeExit();
	void onGazeSelected();
}
public class VideoList : PageSelectInterface ,GazeAction{
	public GameList GameListPanel;
	public LocalVideoList LocalVideoPanel;
	public PreButton preButton;
	public NextButton nextButton;
	public Canvas floor;
	public Vector3 position1 ;
	public Vector3 position2;
	public Vector3 position3;
	/// <summary>
	/// Move state read by Update: 0 means idle, and 1, 2 and 3 slide toward position1, position2
	/// and position3.
	/// </summary>
	private int state;
	private float moveTime = 0;
	/// <summary>
	/// Records where the last slide ended, so a slide to position2 starts from position1 or
	/// position3.
	/// </summary>
	private int lastState = 2;
	private int countOfPage = 1;
	private int currentPage = 1;
	public Text pageText;
	public int countOnePage = 6;
	private List<GameObject> ProgramList = new List<GameObject>();
	public string apiAddress = "liveservice/catalogue/queryprogramlistbyalbumid.action";
	public GameObject block;
	public Vector3 startPos = new Vector3(-380, 150, 0);
	public int BlockGap = 50;
	private int index = 0;
	private string mCurrentID;
	private bool mCurrentState ;
	private Animator animator;
	void Start ()
	{
		mCurrentState = true;
		floor.enabled = true;
		animator = GetComponentInParent<Animator>();

	}
	/// <summary>
	/// The lerp factor moveTime*2 reaches 1 after 0.5 seconds; for example, at 0.25 seconds the
	/// parent sits halfway between the two positions.
	/// </summary>
	void Update ()
	{
		if (state == 0) {
			return;
		}
		moveTime += Time.deltaTime;
		Vector3 target;
		switch (state) {
		case 1:
			target = Vector3.Lerp (position2, position1, moveTime*2);
			break;
		case 2:
			if(lastState == 1){
				target = Vector3.Lerp (position1, position2, moveTime*2);
			}else{
				target = Vector3.Lerp (position3, position2, moveTime*2);
			}
			break;
		case 3:
			target = Vector3.Lerp (position2, position3, moveTime*2);
			break;
		default:
			return;		
		}
		transform.parent.position = target;
		// Once half a second has passed, the slide ends and its target is recorded in lastState.
		if (moveTime - 0.5 > 0) {
			lastState = state;
			state = 0;
		}
	}
	/// <summary>
	/// The running index picks the grid cell: column index%3, row index/3. With the default values,
	/// index 4 gives x = -380 + 1*350 = -30 and y = 150 - 1*250 = -100. The left and right columns
	/// are turned half a degree and pulled to z -1.58.
	/// </summary>
	private void addProgram(ProgramInfo info)
    {
		Debug.Log(info);
		float x = startPos.x + (index % 3) * (300 + BlockGap);
		float y = startPos.y - (index / 3) * (200 + BlockGap);
		GameObject program = Instantiate (block, new Vector3 (x,y,0),Quaternion.identity);
		ProgramList.Add (program);
		program.transform.parent = gameObject.transform;

		float z = 0;float ra=0;
		if(index %3 == 0){
			ra = 359.5f;z=-1.58f;
		}
		if(index %3 == 2){
			ra = 0.5f;z=-1.58f;
		}
		program.transform.localRotation = Quaternion.Euler(new Vector3(0,ra,0));
		// Applied after parenting, so the grid coordinates are relative to this panel rather than
		// to the world.
		program.transform.localPosition = new Vector3(x,y,z);

		program.GetComponent<ProgramBlockInfo> ().setProgramInfo (info);
		index ++;
	}
	/// <summary>
	/// With a single page, both buttons end up disabled.
	/// </summary>
	void updatePageButton(){
		if (currentPage == 1) {
			preButton.disable ();
		} else {
			preButton.enable ();
		}

		if (currentPage == countOfPage) {
			nextButton.disable ();
		} else {
			nextButton.enable ();
		}
	}
	public override void prePage(){

		if (currentPage <= 1) {
			return;
		}
		currentPage--;
		// The page label changes at once, before the new results arrive.
		pageText.text = currentPage.ToString()+ "/" + countOfPage.ToString();
		StartCoroutine(request());
		updatePageButton ();
	}
	public override void nextPage(){
		if (currentPage >= countOfPage) {
			return;
		}
		currentPage++;
		pageText.text = currentPage.ToString()+ "/" + countOfPage.ToString();
		StartCoroutine(request());
		updatePageButton ();
	}

	public void back(){
	}

	public void requestList(string id)
	{
		// Later calls to prePage and nextPage reuse this id.
		mCurrentID = id;
		currentPage = 1;
		StartCoroutine (request ());
	}
	/// <summary>
	/// Resetting index makes the next block land in the top-left cell.
	/// </summary>
	private void clearProgram(){
		for (int i = 0; i < ProgramList.Count; i++) {
			GameObject program = ProgramList [i];
			Destroy (program);
		}
		ProgramList.Clear ();
		index = 0;
	}
	IEnumerator request(){
		string url = DataInstance.SERVER_ADDRESS + apiAddress + "?nums=" + countOnePage + "&page=" + currentPage + "&sort=1&albumid=" +  mCurrentID ;
		WWW www = new WWW (url,null,DataInstance.getInstance().getHeaders());
		yield return www;
		if (www.error != null)
		{
			Debug.LogError("Error:" +www.error);
			yield break;
		}
		if (string.IsNullOrEmpty (www.text)) {
			yield break;
		}
		// A transport error or an empty body returns before this point, so the previous page stays
		// visible. A nonzero status is checked afterwards, so in that case the grid is left empty.
		clearProgram ();
		JsonData result = JsonMapper.ToObject (www.text);
		Debug.Log ("result: " + result.ToString());
		int errorCode = (int)result ["status"];
		if (errorCode != 0) {
			string msg = (string)result ["msg"];
			Debug.LogError ("http response error : " + errorCode + " reason: " + msg);
			yield break;
		}
		int cnt = (int)result ["data"] ["cnt"];
		// This is a ceiling division with a minimum of one page. For example, cnt 13 with 6 per
		// page gives (13+5)/6 = 3, and cnt 0 gives 1.
		countOfPage = Mathf.Max (1, (cnt + countOnePage - 1) / countOnePage);
		pageText.text = currentPage.ToString()+ "/" + countOfPage.ToString();
		JsonData programs = result ["data"] ["programs"];
		// If programs is not an array, no blocks are added.
		if (programs.IsArray) {
			for (int i = 0; i < programs.Count; i ++) {
				JsonData program = programs [i];

				ProgramInfo info;
				info.id         = (string)program ["_id"];
				info.name       = (string)program ["name"];
				info.image      = (string)program ["spic"];
				info.onlines    = (int)program ["onlines"];
				info.desc       = (string)program ["desc"];
				info.isFollow   = (int)program ["isfollow"];
				info.url        = (string)program ["url"];
				info.collect    = (int)program ["collect"];
				addProgram (info);
			}
		} 
	}
	/// <summary>
	/// Clearing mCurrentState lets a later gaze start slide the panel back in.
	/// </summary>
	public void move(int s)
	{
		mCurrentState = false;
		floor.enabled = false;
		state = s;
		moveTime = 0;
		Debug.Log ("Video list move out. state ="+state.ToString());
	}
	/// <summary>
	/// This acts only while the panel is moved out. It slides the panel to position2 from the side
	/// recorded in lastState and moves both other panels out.
	/// </summary>
	public void onGazeStart()
    {
		if (!mCurrentState) {
			Debug.Log ("Video list move in");
			mCurrentState = true;
			floor.enabled = true;
			state = 2;
			moveTime = 0;
			GameListPanel.moveOut ();
			LocalVideoPanel.moveOut ();
		}
	}
	public void onGazeExit()
	{
	}
	public void onGazeSelected(){
	}
} 

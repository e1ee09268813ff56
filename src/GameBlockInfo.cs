/*
 * One tile of the game grid. GameList fills it through setGameInfo, and gaze enter and exit fire
 * the Animator's Selected and UnSelected triggers. Selection makes the tile's game current and
 * changes scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameBlockInfo : MonoBehaviour,GazeAction {
	public Image image;
	public Image icon;

	public Text name;
	public Text count;
	private GameInfo gameInfo;
	private Animator ani;
	// Use this for initialization
	void Start () {
		ani = GetComponent<Animator> ();
	}
	
	public void setGameInfo(GameInfo info){
		gameInfo = info;
		image.GetComponent<NetImage> ().setImage (info.image);
		name.text = info.name;
		count.text = info.follows.ToString ();
	}
	public void onGazeExit(){
		ani.SetTrigger ("UnSelected");
	}
	/// <summary>
	/// Stores the game so that getCurrentGame returns it, which is where GameDetails.showDetails
	/// reads it.
	/// </summary>
	public void onGazeSelected(){
		DataInstance.getInstance ().setCurrentGame (gameInfo);
		
		PlayerPrefs.SetInt("PreScene",SceneManager.GetActiveScene().buildIndex);
		SceneManager.LoadScene (2);
	}
	public void onGazeStart(){
		ani.SetTrigger ("Selected");
	}
}

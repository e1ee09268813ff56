/*
 * Fills the detail panel from the game stored in DataInstance, on Start and again whenever
 * NextGameDetail makes another game current.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDetails : MonoBehaviour {
	public Image image;
	public Text gameName;
	public Text gameSize;
	public Text gameType;
	public Text gameDesc;
	public Text gameFollows;
	public Button gameDownload;

	private GameInfo currentGame;
	// Use this for initialization
	void Start () {
		showDetails ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void showDetails(){
		currentGame = DataInstance.getInstance().getCurrentGame();
		image.GetComponent<NetImage> ().setImage (currentGame.image);
		gameName.text = currentGame.name;
		gameDesc.text = currentGame.desc;
		gameSize.text = currentGame.size;
		gameType.text = currentGame.type;
		gameFollows.text = currentGame.follows.ToString ();
		// Refreshes the download button for the game just shown, since that game may differ from
		// the one at the last call.
		gameDownload.GetComponent<GameDownload> ().requestDownloadInfo ();
	}
}

// The two scenes that the scripts load by build index, built in code from the project's own
// components and wired as the scene files would be.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Registers both scenes and loads scene 1; its behaviours start with the next frame.
	/// </summary>
	public static void start(){
		Engine.register (1, carousel);
		Engine.register (2, details);
		SceneManager.LoadScene (1);
		Engine.frame ();
	}
	/// <summary>
	/// Scene 1: the game list on the left, the album's programs in front and the local videos on the
	/// right; each list slides its panel between its three positions.
	/// </summary>
	static void carousel(){
		new GameObject ("Main").AddComponent<EnterUI> ();
		Vector3 front = new Vector3 (0, 0, 0);
		Vector3 left = new Vector3 (-1000, 0, 300);
		Vector3 right = new Vector3 (1000, 0, 300);
		GameList gl = panel<GameList> ("GamePanel", "GameList", tile<GameBlockInfo> ("GameBlock", true), front, left, left + left);
		VideoList vl = panel<VideoList> ("VideoPanel", "VideoList", tile<ProgramBlockInfo> ("ProgramBlock", true), left, front, right);
		LocalVideoList lvl = panel<LocalVideoList> ("LocalVideoPanel", "LocalVideoList", tile<LocalVideoBlock> ("LocalVideoBlock", false), front, right, right + right);
		gl.vl = vl;
		gl.lvl = lvl;
		vl.GameListPanel = gl;
		vl.LocalVideoPanel = lvl;
		lvl.gl = gl;
		lvl.vl = vl;
	}
	/// <summary>
	/// Scene 2: the details of DataInstance's current game, its download button, the next game and
	/// the like counter.
	/// </summary>
	static void details(){
		new GameObject ("Main").AddComponent<GlobalInit> ();
		GameObject panel = new GameObject ("GameDetails");
		GameDetails gd = panel.AddComponent<GameDetails> ();
		gd.image = image (panel, "Image");
		gd.gameName = text (panel, "Name");
		gd.gameSize = text (panel, "Size");
		gd.gameType = text (panel, "Type");
		gd.gameDesc = text (panel, "Desc");
		gd.gameFollows = text (panel, "Follows");
		GameObject download = child (panel, "GameDownload");
		gd.gameDownload = download.AddComponent<Button> ();
		download.AddComponent<GameDownload> ().label = text (download, "Label");
		download.AddComponent<Animator> ();
		GameObject next = new GameObject ("NextGameDetail");
		next.AddComponent<NextGameDetail> ().gd = gd;
		next.AddComponent<Animator> ();
		GameObject like = new GameObject ("Like");
		like.AddComponent<Like> ().count = text (like, "Count");
		child (like, "Particles").AddComponent<ParticleSystem> ();
	}
	static T panel<T>(string panelName, string listName, GameObject block, Vector3 position1, Vector3 position2, Vector3 position3) where T : PageSelectInterface, new(){
		GameObject panel = new GameObject (panelName);
		panel.transform.position = position2;
		T list = child (panel, listName).AddComponent<T> ();
		// The three lists have the same fields but no common type that holds them.
		dynamic fields = list;
		fields.position1 = position1;
		fields.position2 = position2;
		fields.position3 = position3;
		fields.floor = child (panel, "Floor").AddComponent<Canvas> ();
		fields.pageText = text (panel, "Page");
		fields.preButton = button<PreButton> (panel, list, "<");
		fields.nextButton = button<NextButton> (panel, list, ">");
		fields.block = block;
		return list;
	}
	static T button<T>(GameObject panel, PageSelectInterface list, string label) where T : Component, new(){
		GameObject obj = child (panel, typeof(T).Name);
		obj.AddComponent<Animator> ();
		T button = obj.AddComponent<T> ();
		dynamic fields = button;
		fields.text = text (obj, "Text");
		fields.text.text = label;
		fields.pageSelect = list;
		return button;
	}
	/// <summary>
	/// A tile prefab, kept out of the scene: the lists fill its clones.
	/// </summary>
	static GameObject tile<T>(string name, bool counted) where T : Component, new(){
		GameObject obj = new GameObject (name);
		Engine.prefab (obj);
		obj.AddComponent<Animator> ();
		dynamic fields = obj.AddComponent<T> ();
		fields.image = image (obj, "Image");
		fields.name = text (obj, "Name");
		if (counted) {
			fields.icon = child (obj, "Icon").AddComponent<Image> ();
			fields.count = text (obj, "Count");
		}
		return obj;
	}
	static GameObject child(GameObject parent, string name){
		GameObject obj = new GameObject (name);
		obj.transform.parent = parent.transform;
		return obj;
	}
	static Text text(GameObject parent, string name){
		return child (parent, name).AddComponent<Text> ();
	}
	static Image image(GameObject parent, string name){
		GameObject obj = child (parent, name);
		obj.AddComponent<NetImage> ();
		return obj.AddComponent<Image> ();
	}
}

// The viewer's part: one command a line moves the gaze, presses the trigger or the back button,
// touches the screen, changes focus or passes on a message from the native side, then runs a frame.
using System;
using System.Globalization;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Commands {
	private GazeAction gazed;

	public void run(string line){
		string[] words = line.Split (' ', 4, StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words [0]) {
		case "look":
			GazeAction left = gazedNow ();
			if (left != null) {
				Engine.post (left.onGazeExit);
			}
			GameObject target = find (words [1]);
			gazed = target == null ? null : target.GetComponent<GazeAction> ();
			if (gazed != null) {
				Engine.post (gazed.onGazeStart);
			}
			break;
		case "click":
			if (gazedNow () != null) {
				Engine.post (gazed.onGazeSelected);
			}
			break;
		case "back":
			GvrViewer.Instance.pressBack ();
			break;
		case "touch":
			Input.touchCount = int.Parse (words [1]);
			break;
		case "focus":
			Engine.focus (words [1] == "on");
			break;
		case "send":
			UnityPlayer.UnitySendMessage (words [1], words [2], words.Length > 3 ? words [3] : "");
			break;
		case "wait":
			Engine.run (float.Parse (words [1], CultureInfo.InvariantCulture));
			return;
		case "show":
			break;
		default:
			Console.WriteLine ("commands: look PATH, click, back, touch N, focus on|off, send OBJECT METHOD [ARG], wait SECONDS, show");
			return;
		}
		Engine.frame ();
		Input.touchCount = 0;
		if (words [0] == "show") {
			show ();
		}
	}
	/// <summary>
	/// Object names from a root joined by '/'; a number picks a child by its index.
	/// </summary>
	public static GameObject find(string path){
		string[] names = path.Split ('/');
		GameObject obj = Engine.scene ().Find (g => g.transform.parent == null && g.name == names [0]);
		for (int i = 1; obj != null && i < names.Length; i++) {
			Transform t = obj.transform;
			obj = null;
			for (int c = 0; c < t.childCount; c++) {
				if (t.GetChild (c).gameObject.name == names [i] || c.ToString () == names [i]) {
					obj = t.GetChild (c).gameObject;
				}
			}
		}
		return obj;
	}
	/// <summary>
	/// The gazed object, while it is still in the active scene.
	/// </summary>
	private GazeAction gazedNow(){
		return gazed != null && Engine.scene ().Contains (((Component)gazed).gameObject) ? gazed : null;
	}
	private void show(){
		Console.WriteLine ("scene " + SceneManager.GetActiveScene ().buildIndex + ", screen " + Screen.orientation);
		foreach (GameObject obj in Engine.scene ()) {
			string path = pathOf (obj);
			if (obj.transform.parent == null) {
				Console.WriteLine (path + " at " + obj.transform.position);
			}
			Text text = obj.GetComponent<Text> ();
			if (text != null) {
				Console.WriteLine (path + ": \"" + text.text + "\"" + (text.color.Equals (Color.gray) ? " (grey)" : ""));
			}
			Image image = obj.GetComponent<Image> ();
			if (image != null) {
				Console.WriteLine (path + ": image " + (image.sprite == null ? "none" : image.sprite.rect.width + "x" + image.sprite.rect.height));
			}
			Canvas canvas = obj.GetComponent<Canvas> ();
			if (canvas != null) {
				Console.WriteLine (path + ": " + (canvas.enabled ? "on" : "off"));
			}
			Animator animator = obj.GetComponent<Animator> ();
			if (animator != null && animator.lastTrigger != null) {
				Console.WriteLine (path + ": " + animator.lastTrigger);
			}
		}
	}
	/// <summary>
	/// Names a child by its index where its siblings share its name, as tiles do.
	/// </summary>
	private static string pathOf(GameObject obj){
		Transform parent = obj.transform.parent;
		if (parent == null) {
			return obj.name;
		}
		int same = 0;
		int index = 0;
		for (int c = 0; c < parent.childCount; c++) {
			GameObject sibling = parent.GetChild (c).gameObject;
			same += sibling.name == obj.name ? 1 : 0;
			index = sibling == obj ? c : index;
		}
		return pathOf (parent.gameObject) + "/" + (same > 1 ? index.ToString () : obj.name);
	}
}

using System.Collections.Generic;
using LitJson;

/// <summary>
/// Singleton shared by both scenes: the server address, the plugin, the HTTP headers from the native
/// side and the game whose details are shown.
/// </summary>
public class DataInstance {
	/// <summary>
	/// Prefix of every API path, ending in '/'.
	/// </summary>
	public static string SERVER_ADDRESS = "http://localhost:8080/";
	private static DataInstance instance;
	public BasePlugin basePlugin = new BasePlugin ();
	/// <summary>
	/// Scene that was active when VR was left; GlobalInit reads it when focus comes back.
	/// </summary>
	public int lastScene;
	private Dictionary<string,string> headers = new Dictionary<string, string> ();
	private GameInfo currentGame;

	public static DataInstance getInstance(){
		if (instance == null) {
			instance = new DataInstance ();
		}
		return instance;
	}
	/// <summary>
	/// Takes a JSON object of header names and values; they go out with every later WWW request.
	/// </summary>
	public void setHaders(string json){
		JsonData result = JsonMapper.ToObject (json);
		Dictionary<string,string> parsed = new Dictionary<string, string> ();
		foreach (string key in result.Keys) {
			parsed [key] = result [key].ToString ();
		}
		headers = parsed;
	}
	public Dictionary<string,string> getHeaders(){
		return headers;
	}
	public void setCurrentGame(GameInfo info){
		currentGame = info;
	}
	public GameInfo getCurrentGame(){
		return currentGame;
	}
}

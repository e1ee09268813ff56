// The host's part: starts the catalogue server and the device's stand-ins, loads scene 1 and runs
// one command a line from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using Android;
using com.unity3d.player;
using LiveService;

public class Program {
	/// <summary>
	/// Arguments: the catalogue's data file, the folder of the device's videos.
	/// </summary>
	public static void Main(string[] args){
		string catalogue = args.Length > 0 ? args [0] : Path.Combine (AppContext.BaseDirectory, "LiveService", "catalogue.json");
		new CatalogueServer (DataInstance.SERVER_ADDRESS, catalogue).start ();
		Dictionary<string,string> headers = new Dictionary<string,string> ();
		headers ["deviceid"] = Environment.MachineName;
		UnityPlayer.currentActivity = new PlayerActivity (args.Length > 1 ? args [1] : null, Directory.CreateTempSubdirectory ("apps").FullName, headers);
		Scenes.start ();
		Commands commands = new Commands ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				commands.run (line);
			} catch (Exception e) {
				Console.WriteLine (e.Message);
			}
		}
	}
}

// Stand-in for the Android activity that hosts the VR player on the device, which cannot run here.
// It answers the scripts through UnitySendMessage, as the real one does, from its own folders: the
// videos on the device and the installed apps (a file <package>.apk each). Each thing it does on the
// device is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using com.unity3d.player;
using LitJson;
using UnityEngine;

namespace Android {
	public class PlayerActivity {
		private static HttpClient client = new HttpClient ();
		private static string[] videoTypes = { ".mp4", ".mkv", ".avi", ".mov", ".3gp", ".webm" };
		private string videosFolder;
		private string appsFolder;
		private Dictionary<string,string> headers;

		/// <summary>
		/// videosFolder may be null: the device has no videos.
		/// </summary>
		public PlayerActivity(string videosFolder, string appsFolder, Dictionary<string,string> headers){
			this.videosFolder = videosFolder;
			this.appsFolder = appsFolder;
			this.headers = headers;
		}
		public void requestHeaders(){
			UnityPlayer.UnitySendMessage ("Main", "setHttpHeader", JsonMapper.ToJson (headers));
		}
		public void requestDowndloadInfo(string packageName){
			UnityPlayer.UnitySendMessage ("GameDownload", "isDowndloaded", File.Exists (apk (packageName)) ? "true" : "false");
		}
		public void requestDownload(string url, string packageName){
			Console.WriteLine ("device: downloading " + url);
			Task.Run (async () => {
				try {
					byte[] data = await client.GetByteArrayAsync (url);
					File.WriteAllBytes (apk (packageName), data);
					Console.WriteLine ("device: installed " + packageName);
				} catch (Exception e) {
					Console.WriteLine ("device: download of " + packageName + " failed: " + e.Message);
				}
			});
		}
		public void openApp(string packageName){
			Console.WriteLine ("device: opening " + packageName);
		}
		public void playVideo(string url){
			Console.WriteLine ("device: playing " + url);
		}
		public void requestLocalVideoList(){
			List<Dictionary<string,string>> videos = new List<Dictionary<string,string>> ();
			string[] files = videosFolder == null ? new string[0] : Directory.GetFiles (videosFolder);
			Array.Sort (files);
			foreach (string file in files) {
				if (Array.IndexOf (videoTypes, Path.GetExtension (file).ToLowerInvariant ()) >= 0) {
					Dictionary<string,string> video = new Dictionary<string,string> ();
					video ["displayName"] = Path.GetFileName (file);
					video ["path"] = Path.GetFullPath (file);
					video ["title"] = Path.GetFileNameWithoutExtension (file);
					videos.Add (video);
				}
			}
			UnityPlayer.UnitySendMessage ("LocalVideoList", "localVideoListResponse", JsonMapper.ToJson (videos));
		}
		/// <summary>
		/// The 2D activity comes to the front, so the VR player loses focus.
		/// </summary>
		public void enter2D(){
			Console.WriteLine ("device: 2D screen");
			Engine.focus (false);
		}
		private string apk(string packageName){
			return Path.Combine (appsFolder, packageName + ".apk");
		}
	}
}

// Stand-in for the catalogue server, which cannot be had here: an HttpListener that answers the
// scripts' three APIs from a JSON data file, read again for each request, and serves the files
// beside this stand-in (art and downloads) under files/. It prints each request with its headers.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace LiveService {
	public class CatalogueServer {
		private HttpListener listener = new HttpListener ();
		private string address;
		private string dataFile;
		private string filesFolder = Path.Combine (AppContext.BaseDirectory, "LiveService", "files");

		/// <summary>
		/// address is the server's prefix, ending in '/'; relative urls in the data file are
		/// answered as absolute ones on it.
		/// </summary>
		public CatalogueServer(string address, string dataFile){
			this.address = address;
			this.dataFile = dataFile;
			listener.Prefixes.Add (address);
		}
		public void start(){
			listener.Start ();
			new Thread (serve) { IsBackground = true }.Start ();
		}
		private void serve(){
			while (true) {
				HttpListenerContext context = listener.GetContext ();
				try {
					answer (context.Request, context.Response);
				} catch (Exception e) {
					context.Response.StatusCode = 500;
					Console.WriteLine ("server: " + e.Message);
				}
				context.Response.Close ();
			}
		}
		private void answer(HttpListenerRequest request, HttpListenerResponse response){
			string line = "server: " + request.Url.PathAndQuery;
			foreach (string key in request.Headers.AllKeys) {
				line += " | " + key + ": " + request.Headers [key];
			}
			Console.WriteLine (line);
			string path = request.Url.AbsolutePath.Substring (new Uri (address).AbsolutePath.Length);
			NameValueCollection query = request.QueryString;
			string file = Path.Combine (filesFolder, Path.GetFileName (path));
			if (path.StartsWith ("files/") && File.Exists (file)) {
				response.OutputStream.Write (File.ReadAllBytes (file));
				return;
			}
			JsonData catalogue = JsonMapper.ToObject (File.ReadAllText (dataFile));
			JsonData result = new JsonData ();
			result ["status"] = 0;
			result ["msg"] = "";
			if (path == "liveservice/game/querygamelist.action") {
				result ["data"] = page (catalogue ["games"], "games", query);
			} else if (path == "liveservice/catalogue/queryprogramlistbyalbumid.action") {
				JsonData albums = catalogue ["albums"];
				result ["data"] = page (albums.ContainsKey (query ["albumid"]) ? albums [query ["albumid"]] : JsonMapper.ToObject ("[]"), "programs", query);
			} else if (path == "liveservice/program/requestrtmpurl.action") {
				foreach (string album in catalogue ["albums"].Keys) {
					JsonData programs = catalogue ["albums"] [album];
					for (int i = 0; i < programs.Count; i++) {
						if ((string)programs [i] ["_id"] == query ["proid"]) {
							result ["data"] = programs [i] ["url"];
						}
					}
				}
				if (!result.ContainsKey ("data")) {
					result ["status"] = 1;
					result ["msg"] = "no program " + query ["proid"];
				}
			} else {
				response.StatusCode = 404;
				return;
			}
			response.ContentType = "application/json";
			response.OutputStream.Write (Encoding.UTF8.GetBytes (result.ToJson ()));
		}
		/// <summary>
		/// The page-th page (1-based) of nums items, with the count of all of them.
		/// </summary>
		private JsonData page(JsonData items, string name, NameValueCollection query){
			int nums = int.Parse (query ["nums"]);
			int page = int.Parse (query ["page"]);
			JsonData list = JsonMapper.ToObject ("[]");
			for (int i = Math.Max (0, (page - 1) * nums); i < page * nums && i < items.Count; i++) {
				JsonData item = items [i];
				foreach (string key in new string[] { "spic", "url_android" }) {
					if (item.ContainsKey (key) && (string)item [key] != "") {
						item [key] = address + (string)item [key];
					}
				}
				list.Add (item);
			}
			JsonData data = new JsonData ();
			data ["cnt"] = items.Count;
			data [name] = list;
			return data;
		}
	}
}

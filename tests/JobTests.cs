/*
 * Runs the app's scenes end to end against a local catalogue server and checks what the screens
 * show and what the device is told to do. Each test calls start first, which builds the device
 * activity, clears the captured console and starts the scenes. Steps then go through Commands as
 * text lines such as look, click, wait and send, run in the order given. Results are read back by
 * finding objects by slash-separated path and reading their component fields, or by searching the
 * captured standard output. The console writers, the server address and the scene state are static
 * and shared by all tests, so the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android;
using com.unity3d.player;
using LiveService;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job run as the start runs it: the catalogue server on a free loopback port with the tests'
/// own data, the device on temporary folders, the example's scenes and commands.
/// </summary>
public class JobTests {
	/// <summary>
	/// Captures standard output, where the tests look for printed request lines and the device's
	/// messages; start clears it, so each test sees only its own run.
	/// </summary>
	private static StringWriter output = new StringWriter ();
	/// <summary>
	/// Captures standard error, where the Debug stub writes; one test checks that it holds no
	/// exception text.
	/// </summary>
	private static StringWriter log = new StringWriter ();
	/// <summary>
	/// The body that the fake listener thread sends back for every request; the test changes it
	/// between steps.
	/// </summary>
	private static string fakeBody;
	/// <summary>
	/// Each test gets its own instance, so the installed-apps folder, the video folder and the
	/// device id are fresh for every test.
	/// </summary>
	private string apps = Directory.CreateTempSubdirectory ().FullName;
	private string videos = Directory.CreateTempSubdirectory ().FullName;
	private string deviceId = Guid.NewGuid ().ToString ();
	private Commands c = new Commands ();

	/// <summary>
	/// Runs once, before any test, so one catalogue server on one port serves all of them.
	/// </summary>
	static JobTests(){
		DataInstance.SERVER_ADDRESS = freeAddress ();
		new CatalogueServer (DataInstance.SERVER_ADDRESS, Path.Combine (AppContext.BaseDirectory, "catalogue.json")).start ();
		Console.SetOut (TextWriter.Synchronized (output));
		Console.SetError (TextWriter.Synchronized (log));
		// The test thread sleeps between frames, so requests get threads of their own.
		ThreadPool.SetMinThreads (16, 16);
	}
	/// <summary>
	/// Binding to port 0 makes the system pick a free port, which is read and then released for the
	/// server to take; the trailing slash is what HttpListener prefixes require.
	/// </summary>
	private static string freeAddress(){
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		return "http://localhost:" + port + "/";
	}
	/// <summary>
	/// The files are written empty into the video folder before the activity is built, so the local
	/// list can find them when the scenes start.
	/// </summary>
	private void start(params string[] files){
		foreach (string file in files) {
			File.WriteAllText (Path.Combine (videos, file), "");
		}
		Dictionary<string,string> headers = new Dictionary<string,string> ();
		headers ["deviceid"] = deviceId;
		UnityPlayer.currentActivity = new PlayerActivity (videos, apps, headers);
		// Clearing before Scenes.start keeps everything printed from this run's startup on, and
		// drops the last test's output.
		output.GetStringBuilder ().Clear ();
		log.GetStringBuilder ().Clear ();
		Scenes.start ();
		// The first requests of a run are slow to come back, so the start waits for the first tile's image.
		for (int i = 0; i < 50 && (tiles ("GamePanel/GameList") == 0 || at<Image> ("GamePanel/GameList/0/Image").sprite == null); i++) {
			run ("wait 0.1");
		}
	}
	/// <summary>
	/// Lines run in the given order, so "look X" followed by "click" clicks on X.
	/// </summary>
	private void run(params string[] lines){
		foreach (string line in lines) {
			c.run (line);
		}
	}
	private static T at<T>(string path){
		return Commands.find (path).GetComponent<T> ();
	}
	private static string text(string path){
		return at<Text> (path).text;
	}
	private static int tiles(string list){
		return Commands.find (list).transform.childCount;
	}
	private static Vector3 position(string panel){
		return Commands.find (panel).transform.position;
	}
	private static string printed(){
		return output.ToString ();
	}
	/// <summary>
	/// Gazes at the tile with that index in the game list and clicks it, then waits 0.5 for the
	/// details to open.
	/// </summary>
	private void openDetails(int tile){
		start ();
		run ("look GamePanel/GameList/" + tile, "click", "wait 0.5");
	}

	[Fact]
	public void headersFromTheDeviceGoOutWithTheNextRequest(){
		start ();
		Assert.Equal (deviceId, DataInstance.getInstance ().getHeaders () ["deviceid"]);
		run ("look GamePanel/NextButton", "click", "wait 0.3");
		// Since "." does not match a newline, the pattern needs the page-2 query and the device id
		// on the same printed line.
		Assert.Matches ("page=2&sort=1&gametype=all .*deviceid: " + deviceId, printed ());
	}

	[Fact]
	public void catalogueShowsTheFirstPage(){
		start ();
		// Six tiles per page with "1/2" fits the seven games that the paging test finds: six on
		// page one, G7 alone on page two.
		Assert.Equal (6, tiles ("GamePanel/GameList"));
		Assert.Equal ("G1", text ("GamePanel/GameList/0/Name"));
		Assert.Equal ("61", text ("GamePanel/GameList/5/Count"));
		Assert.Equal ("1/2", text ("GamePanel/Page"));
	}

	[Fact]
	public void pagingStopsAtTheEndsAndGreysTheButton(){
		// Seven files give the local list two pages as well, with g.mp4 alone on the second.
		start ("a.mp4", "b.mp4", "c.mp4", "d.mp4", "e.mp4", "f.mp4", "g.mp4");
		run ("send VideoList requestList 1", "wait 0.3");
		foreach (string[] list in new string[][] { new string[] { "GamePanel", "GameList", "G7" }, new string[] { "VideoPanel", "VideoList", "P7" }, new string[] { "LocalVideoPanel", "LocalVideoList", "g.mp4" } }) {
			string panel = list [0] + "/";
			// The second click lands on the last page, where it must leave the page at 2/2.
			run ("look " + panel + "NextButton", "click", "wait 0.3", "click", "wait 0.3");
			Assert.Equal ("2/2", text (panel + "Page"));
			Assert.Equal (list [2], text (panel + list [1] + "/0/Name"));
			Assert.Equal (1, tiles (panel + list [1]));
			Assert.Equal (Color.gray, at<Text> (panel + "NextButton/Text").color);
			run ("look " + panel + "PreButton", "click", "wait 0.3", "click", "wait 0.3");
			Assert.Equal ("1/2", text (panel + "Page"));
			Assert.Equal (6, tiles (panel + list [1]));
			Assert.Equal (Color.gray, at<Text> (panel + "PreButton/Text").color);
			Assert.Equal (Color.white, at<Text> (panel + "NextButton/Text").color);
		}
	}

	[Fact]
	public void gazingAtAPanelSlidesItToTheFront(){
		start ();
		run ("look GamePanel/GameList", "wait 0.6");
		// After 0.6 the slide has finished: the gazed panel sits at the origin and each other
		// panel is 1000 along x and 300 along z further per step, so VideoPanel, one step to the
		// right, is at (1000, 0, 300).
		Assert.Equal (new Vector3 (0, 0, 0), position ("GamePanel"));
		Assert.Equal (new Vector3 (1000, 0, 300), position ("VideoPanel"));
		Assert.Equal (new Vector3 (2000, 0, 600), position ("LocalVideoPanel"));
		Assert.True (at<Canvas> ("GamePanel/Floor").enabled);
		Assert.False (at<Canvas> ("VideoPanel/Floor").enabled);
		Assert.False (at<Canvas> ("LocalVideoPanel/Floor").enabled);
		run ("look VideoPanel/VideoList", "wait 0.6");
		Assert.Equal (new Vector3 (0, 0, 0), position ("VideoPanel"));
		Assert.Equal (new Vector3 (-1000, 0, 300), position ("GamePanel"));
		Assert.False (at<Canvas> ("GamePanel/Floor").enabled);
		Assert.True (at<Canvas> ("VideoPanel/Floor").enabled);
	}

	[Fact]
	public void gazeStartAndExitTriggerTheAnimations(){
		start ();
		// No wait is needed, since the triggers are checked right after the gaze moves.
		run ("look GamePanel/GameList/2");
		Assert.Equal ("Selected", at<Animator> ("GamePanel/GameList/2").lastTrigger);
		run ("look GamePanel/NextButton");
		Assert.Equal ("UnSelected", at<Animator> ("GamePanel/GameList/2").lastTrigger);
		Assert.Equal ("Enter", at<Animator> ("GamePanel/NextButton").lastTrigger);
		run ("look Main");
		Assert.Equal ("Leave", at<Animator> ("GamePanel/NextButton").lastTrigger);
	}

	[Fact]
	public void selectingATileOpensItsDetails(){
		openDetails (1);
		// Build index 2 holds the details; the back test expects index 1 after leaving them.
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
		Assert.Equal ("G2", text ("GameDetails/Name"));
		Assert.Equal ("D2", text ("GameDetails/Desc"));
		Assert.Equal ("2M", text ("GameDetails/Size"));
		Assert.Equal ("T2", text ("GameDetails/Type"));
		Assert.Equal ("21", text ("GameDetails/Follows"));
		// The Texture2D stub takes its size from the PNG header, so a width of 300 means a real
		// PNG arrived for the picture.
		Assert.Equal (300, at<Image> ("GameDetails/Image").sprite.rect.width);
	}

	[Fact]
	public void aGameIsDownloadedThenLaunched(){
		openDetails (1);
		// The label reads 下载 before the install, starts with 下载中 after the click, and reads 启动
		// once the package is installed.
		Assert.Equal ("下载", text ("GameDetails/GameDownload/Label"));
		run ("look GameDetails/GameDownload", "click", "wait 0.5", "look Like");
		Assert.StartsWith ("下载中", text ("GameDetails/GameDownload/Label"));
		Assert.Equal ("in", at<Animator> ("GameDetails/GameDownload").lastTrigger);
		Assert.Contains ("device: installed pkg.g2", printed ());
		run ("look NextGameDetail", "click", "wait 0.5");
		Assert.Equal ("下载", text ("GameDetails/GameDownload/Label"));
		run ("look GameDetails/GameDownload", "click", "wait 0.5");
		Assert.Contains ("device: installed pkg.g3", printed ());
		// Back and focus return to the list; reopening tile 1 must now show the launch label, as
		// pkg.g2 was installed earlier in this test.
		run ("back", "focus on", "wait 0.5", "look GamePanel/GameList/1", "click", "wait 0.5");
		Assert.Equal ("启动", text ("GameDetails/GameDownload/Label"));
		run ("look GameDetails/GameDownload", "click");
		Assert.Contains ("device: opening pkg.g2", printed ());
	}

	[Fact]
	public void nextGameShowsTheFollowingOneWithItsPackageAndStopsAtTheLast(){
		// An apk named after G7's package is put in the apps folder first, so G7 is shown as
		// installed; tile 5 is G6, whose next game is the last one.
		File.WriteAllText (Path.Combine (apps, "pkg.g7.apk"), "");
		openDetails (5);
		run ("look NextGameDetail", "click", "wait 0.5");
		Assert.Equal ("G7", text ("GameDetails/Name"));
		Assert.Equal ("启动", text ("GameDetails/GameDownload/Label"));
		// Clicking next on the last game asks for item 8 of 7; the name must stay G7 and no
		// exception may be logged.
		run ("click", "wait 0.5");
		Assert.Contains ("nums=1&page=8", printed ());
		Assert.Equal ("G7", text ("GameDetails/Name"));
		Assert.DoesNotContain ("Exception", log.ToString ());
	}

	[Fact]
	public void likeAddsOneAndPlaysTheParticles(){
		openDetails (0);
		run ("look Like", "click", "click");
		Assert.Equal ("2", text ("Like/Count"));
		Assert.True (at<ParticleSystem> ("Like/Particles").isPlaying);
	}

	[Fact]
	public void anAlbumShowsItsProgramsAndAnEmptyOneAPage(){
		start ();
		// Album 1 is requested by sending the message straight to VideoList, as the host does.
		run ("send VideoList requestList 1", "wait 0.3");
		Assert.Equal ("P1", text ("VideoPanel/VideoList/0/Name"));
		Assert.Equal ("6", text ("VideoPanel/VideoList/5/Count"));
		Assert.Equal ("1/2", text ("VideoPanel/Page"));
		// Album 9 is asked for while page 2 is shown; the empty answer must give no tiles and
		// reset the page text to 1/1.
		run ("look VideoPanel/NextButton", "click", "wait 0.3", "send VideoList requestList 9", "wait 0.3");
		Assert.Equal (0, tiles ("VideoPanel/VideoList"));
		Assert.Equal ("1/1", text ("VideoPanel/Page"));
	}

	[Fact]
	public void aLiveProgramPlaysTheUrlThatTheServerGives(){
		start ();
		run ("send VideoList requestList 1", "wait 0.3", "look VideoPanel/VideoList/2", "click", "wait 0.3");
		Assert.Contains ("device: playing rtmp://localhost/p3", printed ());
	}

	[Fact]
	public void localVideosShowAndPlayTheirPath(){
		// Of these four files the text file is left out and the rest are sorted by name, so index
		// 0 is a.mkv and index 1 is b.mp4.
		start ("b.mp4", "a.mkv", "c.avi", "notes.txt");
		Assert.Equal (3, tiles ("LocalVideoPanel/LocalVideoList"));
		Assert.Equal ("a.mkv", text ("LocalVideoPanel/LocalVideoList/0/Name"));
		run ("look LocalVideoPanel/LocalVideoList/1", "click");
		Assert.Contains ("device: playing " + Path.Combine (videos, "b.mp4"), printed ());
	}

	[Fact]
	public void backButtonAndTwoFingersLeaveVr(){
		start ();
		// Back and a two-finger touch each leave VR, but a single finger does not, so two messages
		// are expected.
		run ("back", "touch 2", "touch 1");
		// Splitting on the message gives one more piece than it has matches, so subtracting 1
		// counts the messages.
		Assert.Equal (2, printed ().Split ("device: 2D screen").Length - 1);
		run ("look GamePanel/GameList/0", "click", "wait 0.3", "back", "focus on", "wait 0.1");
		Assert.Equal (3, printed ().Split ("device: 2D screen").Length - 1);
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void orientationTurnsToLandscapeLeft(){
		start ();
		// The argument 1 matches LandscapeLeft, the second value of the enum.
		run ("send Main setOrientation 1");
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	[Fact]
	public void imagesLoadAtThePngSizeRetryAndSkipEmptyUrls(){
		start ();
		Assert.Equal (200, at<Image> ("GamePanel/GameList/0/Image").sprite.rect.height);
		run ("look GamePanel/NextButton", "click", "wait 0.3");
		// On page two the first tile's sprite must be null.
		Assert.Null (at<Image> ("GamePanel/GameList/0/Image").sprite);
		string png = Path.Combine (apps, "late.png");
		// The file does not exist yet, so the first load fails; once it is copied, the next try
		// within 0.2 must show it.
		at<NetImage> ("GamePanel/GameList/0/Image").setImage ("file://" + png);
		run ("wait 0.2");
		Assert.Null (at<Image> ("GamePanel/GameList/0/Image").sprite);
		File.Copy (Path.Combine (AppContext.BaseDirectory, "LiveService", "files", "blank.png"), png);
		run ("wait 0.2");
		Assert.Equal (300, at<Image> ("GamePanel/GameList/0/Image").sprite.rect.width);
		// A slow picture that a newer one replaced is not shown when it comes back at last.
		TcpListener slow = new TcpListener (IPAddress.Loopback, 0);
		slow.Start ();
		at<NetImage> ("GamePanel/GameList/0/Image").setImage ("http://localhost:" + ((IPEndPoint)slow.LocalEndpoint).Port + "/old.png");
		run ("wait 0.1");
		at<NetImage> ("GamePanel/GameList/0/Image").setImage ("file://" + png);
		run ("wait 0.2");
		using (Socket client = slow.AcceptSocket ()) {
			// The one-byte body "x" is no PNG, so it would give the stub's 8x8 texture; the width
			// of 300 checked afterwards shows it was not used.
			client.Send (System.Text.Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: 1\r\nConnection: close\r\n\r\nx"));
			run ("wait 0.2");
		}
		Assert.Equal (300, at<Image> ("GamePanel/GameList/0/Image").sprite.rect.width);
	}

	[Fact]
	public void anUnknownProgramPlaysNothing(){
		start ();
		run ("send VideoList requestList 1", "wait 0.3");
		// The program id is one the server does not know and the image is empty; clicking must
		// still send the request with proid=p99.
		ProgramInfo info = new ProgramInfo ();
		info.id = "p99";
		info.image = "";
		at<ProgramBlockInfo> ("VideoPanel/VideoList/0").setProgramInfo (info);
		run ("look VideoPanel/VideoList/0", "click", "wait 0.3");
		Assert.Contains ("proid=p99", printed ());
		Assert.DoesNotContain ("device: playing", printed ());
	}

	[Fact]
	public void aLocalVideoAnswerThatIsNoArrayChangesNothing(){
		start ("a.mp4");
		// An object instead of an array must leave the one tile and the page text as they were.
		run ("send LocalVideoList localVideoListResponse {\"a\":1}");
		Assert.Equal ("a.mp4", text ("LocalVideoPanel/LocalVideoList/0/Name"));
		Assert.Equal ("1/1", text ("LocalVideoPanel/Page"));
	}

	[Fact]
	public void anEmptyAnswerKeepsTheTilesAndAnErrorStatusClearsThem(){
		start ();
		run ("send VideoList requestList 1", "wait 0.3");
		string server = DataInstance.SERVER_ADDRESS;
		// Requests are moved to a listener that answers every request with fakeBody; the finally
		// block restores the address for later tests.
		HttpListener fake = new HttpListener ();
		DataInstance.SERVER_ADDRESS = freeAddress ();
		fake.Prefixes.Add (DataInstance.SERVER_ADDRESS);
		fake.Start ();
		new Thread (() => {
			while (true) {
				HttpListenerResponse response = fake.GetContext ().Response;
				response.OutputStream.Write (System.Text.Encoding.UTF8.GetBytes (fakeBody));
				response.Close ();
			}
		}) { IsBackground = true }.Start ();
		try {
			fakeBody = "";
			// The game click and the album request both go out before the 0.3 wait, so both
			// answers come from the fake listener.
			run ("look GamePanel/NextButton", "click", "send VideoList requestList 1", "wait 0.3");
			Assert.Equal (6, tiles ("GamePanel/GameList"));
			Assert.Equal (6, tiles ("VideoPanel/VideoList"));
			fakeBody = "{\"status\":3,\"msg\":\"down\"}";
			run ("look GamePanel/PreButton", "click", "send VideoList requestList 1", "wait 0.3");
			// An answer with an error status must clear both lists, while the empty answer before
			// it kept six tiles in each.
			Assert.Equal (0, tiles ("GamePanel/GameList"));
			Assert.Equal (0, tiles ("VideoPanel/VideoList"));
		} finally {
			DataInstance.SERVER_ADDRESS = server;
		}
	}
}

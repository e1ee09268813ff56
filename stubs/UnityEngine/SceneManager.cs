// Stand-in for Unity's scene management, which cannot run here: scenes are built by the host's
// builders, one for each build index.
namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		internal static int active;
		internal static int pending = -1;
		public static Scene GetActiveScene(){
			Scene scene = new Scene ();
			scene.buildIndex = active;
			return scene;
		}
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex){
			pending = sceneBuildIndex;
		}
	}
}

// Stand-in for the Unity engine's player loop, which cannot run here: the part that a host drives
// to build scenes, run frames and pass on the device's events.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> roots = new List<GameObject> ();
		internal static List<Object> destroying = new List<Object> ();
		private static List<KeyValuePair<MonoBehaviour,IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour,IEnumerator>> ();
		private static ConcurrentQueue<Action> queue = new ConcurrentQueue<Action> ();
		private static Dictionary<int,Action> builders = new Dictionary<int,Action> ();

		/// <summary>
		/// The builder makes the objects of the scene with that build index when it is loaded.
		/// </summary>
		public static void register(int buildIndex, Action builder){
			builders [buildIndex] = builder;
		}
		/// <summary>
		/// Keeps the object out of the scene: it gets no Start or Update, its clones do.
		/// </summary>
		public static void prefab(GameObject obj){
			obj.prefab = true;
		}
		/// <summary>
		/// Runs at the start of the next frame, as the device's events and messages do.
		/// </summary>
		public static void post(Action action){
			queue.Enqueue (action);
		}
		public static void focus(bool hasFocus){
			post (() => {
				foreach (MonoBehaviour b in behaviours ()) {
					call (b, "OnApplicationFocus", hasFocus);
				}
			});
		}
		/// <summary>
		/// The objects of the active scene, each before its children.
		/// </summary>
		public static List<GameObject> scene(){
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject root in roots.ToArray ()) {
				if (root.transform.parent == null && !root.prefab) {
					addTree (root, list);
				}
			}
			return list;
		}
		private static void addTree(GameObject obj, List<GameObject> list){
			list.Add (obj);
			foreach (Transform child in obj.transform.children) {
				addTree (child.gameObject, list);
			}
		}
		private static List<MonoBehaviour> behaviours(){
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject obj in scene ()) {
				foreach (Component c in obj.components) {
					if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) {
						list.Add ((MonoBehaviour)c);
					}
				}
			}
			return list;
		}
		/// <summary>
		/// One frame: queued events, Start once before a behaviour's first Update, Update, the
		/// coroutines that can go on, LateUpdate, then Destroy and a pending LoadScene, which call
		/// OnDestroy on what they remove.
		/// </summary>
		public static void frame(){
			Action action;
			while (queue.TryDequeue (out action)) {
				run (action);
			}
			List<MonoBehaviour> list = behaviours ();
			foreach (MonoBehaviour b in list) {
				if (!b.started) {
					b.started = true;
					call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in list) {
				call (b, "Update");
			}
			foreach (KeyValuePair<MonoBehaviour,IEnumerator> r in routines.ToArray ()) {
				WWW www = r.Value.Current as WWW;
				if (www == null || www.isDone) {
					routines.Remove (r);
					if (inScene (r.Key.gameObject)) {
						step (r.Key, r.Value);
					}
				}
			}
			foreach (MonoBehaviour b in list) {
				call (b, "LateUpdate");
			}
			Object[] removed = destroying.ToArray ();
			destroying.Clear ();
			foreach (Object obj in removed) {
				GameObject g = obj as GameObject;
				if (g != null) {
					List<GameObject> tree = new List<GameObject> ();
					addTree (g, tree);
					destroyed (tree);
					g.transform.parent = null;
					roots.Remove (g);
				}
			}
			if (SceneManager.pending >= 0) {
				destroyed (scene ());
				roots.Clear ();
				routines.Clear ();
				SceneManager.active = SceneManager.pending;
				SceneManager.pending = -1;
				builders [SceneManager.active] ();
			}
		}
		/// <summary>
		/// Runs that time of frames at the fixed deltaTime, paced in real time.
		/// </summary>
		public static void run(float seconds){
			Stopwatch clock = Stopwatch.StartNew ();
			for (int i = 1; i <= Math.Ceiling (seconds / Time.deltaTime); i++) {
				frame ();
				Thread.Sleep (Math.Max (0, (int)(i * Time.deltaTime * 1000 - clock.ElapsedMilliseconds)));
			}
		}
		private static void destroyed(List<GameObject> objects){
			foreach (GameObject obj in objects) {
				foreach (Component c in obj.components) {
					call (c, "OnDestroy");
				}
			}
		}
		private static bool inScene(GameObject obj){
			Transform t = obj.transform;
			while (t.parent != null) {
				t = t.parent;
			}
			return roots.Contains (t.gameObject) && !t.gameObject.prefab;
		}
		internal static void step(MonoBehaviour owner, IEnumerator routine){
			run (() => {
				if (routine.MoveNext ()) {
					routines.Add (new KeyValuePair<MonoBehaviour,IEnumerator> (owner, routine));
				}
			});
		}
		/// <summary>
		/// Calls the component's method of that name, private ones too; false when it has none. What
		/// the script throws is logged and the frame goes on.
		/// </summary>
		internal static bool call(Component c, string method, params object[] args){
			MethodInfo m = c.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) {
				return false;
			}
			run (() => m.Invoke (c, m.GetParameters ().Length == 0 ? null : args));
			return true;
		}
		private static void run(Action action){
			try {
				action ();
			} catch (Exception e) {
				Debug.LogError (e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}
}

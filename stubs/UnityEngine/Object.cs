// Stand-in for the Unity engine, which cannot run here: objects, components and the
// hierarchy, with only the members that the scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Clones the object with its children and components; fields that pointed into the
		/// original point at the clone's own parts.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation){
			Dictionary<object,object> map = new Dictionary<object,object> ();
			GameObject clone = original.copy (map);
			clone.name = original.name + "(Clone)";
			foreach (object part in map.Values) {
				for (System.Type t = part.GetType (); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue (part);
						if (value != null && map.ContainsKey (value)) {
							f.SetValue (part, map [value]);
						}
					}
				}
			}
			clone.transform.position = position;
			clone.transform.localRotation = rotation;
			return clone;
		}
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj){
			Engine.destroying.Add (obj);
		}
		internal Object shallowCopy(){
			return (Object)MemberwiseClone ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform {
			get { return gameObject.transform; }
		}
		public T GetComponent<T>(){
			return gameObject.GetComponent<T> ();
		}
		public T GetComponentInParent<T>(){
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null) {
					return c;
				}
			}
			return default(T);
		}
		public T GetComponentInChildren<T>(){
			T c = GetComponent<T> ();
			for (int i = 0; c == null && i < transform.childCount; i++) {
				c = transform.GetChild (i).GetComponentInChildren<T> ();
			}
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		/// <summary>
		/// Runs the routine to its first yield; a yielded WWW resumes it when the request is done,
		/// anything else in the next frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine){
			Engine.step (this, routine);
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool prefab;

		public GameObject(string name){
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			Engine.roots.Add (this);
		}
		public T AddComponent<T>() where T : Component, new(){
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}
		public T GetComponent<T>(){
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}
		/// <summary>
		/// Calls the method of that name, private ones too, on every component of this object.
		/// </summary>
		public void SendMessage(string methodName, object value){
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				received |= Engine.call (c, methodName, value);
			}
			if (!received) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}
		public static GameObject Find(string name){
			return Engine.scene ().Find (g => g.name == name);
		}
		internal GameObject copy(Dictionary<object,object> map){
			GameObject clone = new GameObject (name);
			map [this] = clone;
			map [transform] = clone.transform;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localRotation = transform.localRotation;
			foreach (Component c in components) {
				Component k = (Component)c.shallowCopy ();
				k.gameObject = clone;
				clone.components.Add (k);
				map [c] = k;
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy (map).transform.parent = clone.transform;
			}
			return clone;
		}
	}

	public class Transform : Component {
		private Transform mParent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return mParent; }
			set {
				if (mParent != null) {
					mParent.children.Remove (this);
				}
				mParent = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}
		public Vector3 position {
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}
		public int childCount {
			get { return children.Count; }
		}
		public Transform GetChild(int index){
			return children [index];
		}
	}
}

// Stand-in for the Unity engine, which cannot run here: the values, static services and plain
// components that the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b){
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString(){
			return "(" + x.ToString ("F1") + ", " + y.ToString ("F1") + ", " + z.ToString ("F1") + ")";
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity = new Quaternion ();
		public static Quaternion Euler(float x, float y, float z){
			return Euler (new Vector3 (x, y, z));
		}
		public static Quaternion Euler(Vector3 euler){
			Quaternion q = new Quaternion ();
			q.eulerAngles = euler;
			return q;
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color gray = new Color (0.5f, 0.5f, 0.5f, 1);
		public static Color white = new Color (1, 1, 1, 1);
	}

	public static class Mathf {
		public static int Max(int a, int b){
			return Math.Max (a, b);
		}
		public static int Min(int a, int b){
			return Math.Min (a, b);
		}
	}

	/// <summary>
	/// The player's log goes to standard error, as a device's goes to its own log.
	/// </summary>
	public static class Debug {
		public static void Log(object message){
			Console.Error.WriteLine (message);
		}
		public static void LogWarning(object message){
			Console.Error.WriteLine ("Warning: " + message);
		}
		public static void LogError(object message){
			Console.Error.WriteLine ("Error: " + message);
		}
	}

	public static class Time {
		public static float deltaTime = 1 / 30f;
	}

	public static class Input {
		/// <summary>
		/// Set by the host for the frames that fingers are on the screen.
		/// </summary>
		public static int touchCount;
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen {
		public static ScreenOrientation orientation;
	}

	public static class PlayerPrefs {
		private static Dictionary<string,int> ints = new Dictionary<string,int> ();
		public static void SetInt(string key, int value){
			ints [key] = value;
		}
	}

	public class Texture2D : Object {
		public int width;
		public int height;
		/// <summary>
		/// The size is read from a PNG header; bytes that are no PNG give Unity's 8x8 error texture.
		/// </summary>
		internal Texture2D(byte[] data){
			bool png = data.Length >= 24 && data [1] == 'P' && data [2] == 'N' && data [3] == 'G';
			width = png ? data [16] << 24 | data [17] << 16 | data [18] << 8 | data [19] : 8;
			height = png ? data [20] << 24 | data [21] << 16 | data [22] << 8 | data [23] : 8;
		}
	}

	public class Sprite : Object {
		public Rect rect;
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot){
			Sprite sprite = new Sprite ();
			sprite.texture = texture;
			sprite.rect = rect;
			return sprite;
		}
	}

	public class Canvas : Behaviour {
	}

	public class Animator : Behaviour {
		public string lastTrigger;
		public void SetTrigger(string name){
			lastTrigger = name;
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play(){
			isPlaying = true;
		}
	}
}

// Stand-in for Unity's bridge to the Android activity that hosts the player, which cannot run
// here: the activity is any object that the host sets as UnityPlayer.currentActivity.
using System;

namespace UnityEngine {
	public class AndroidJavaObject {
		internal object target;
		/// <summary>
		/// Invokes the public method of that name on the activity.
		/// </summary>
		public void Call(string methodName, params object[] args){
			target.GetType ().GetMethod (methodName).Invoke (target, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className){
			target = Type.GetType (className);
		}
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new(){
			T value = new T ();
			value.target = ((Type)target).GetField (fieldName).GetValue (null);
			return value;
		}
	}
}

namespace com.unity3d.player {
	public class UnityPlayer {
		public static object currentActivity;
		/// <summary>
		/// Delivered in the next frame to the scene object of that name.
		/// </summary>
		public static void UnitySendMessage(string objectName, string methodName, string message){
			UnityEngine.Engine.post (() => {
				UnityEngine.GameObject target = UnityEngine.GameObject.Find (objectName);
				if (target == null) {
					UnityEngine.Debug.LogError ("SendMessage: object " + objectName + " not found!");
				} else {
					target.SendMessage (methodName, message);
				}
			});
		}
	}
}

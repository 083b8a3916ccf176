// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject). There
// is no Java VM here: an object keeps what its calls set, a class answers the Android constants
// asked of it, and the player's current activity prints the intent it is asked to start.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject {
		readonly string className;
		readonly List<string> values = new List<string>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Call<AndroidJavaObject>(methodName, args); }

		// Java's setters and putExtra return the object itself.
		public ReturnType Call<ReturnType>(string methodName, params object[] args) {
			if (methodName == "startActivity") Console.WriteLine(className + " started " + args[0]);
			else values.Add(methodName + " " + string.Join(" = ", args));
			return (ReturnType)(object)this;
		}

		public override string ToString() { return className + " [" + string.Join(", ", values) + "]"; }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		static readonly Dictionary<string, object> constants = new Dictionary<string, object> {
			{ "android.content.Intent.ACTION_SEND", "android.intent.action.SEND" },
			{ "android.content.Intent.EXTRA_TEXT", "android.intent.extra.TEXT" },
			{ "com.unity3d.player.UnityPlayer.currentActivity", new AndroidJavaObject("android.app.Activity") },
		};
		readonly string className;

		public AndroidJavaClass(string className) : base(className) { this.className = className; }

		public FieldType GetStatic<FieldType>(string fieldName) { return (FieldType)constants[className + "." + fieldName]; }
	}
}

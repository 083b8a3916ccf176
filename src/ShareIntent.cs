/*
 * Shares the score as plain text on Android: builds an ACTION_SEND intent carrying "My score: "
 * plus the score and has Unity's current activity start it.
 */
using UnityEngine;

public class ShareIntent {
	public static void ShareResult(string score) {
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intent.Call<AndroidJavaObject>("setType", "text/plain");
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "My score: " + score);

		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("startActivity", intent);
	}
}

/*
 * Builds an Android SEND intent of type text/plain with the text as its TEXT extra, wraps it in a
 * chooser titled Share, and starts that chooser from Unity's current activity. The intent is
 * filled before createChooser receives it.
 */
using UnityEngine;
/// <summary>
/// Opens Android's share sheet with a text, through Unity's Java bridge.
/// </summary>
public class ShareBunch : MonoBehaviour {

	public void ShareText(string text){
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent","android.intent.action.SEND");
		intent.Call<AndroidJavaObject>("setType","text/plain");
		intent.Call<AndroidJavaObject>("putExtra","android.intent.extra.TEXT",text);
		AndroidJavaObject chooser = new AndroidJavaClass("android.content.Intent").CallStatic<AndroidJavaObject>("createChooser",intent,"Share");
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("startActivity",chooser);
	}
}

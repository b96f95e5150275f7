/*
 * Formats the score and the app's package id into the share text. It then builds an ACTION_SEND
 * intent of type text/plain, wraps it in a chooser titled "Share" and starts it from Unity's
 * current activity. The using blocks dispose the Java handles.
 */
using UnityEngine;

/// <summary>
/// Shares the player's score through Android's share sheet (a SEND intent with a text).
/// </summary>
public class ShareActivity : MonoBehaviour
{
    private const string ShareTextFormat = "I collected {0} gems! Can you beat me? https://play.google.com/store/apps/details?id={1}";

    public void Share(int score)
    {
        var text = string.Format(ShareTextFormat, score, Application.identifier);
        using (var intentClass = new AndroidJavaClass("android.content.Intent"))
        using (var intent = new AndroidJavaObject("android.content.Intent"))
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intent.Call<AndroidJavaObject>("setType", "text/plain");
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
            // The chooser makes the system show its app picker each time, rather than reusing a
            // remembered default app.
            var chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, "Share");
            unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", chooser);
        }
    }
}

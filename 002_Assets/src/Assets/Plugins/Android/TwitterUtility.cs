/*
 * Shares text through an Android SEND intent of type text/plain, started from the current Unity
 * activity, so the user chooses which app receives it.
 */
using UnityEngine;

public class TwitterUtility
{
	private	static AndroidJavaObject	unityPlayer		= new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
	/// <summary>
	/// Initializers run in textual order, so unityPlayer already exists when the activity is read,
	/// once, on first use of the class.
	/// </summary>
	private	static AndroidJavaObject	currentActivity	= unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
	
	// Android用のツイート関数。通知バーからTwitterを選んでTwitterアプリを立ち上げる、という動作なので
	// Twitterだけでなくほかのソーシャルサイトでの共有も可能
	private static void androidTwitter(string packageName, string str)
	{
 		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.SEND");
			
		intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.TEXT", str);
		intent.Call<AndroidJavaObject>("setType", "text/plain");
		
		currentActivity.Call( "startActivity", intent );
		// Releases the local Java reference after startActivity has received the intent.
		intent.Dispose();
	}
	
	// 引数：text　ツイートメッセージ
	public static	void	tweet( string text )
	{
		// Androidのツイート
		androidTwitter( "com.twitter.android", text);
	}
}

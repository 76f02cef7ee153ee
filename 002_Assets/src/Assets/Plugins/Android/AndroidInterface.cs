/*
 * Bridges Unity to a Java-side object that Awake reads from a static field of a Java class and
 * keeps in a static reference. The static wrappers forward audio focus, mute and popup calls to
 * that object, and each does nothing while the reference is null. After StartWait, Update requests
 * audio focus again on a fixed frame schedule. SetResult turns the popup's string codes into
 * PopupUtility results.
 */
using UnityEngine;


public class AndroidInterface : MonoBehaviour
{
	// 状態を調べるための間隔
	private const int checkFrame = 30 * 6;
	private const int intervalFrame = 10;
	
	// 復帰してからのタイマー
	private int frameTimer;
	
	private bool isWait;
	
	// インスタンスへの参照
	private static AndroidJavaObject m_plugin;
	
	// インスタンス
	private static GameObject m_instance;
	
	public void Awake()
	{
		// gameObjectのUnityObjectを取得
		m_instance = gameObject;
		
		AndroidJavaClass jc = new AndroidJavaClass("jp.co.fennefen.android.inhex.AndroidInterfaceCapTsukuren1411");
    	m_plugin = jc.GetStatic<AndroidJavaObject>("mInstans");
    	
    	// The lookup can yield null, and every wrapper below checks for that before calling into
    	// Java.
    	if(m_plugin != null)
    	{
			m_plugin.Call("initHeadPhonePluggedOut");
    	}
	}
	
	// スリープから復帰
	public void StartWait()
	{
		// Calling this again while polling restarts the count from zero.
		isWait = true;
		frameTimer = 0;
	}
	
	// Updateはスリープから復帰したら。。。
	private void Update()
	{
		if(isWait == true)
		{
			frameTimer++;
			
			//　最低でも半秒間に一回チェックする。
			if(frameTimer < intervalFrame)
			{
				return;
			}
			
			// With intervalFrame 10 and checkFrame 180, focus is requested at frames 10, 20, …
			// 180, and frames 1 to 9 return early.
			if(frameTimer % intervalFrame == 0)
			{
				SetAudioForcus();
			}
			
			//　三秒後にチェックを終了する。
			if(frameTimer > checkFrame)
			{
				// At frame 181 the count first exceeds 180, so focus is requested once more and
				// polling stops until StartWait runs again.
				SetAudioForcus();
				isWait = false;
			}
		}
	}
	
	/// <summary>
    /// フォーカスを横取りする
    /// </summary>
    public static void SetAudioForcus()
    {
    	if(m_plugin != null)
    	{
    		m_plugin.Call("setAudioFocus");
    	}
	}
	
	/// <summary>
    /// フォーカスを返却する
    /// </summary>
    public static void RestoreAudioForcus()
    {
    	if(m_plugin != null)
    	{
    		m_plugin.Call("restoreAudioFocus");
    	}
	}
	
	/// <summary>
    /// jnaviを削除する
    /// </summary>
    public static void DeleteJavaInstatns()
    {
    	if(m_plugin != null)
		{
		}
	}
	
	/// <summary>
    /// 消音しているかどうかをチェックして無音を回避する
    /// </summary>
    public static void SetMuteOFF()
    {
    	if(m_plugin != null)
    	{
    		m_plugin.Call("SetMuteOFF");
    	}
	}
	
	// レビューポップアップ出現
	public static void GeneratePop(string title, string mess, string yes, string no, string nextNo)
	{
		if(m_plugin != null)
    	{
    		m_plugin.Call("GeneratePop", title, mess, yes, no, nextNo);
		}
	}

	// レビューポップアップの結果を受け取る
	public void SetResult(string state)
	{
		// The codes mirror the RESULT enum values, and any other string leaves the stored result
		// unchanged.
		switch(state)
		{
			case "-1":
				PopupUtility.setResult(PopupUtility.RESULT.STAY);
				break;
			case "0":
				PopupUtility.setResult(PopupUtility.RESULT.YES);
				break;
			case "1":
				PopupUtility.setResult(PopupUtility.RESULT.NO);
				break;
			case "2":
				PopupUtility.setResult(PopupUtility.RESULT.NOT_DISPLAY_NEXT);
				break;
		}
	}
}

/*
 * Handles Android audio. It calls AndroidInterface.SetAudioForcus on start and resume and
 * RestoreAudioForcus on pause. Headphone and volume-button callbacks toggle mute on both sound
 * categories through the SoundEnvInterface on the same GameObject.
 */
using UnityEngine;
using draranor;

public class SoundEnvInterfaceAndroid : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		AndroidInterface.SetAudioForcus ();
	}


	// OSがポーズされたとき呼び出される関数(androidはループしないのでこっちのほうが正しい)
	public void OnApplicationPauseAdd (bool pause) 
	{
		if (Application.platform != RuntimePlatform.Android) return;
		
		if (pause) 
		{
			AndroidInterface.RestoreAudioForcus ();
		}
		else
		{
			AndroidInterface.SetAudioForcus();
			GetComponent<AndroidInterface>().StartWait();
		}
	}

	// ヘッドホンが抜かれたら呼ばれるCallback
	public void OnHeadPhonePluggedOut () 
	{
		gameObject.GetComponent<SoundEnvInterface> ().SoundAllMute (true);
		GetComponent<AndroidInterface>().StartWait();
	}
	
	// ヘッドホンが挿さったら呼ばれるCallback
	public void OnHeadPhonePluggedIn () 
	{
		gameObject.GetComponent<SoundEnvInterface> ().SoundAllMute (false);
		GetComponent<AndroidInterface>().StartWait();
	}
	
	// 音量ボタンが押されマスターボリュームを変えたら呼ばれるCallback
	public void OnVolumeButtonPressed()
	{
		// Only unmutes; pressing a volume button never mutes.
		gameObject.GetComponent<SoundEnvInterface> ().SoundAllMute (false);
	}

	void OnDestroy () 
	{
		AndroidInterface.DeleteJavaInstatns();
	}
}

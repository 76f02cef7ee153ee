/*
 * Wraps the system mute flags of Sound.BGM and Sound.SE, and hands OS pause events to the iOS or
 * Android helper on the same GameObject.
 */
using UnityEngine;
using draranor;

public class SoundEnvInterface : MonoBehaviour 
{
	public bool GetBGMMute()
	{
		return Sound.BGM.GetSystemMute();
	}

	public bool GetSEMute()
	{
		return Sound.SE.GetSystemMute();
	}

	public void SoundBGMMute(bool mute)
	{
		if(Sound.BGM != null)
		{
			Sound.BGM.SetSystemMute(mute);
		}
	}
	
	public void SoundSEMute(bool mute)
	{
		if(Sound.SE != null)
		{
			Sound.SE.SetSystemMute(mute);
		}
	}

	public void SoundAllMute(bool mute)
	{
		SoundBGMMute (mute);
		SoundSEMute (mute);
	}

	public void OnApplicationPauseAdd (bool pause) 
	{
		// On any other platform nothing happens, and the matching platform component must be on
		// this GameObject.
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			gameObject.GetComponent<SoundEnvInterfaceIOS> ().OnApplicationPauseAdd (pause);
		}

		if (Application.platform == RuntimePlatform.Android) 
		{
			gameObject.GetComponent<SoundEnvInterfaceAndroid> ().OnApplicationPauseAdd (pause);
		}
	}
}

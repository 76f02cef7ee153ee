/*
 * Forwards Unity's application pause callback to the SoundEnvInterface found at Awake; if none was
 * found, pauses are ignored.
 */
using UnityEngine;

namespace submit
{
	// サウンドが再開した時・中断したときに呼ばれる処理
	public class sub_OnAppPause : MonoBehaviour 
	{
		SoundEnvInterface mSoundEnvInterface;
		
		void Awake()
		{
			mSoundEnvInterface = GameObject.FindObjectOfType<SoundEnvInterface>();
		}
		
		private void OnApplicationPause(bool pauseStatus)
		{
			if( mSoundEnvInterface ) mSoundEnvInterface.OnApplicationPauseAdd( pauseStatus );
		}
	}
}

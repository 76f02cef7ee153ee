/*
 * Exposes three native iOS functions as headphone, music-playing and volume queries. Each wrapper
 * calls its native function only on the iPhone player, so the extern is never reached elsewhere,
 * and on other platforms it returns false or -1.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MusicPlayerInterface{
    [DllImport ("__Internal")] 
    private static extern bool _IsHeadphonePlugged();
    
    [DllImport ("__Internal")] 
    private static extern int _IsMusicPlaying();
    
    [DllImport ("__Internal")] 
    private static extern float _GetIOSVolume();
    
    public static bool IsHeadPhonePlugged(){
    	if(Application.platform == RuntimePlatform.IPhonePlayer){
    		return _IsHeadphonePlugged();
    	}
    
    	return false;
    }
    
    public static bool IsMusicPlaying(){
    	if(Application.platform == RuntimePlatform.IPhonePlayer){
    		int isMusicPlaying = _IsMusicPlaying();
    		// Only a native result of exactly 1 counts as playing; 0 or any other integer falls
    		// through to false.
    		if(isMusicPlaying == 1){
				return true;
			}
    	}
    	return false;
    }
    
    /**
     * iOSの音量を返す
     */
    public static float GetOSVolume(){
    	if(Application.platform == RuntimePlatform.IPhonePlayer){
    		return _GetIOSVolume();
    	}else{
    		return -1.0f;
    	}
    }
}

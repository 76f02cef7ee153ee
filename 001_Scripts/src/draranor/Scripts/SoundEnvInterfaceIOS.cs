/*
 * Polls the iOS music-player state every frame and turns changes into mute decisions: other-app
 * music starting or stopping, headphones plugged in or out, and OS volume moving by more than
 * volumeDelta. Each Update compares fresh readings with the *Old fields and then stores them, so
 * each change is acted on once. After resuming from the home screen, polling pauses for a set
 * number of frames and BGM is restored afterwards. Only one instance survives scene loads.
 */
using UnityEngine;

public class SoundEnvInterfaceIOS : MonoBehaviour 
{
	private bool isHeadPhoneInOld = MusicPlayerInterface.IsHeadPhonePlugged();		// ヘッドホンが刺さっているかどうか
	private float osVolumeOld = MusicPlayerInterface.GetOSVolume ();				// OSのボリュームを取得
	private bool isMusicPlayingOld = MusicPlayerInterface.IsMusicPlaying();			// 他のアプリが音楽を再生しているかどうか
	private const float volumeDelta = 0.01f;										// ボリュームがVolumeDeltaの差があったらOSからVolumeButtonが押されたことにする
	private const float pauseWaitFrame = 15f;										// ポーズから戻ったあとに音楽が一定時間再生されないおかしな動作に対処するため
	private int timerFrame;
	private bool isHeadPhonePluggedOut;												// ヘッドホンが抜かれた最初のフレームでON(1フレームだけ)
	private bool isHeadPhonePluggedIn;												// ヘッドホンが挿された最初のフレームでON(1フレームだけ)
	private bool isOSVolumeChanged;													// VolumeがVolumeDelta分変化したらON(１フレームだけ）
	private bool isHomePauseReturn;													// ホームボタンから戻った直後はtrue
	private bool isHomePauseMute;													// ポーズボタンが押されたときにミュートされていたかどうか

	// 他の音楽が再生しているかどうか
	public bool IsOtherAppMusicOn()
	{
		return MusicPlayerInterface.IsMusicPlaying();
	}

	// ヘッドホンが挿されているかどうか
	public bool IsHeadPhoneIn()
	{
		return MusicPlayerInterface.IsHeadPhonePlugged();
	}

	// ヘッドホンが抜かれた瞬間に1回だけtrue
	private bool IsHeadPhonePluggedOut()
	{
		bool flg = isHeadPhonePluggedOut;
		if (flg) isHeadPhonePluggedOut = false;
		return flg;
	}

	// ヘッドホンが挿された瞬間に1回だけtrue
	private bool IsHeadPhonePluggedIn()
	{
		bool flg = isHeadPhonePluggedIn;
		isHeadPhonePluggedIn = false;
		
		return flg;
	}

	// マスターボリュームを物理ボタンで変更したら1回だけtrue
	public bool IsOSVolumeChanged()
	{
		bool flg = isOSVolumeChanged;
		isOSVolumeChanged = false;
		return flg;
	}

	void Awake()
	{
		// The count includes this instance, so 2 or more means another already exists; the whole
		// GameObject is destroyed, its other components included.
		if (FindObjectsOfType (typeof(SoundEnvInterfaceIOS)).Length >= 2)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	// Use this for initialization
	void Start () 
	{
		// アプリが起動したとき他の音楽再生の有無を確認し、再生中ならBGMをミュートする
		if (IsOtherAppMusicOn())
		{
			gameObject.GetComponent<SoundEnvInterface>().SoundBGMMute(true);
		}
	}

	void Update()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) return;

		// ホームから帰ってきて0.25秒ぐらいは止める
		if (isHomePauseReturn) 
		{
			WaitPauseTime();
			return;
		}

		bool isHeaderPhoneIn = MusicPlayerInterface.IsHeadPhonePlugged();
		float osVolume = MusicPlayerInterface.GetOSVolume();
		bool isMusicPlaying = MusicPlayerInterface.IsMusicPlaying();
		
		// 他媒体で音楽を再生した場合
		if (isMusicPlaying && !isMusicPlayingOld) 
		{
			gameObject.GetComponent<SoundEnvInterface>().SoundBGMMute(true);
			gameObject.GetComponent<SoundEnvInterface>().SoundSEMute(false);
			Debug.Log("Mute!!App");
		}
		// 他媒体の音楽をやめたとき
		else if(!isMusicPlaying && isMusicPlayingOld && !isHeadPhonePluggedOut)
		{
			// Skipped while an unplug is still pending, which keeps BGM muted until a volume
			// change clears the flag.
			gameObject.GetComponent<SoundEnvInterface>().SoundBGMMute(false);
			Debug.Log("MuteOff!!App");
		}
		
		// ヘッドホンが挿されたとき呼ばれる
		if (isHeaderPhoneIn && isHeadPhoneInOld == false && !isMusicPlaying) 
		{
			isHeadPhonePluggedIn = true;
			Debug.Log("HeadPhonePluggedIn!!");
			
			// 音楽が再生されていないならミュートを解除する(再生中にヘッドホン抜いたらミュート中にするためここで解除をしない）
			gameObject.GetComponent<SoundEnvInterface>().SoundAllMute(false);
			
			// This early return stores the readings and skips the volume check. A plug-in while
			// other music plays matches no branch, and the final assignments then absorb it
			// without unmuting.
			isHeadPhoneInOld = isHeaderPhoneIn;
			osVolumeOld = osVolume;
			isMusicPlayingOld = isMusicPlaying;
			return;
		}
		// ヘッドホンが抜かれたとき呼ばれる
		else if(isHeaderPhoneIn == false && isHeadPhoneInOld == true)
		{
			isHeadPhonePluggedOut = true;
			Debug.Log("HeadPhonePluggedOut!!");
			
			//音楽の再生状態に合わせミュートを調整
			gameObject.GetComponent<SoundEnvInterface>().SoundAllMute(true);

			isHeadPhoneInOld = isHeaderPhoneIn;
			osVolumeOld = osVolume;
			isMusicPlayingOld = isMusicPlaying;
			return;
		}
		// 音量ボタンが押されたとき呼ばれる(ミュートされた状態でヘッドホンが挿されているときは音量を変更できないのでその辺の調整)
		else if (Mathf.Abs(osVolume - osVolumeOld) > volumeDelta)
		{
			isOSVolumeChanged = true;
			Debug.Log("VolumeChanged!!");
			// IsHeadPhonePluggedOut runs first and clears the pending flag even when music is
			// playing, so the first volume change consumes the unplug either way.
			if(IsHeadPhonePluggedOut() == true && isMusicPlaying == false) // ヘッドホンが抜かれた直後にミュートが外れていなかったら
			{
				Debug.Log("Mute Off!!");
				gameObject.GetComponent<SoundEnvInterface>().SoundAllMute(false);	// ミュート解除
			}
		}

		isHeadPhoneInOld = isHeaderPhoneIn;
		osVolumeOld = osVolume;
		isMusicPlayingOld = isMusicPlaying;
	}

	// ホームボタンから戻ったあと一定時間止める
	private void WaitPauseTime () 
	{
		timerFrame++;
		// Counts Update calls, not time, so the wait ends on the 16th frame, about 0.27 s at 60
		// fps. The *Old fields are not updated during the wait, so changes made then show up on
		// the first frame after.
		if (timerFrame > pauseWaitFrame) 
		{
			isHomePauseReturn = false;
			timerFrame = 0;
			
			// ホームボタンを押す前にミュートにされていたら、戻ったあともミュートのままにする
			if (!IsOtherAppMusicOn () && !isHomePauseMute)
			{
				gameObject.GetComponent<SoundEnvInterface>().SoundBGMMute(false);
			}
		}
	}

	// OSがポーズされたとき呼び出される関数
	public void OnApplicationPauseAdd (bool pause) 
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) return;

		// ホームボタンを押した直後は処理を通さない
		if (isHomePauseReturn) return;

		if (pause) 
		{
			// Records the BGM system mute before forcing it on, so WaitPauseTime can leave BGM
			// muted after resume if it was muted before.
			isHomePauseMute = gameObject.GetComponent<SoundEnvInterface>().GetBGMMute();

			// 戻る時はポーズがかかってるはず
			gameObject.GetComponent<SoundEnvInterface>().SoundBGMMute(true);
		}
		else
		{
			// ホームから戻ってきた直後は0.25秒ぐらい待つ
			isHomePauseReturn = true;
		}
	}
}

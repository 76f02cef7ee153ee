/*
 * Wraps the required AudioSource in a small play, pause and stop state machine, with delayed and
 * faded starts, per-variant settings and sample-based looping. Callers use PlayByOrder and
 * StopByOrder, or the direct methods, which change only state and localVolume. Update then checks
 * for the end of the clip or a loop point, and every frame it pushes localVolume times
 * AttenuateVolume times MasterVolume to the source. Awake captures the inspector values as the
 * default setting, so Setting can switch between those values and SubSetList entries. Fades run as
 * coroutines that check state on each step, so a Stop or Pause issued during a fade takes effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ralvato
{
	[RequireComponent(typeof(AudioSource))]
	public class SoundPlayer : SoundObject
	{
		// 再生コマンド
		protected enum COMMAND
		{
			PLAY,
			PAUSE,
			STOP,
			FADEIN,
			FADEOUT,
			DELAY,
		};

		// 再生状態
		protected enum STATE
		{
			STOP,
			PAUSE,
			PLAYING,
			FADE,
			WAIT,
		};
		
		[TextArea]
		public string MEMO;
		/// <summary>
		/// These inspector mirrors are written by SetAudioSourceVolume, Update and SetVolume;
		/// changing them by hand has no effect on playback.
		/// </summary>
		public float __AudioSourceVolume = 0f;		// デバッグ用
		public float __AudioSourceTime = 0f;		// デバッグ用
		public float __LocalVolume = 0f;			// デバッグ用
		public bool __DebugLog = false;				// サウンド再生情報ログ出力
		/// <summary>
		/// Target of ResetVolume and FadeIn. Setting overwrites it, so after that the inspector
		/// value survives only in the DefaultSetting snapshot taken by Awake.
		/// </summary>
		[Header("デフォルト音量")]
		[Range(0f,2.0f)]
		public float DefaultVolume = 1f;			// デフォルトボリューム
		[Header("デフォルトピッチ")]
		[Range(-1f,3.0f)]
		public float DefaultPitch = 1f;				// デフォルトピッチ
		
		[Header("フェードイン秒数")]
		public float FadeInSec = 0f;				// フェードイン秒数 
		[Header("フェードアウト秒数")]
		public float FadeOutSec = 0f;				// フェードアウト秒数 
		[Header("ディレイ再生時間")]
		public float DelaySec = 0f;				// 再生までにかかる遅延時間 
		[Header("サブ設定")]
		public List<SubSetting> SubSetList = new List<SubSetting>();	// サブ設定
		/// <summary>
		/// When IsLoop is on, Loop keeps playback inside the window from IntroSamples to
		/// IntroSamples+LoopSamples instead of letting the clip end.
		/// </summary>
		[Header("ループ設定")]
		public LoopSetting LoopSet = new LoopSetting();	// ループ情報

		[System.Serializable]
		public class SoundSetting
		{
			[Header("フェードイン秒数")]
			public float FadeInSec = 0f;				// フェードイン秒数 
			[Header("フェードアウト秒数")]
			public float FadeOutSec = 0f;				// フェードアウト秒数 
			[Header("音量")]
			[Range(0f,2.0f)]
			public float Volume = 1f;				// デフォルトボリューム
			[Header("ピッチ")]
			[Range(-1f,3.0f)]
			public float Pitch = 1f;				// デフォルトピッチ
			[Header("ディレイ再生時間")]
			public float DelaySec = 0f;				// 再生までにかかる遅延時間 
		}

		[System.Serializable]
		public class SubSetting : SoundSetting
		{
			[Header("ランダム再生・再生率")]
			public float RandomRate = 0f;			// ランダム再生・再生率
		}

		[System.Serializable]
		public class LoopSetting
		{
			[Header("ループ有効")]
			public bool IsLoop = false;				// ループ有効
			[Header("イントロ部サンプル数")]
			public int IntroSamples = 0;			// ループ前部でのサンプル数
			[Header("ループ部サンプル数")]
			public int LoopSamples = 0;				// ループ後部でのサンプル数
		}

		// コマンド
		protected class Command
		{
			public COMMAND command;
			public AudioSettings setting;
			private float timer;
			
			public Command(COMMAND command, AudioSettings setting)
			{
				this.command = command;
				this.setting = setting;
			}
		}

		/// <summary>
		/// Play and DelayPlay act only from STOP or PAUSE and set PLAYING. Pause acts only from
		/// PLAYING, and Stop only from PLAYING or PAUSE.
		/// </summary>
		protected STATE state = STATE.STOP;
		/// <summary>
		/// Snapshot of the inspector values taken in Awake; Setting restores it for an out-of-range
		/// id.
		/// </summary>
		protected SoundSetting DefaultSetting = new SoundSetting();
		/// <summary>
		/// Volume before attenuation and master scaling. Fades and SetVolume change only this
		/// value, and VolumeUpdate applies it to the source.
		/// </summary>
		private float localVolume;
		/// <summary>
		/// Seconds since playback began, compared in Update with clip length; it is negative while
		/// a scheduled delay runs.
		/// </summary>
		private float timer = 0f;
		
		protected List<Command> CommondList = new List<Command>(3);
		
		// オーダーに対して再生を行います。
		public void PlayByOrder()
		{
			// Picks one of four starts from the current settings. For example, DelaySec 0.5 and
			// FadeInSec 1 waits 0.5 s, then starts at volume 0 and rises to DefaultVolume over 1
			// s. With both at zero the sound plays at once.
			if(DelaySec > 0f) 
			{
				if(FadeInSec > 0f) StartCoroutine(DelayPlayFadeIn());
				else DelayPlay();
			}
			else if(FadeInSec > 0f) StartCoroutine(PlayFadeIn());
			else Play();
		}
		
		// オーダーに対して停止を行います。
		public void StopByOrder()
		{
			// A positive FadeOutSec fades from the current volume to 0 before stopping; otherwise
			// the sound stops immediately.
			if(FadeOutSec > 0f) StartCoroutine(FadeOutStop());
			else Stop();
		}
		
		// 通常再生を行います。
		public void Play()
		{
			// From STOP this first restores volume, pitch and position; from PAUSE it resumes at
			// the paused point and keeps the current volume and timer.
			if(IsPause() || IsStop()) {
				if(IsStop()) Reset();
				audio.Play();
				// state is still STOP here, because it changes only on the next line, so timer is
				// zeroed only for a fresh start.
				if(IsStop()) timer = 0f;
				state = STATE.PLAYING;
				DebugLog("Play", string.Empty);
			}

		}
		
		// ディレイ再生を行います。
		public void DelayPlay()
		{
			DelayPlay(DelaySec);
		}

		// ディレイ再生を行います。
		public void DelayPlay(float delaySec)
		{
			if(IsPause() || IsStop()) {
				if(IsStop()) Reset();
				// The start is scheduled on the audio DSP clock. timer begins at minus the delay
				// so it reaches 0 as the sound starts; a delay of 0.5 gives a timer of -0.5.
				audio.PlayScheduled(AudioSettings.dspTime + delaySec);
				timer = -delaySec;
				state = STATE.PLAYING;
			}
		}
		
		// フェードインしながら再生します。（コルーチン）
		public IEnumerator PlayFadeIn()
		{
			// Play runs first so a stopped sound is reset. localVolume then drops to 0 before the
			// fade raises it to DefaultVolume over FadeInSec. Nothing happens while state is WAIT.
			if(!state.Equals(STATE.WAIT))
			{
				Play();
				SetVolume(0f);
				yield return StartCoroutine(FadeIn());
			}
		}
		
		// フェードインしながら再生します。（コルーチン）
		public IEnumerator PlayFadeIn(float feadSec)
		{
			// Same as the parameterless version, but the fade lasts feadSec instead of FadeInSec.
			if(!state.Equals(STATE.WAIT))
			{
				Play();
				SetVolume(0f);
				yield return StartCoroutine(FadeIn(0f, DefaultVolume, feadSec));
			}
		}
		
		// ディレイ再生後にフェードインを行います。（コルーチン）
		public IEnumerator DelayPlayFadeIn()
		{
			if(!state.Equals(STATE.WAIT))
			{
				// The delay here is a frame-timed coroutine wait rather than PlayScheduled, so the
				// source stays stopped until the wait ends.
				yield return new WaitForSeconds(DelaySec);
				yield return StartCoroutine(PlayFadeIn());
			}
		}
		
		// 再生休止を行います。
		public void Pause()
		{
			// audio.Pause keeps the position, so a later Play resumes without a reset.
			if(IsPlaying()) 
			{
				audio.Pause();
				state = STATE.PAUSE;
				DebugLog("Pause", string.Empty);
			}
		}
		
		// 停止を行います。
		public void Stop()
		{
			// 停止、停止命令後でない時の時のみ有効
			if(IsPlaying() || IsPause()) {
				// Clearing the sample position makes the next Play start from the beginning. The
				// state change also ends any running Fade loop on its next step.
				audio.Stop();
				audio.SetScheduledEndTime(0);
				ResetTimeSamples();
				state = STATE.STOP;
				DebugLog("Stop", string.Empty);
			}
		}
		
		// フェードイン（コルーチン）
		public IEnumerator FadeIn()
		{
			if(!state.Equals(STATE.WAIT))
			{
				// Always starts from 0, whatever localVolume currently is.
				yield return StartCoroutine(Fade(0f, DefaultVolume, FadeInSec));
			}
		}
		
		// フェードイン（コルーチン）
		public IEnumerator FadeIn(float startVolume, float targetVolume, float feadSec)
		{
			if(!state.Equals(STATE.WAIT))
			{
				yield return StartCoroutine(Fade(startVolume, targetVolume, feadSec));
			}
		}
		
		// フェードアウト（コルーチン）
		public IEnumerator FadeOut()
		{
			if(!state.Equals(STATE.WAIT))
			{
				// Starts from the current localVolume, so a fade-out begun during a fade-in does
				// not jump.
				yield return StartCoroutine(Fade(GetVolume(), 0f, FadeOutSec));
			}
		}
		
		// フェードアウト（コルーチン）
		public IEnumerator FadeOut(float startVolume, float targetVolume, float feadSec)
		{
			if(!state.Equals(STATE.WAIT))
			{
				yield return StartCoroutine(Fade(startVolume, targetVolume, feadSec));
			}
		}
		
		// フェードアウトして停止するまで（コルーチン）
		public IEnumerator FadeOutStop()
		{
			if(!state.Equals(STATE.WAIT))
			{
				yield return StartCoroutine(Fade(GetVolume(), 0f, FadeOutSec));
			}
				
			// Stop runs even when the fade was skipped for WAIT, so this coroutine always ends
			// with a stop attempt.
			Stop();
		}
		
		// フェードアウトして停止するまで（コルーチン）
		public IEnumerator FadeOutStop(float feadSec)
		{
			if(!state.Equals(STATE.WAIT))
			{
				yield return StartCoroutine(Fade(GetVolume(), 0f, feadSec));
			}

			Stop();
		}
		
		// フェードアウトして停止するまで（コルーチン）
		public IEnumerator FadeOutStop(float startVolume, float targetVolume, float feadSec)
		{
			if(!state.Equals(STATE.WAIT))
			{
				// Unlike the other overloads, the fade ends at the caller's targetVolume, not 0,
				// before stopping.
				yield return StartCoroutine(Fade(startVolume, targetVolume, feadSec));
			}

			Stop();
		}
		
		// リセットを行う。
		public void Reset()
		{
			// Stop comes first, so a playing or paused sound halts before its volume, position and
			// pitch return to defaults. From STOP only the values are reset.
			Stop();
			ResetVolume();
			ResetTimeSamples();
			ResetPitch();

		}
		
		// 音量リセットを行います。
		public void ResetVolume()
		{
			SetVolume(DefaultVolume);
		}
		
		// タイムサンプルリセットを行います。
		public void ResetTimeSamples()
		{
			audio.timeSamples = 0;
		}
		
		// 音量を取得します。
		public float GetAudioSourceVolume()
		{
			return audio.volume;
		}

		// 音量を取得します。
		public float GetVolume()
		{
			return localVolume;
		}

		// 音量を設定します。 volume >= 0f FadeRenormalize
		public void SetVolume(float volume)
		{
			// Only stores the value; the AudioSource volume follows on the next VolumeUpdate in
			// Update.
			__LocalVolume = localVolume = volume;
		}
		
		// 音量を設定します。 volume >= 0f FadeRenormalize
		public void SetDefalutVolume(float defaultVolume)
		{
			// Changes the target for later ResetVolume and FadeIn calls without touching the
			// current volume.
			DefaultVolume = defaultVolume;
		}
		
		// ピッチを取得します。
		public float GetPitch()
		{
			return audio.pitch;
		}
		
		// ピッチを設定します。
		public void SetPitch(float pitch)
		{
			if(audio) {
				// Update multiplies timer by this pitch, so a higher pitch ends a non-looping
				// sound sooner.
				audio.pitch = pitch;
			}
		}
		
		// ピッチをリセットします
		public void ResetPitch()
		{
			SetPitch(DefaultPitch);
		}
		
		// 再生中かを取得します。
		public bool IsPlaying()
		{
			return state.Equals(STATE.PLAYING);
		}
		
		// 一時停止中かを取得します。
		public bool IsPause()
		{
			return state.Equals(STATE.PAUSE);
		}
		
		// 停止中かを取得します。
		public bool IsStop()
		{
			return state.Equals(STATE.STOP);
		}

		// サウンドセッティングを行います。
		public void Setting(int id = -1)
		{
			// Any id outside 0 to Count-1, including the default -1, restores the Awake snapshot;
			// with two sub settings, id 2 also falls back. Playback in progress is untouched, and
			// the values apply to the next reset, start or fade.
			if(id < 0 || id >= SubSetList.Count) {
				DefaultVolume = DefaultSetting.Volume;
				DefaultPitch = DefaultSetting.Pitch;
				FadeInSec = DefaultSetting.FadeInSec;
				FadeOutSec = DefaultSetting.FadeOutSec;
				DelaySec = DefaultSetting.DelaySec;
			} else {
				DefaultVolume = SubSetList[id].Volume;
				DefaultPitch = SubSetList[id].Pitch;
				FadeInSec = SubSetList[id].FadeInSec;
				FadeOutSec = SubSetList[id].FadeOutSec;
				DelaySec = SubSetList[id].DelaySec;
			}
		}
		
		// スピーカーを取得します。
		public AudioSource Audio
		{
			get{ return audio; }
		}
		
		// スピーカー・時間を取得します。
		public float AudioLength
		{
			get{ return audio.clip.length; }
		}
		
		// スピーカー・サンプル数を取得します。
		public float AudioSample
		{
			// Converts the clip's integer sample count to float.
			get{ return audio.clip.samples; }
		}
		
		// スピーカー・フェイクの続きから再生を可能にするための再生時点を秒で取得・設定します。
		public float PlayTime
		{
			// Position in seconds; PlayTimeSample gives the same position in samples.
			get{ return audio.time; }
			set{ audio.time = value; }
		}
		
		// スピーカー・フェイクの続きから再生を可能にするための再生時点を秒で取得・設定します。
		public float AudioPlayTime
		{
			get{ return audio.time; }
			set{ audio.time = value; }
		}
		
		// スピーカー・フェイクの続きから再生を可能にするための再生時点をサンプルレートから取得・設定します。
		public int PlayTimeSample
		{
			get{ return audio.timeSamples; }
			set{ audio.timeSamples = value; }
		}
		
		// スピーカー・フェイクの続きから再生を可能にするための再生時点をサンプルレートから取得・設定します。
		public int AudioPlaySample
		{
			get{ return audio.timeSamples; }
			set{ audio.timeSamples = value; }
		}
		
		// 継承先で音量の減衰情報に乗じるものを設定します。
		protected virtual float AttenuateVolume
		{
			// Subclasses override this factor. Returning 1 passes localVolume through unchanged
			// before master scaling.
			get{ return 1f;	}
		}

		// スピーカー・音量を設定します。
		protected virtual void SetAudioSourceVolume(float volume)
		{
			// For example, localVolume 0.8, AttenuateVolume 1 and MasterVolume 0.5 give an
			// AudioSource volume of 0.4.
			__AudioSourceVolume = (audio.volume = volume * MasterVolume);
		}
		
		// スピーカー・音量変更を行います。 
		// 音量計算式＝ローカル音量 * 音量減衰情報(距離・地形減衰)
		protected virtual void VolumeUpdate()
		{
			SetAudioSourceVolume( localVolume * AttenuateVolume );
		}
		
		protected virtual void Start()
		{
			
		}
		
		protected virtual void Update()
		{
			if(IsPlaying()) {
				__AudioSourceTime = audio.time;
				// The custom loop takes precedence, and AudioSource.loop also suppresses the end
				// check. Otherwise Reset runs once timer times pitch reaches clip length: a 2 s
				// clip at pitch 2 resets after 1 s of timer.
				if(LoopSet.IsLoop) {
					Loop();
				} else if(!audio.loop && timer * audio.pitch >= audio.clip.length) {
					Reset();
				}
				// The increment comes after the check, so each check sees the total up to the
				// previous frame.
				timer += Time.deltaTime;
			}
			// Runs in every state, so fades and SetVolume take effect even while paused or
			// stopped.
			VolumeUpdate();
		}

		// 初期化
		private void Awake()
		{
			if(audio.Equals(null)) Debug.LogError("ERROR! [" + name + "] is NOT AudioSource !");
			// state is STOP at this point, so Reset's Stop call does nothing and only volume,
			// position and pitch are set.
			Reset();
			// The snapshot is taken here, before any Setting call can overwrite the public fields
			// it copies.
			DefaultSetting.Volume = DefaultVolume;
			DefaultSetting.Pitch = DefaultPitch;
			DefaultSetting.FadeInSec = FadeInSec;
			DefaultSetting.FadeOutSec = FadeOutSec;
			DefaultSetting.DelaySec = DelaySec;
		}
		
		// 再生状態の更新（テンプレート）
		protected void PlayUpdate()
		{
			
		}

		// 一時停止状態の更新（テンプレート）
		protected void PauseUpdate()
		{
			
		}

		// 停止状態の更新（テンプレート）
		protected void StopUpdate()
		{
			
		}
		
		// フェードイン状態の更新（テンプレート）
		protected void FadeInUpdate()
		{
			
		}
		
		// フェードアウト状態の更新（テンプレート）
		protected void FadeOutUpdate()
		{
			
		}
		
		// フェード（コルーチン）
		protected IEnumerator Fade(float startVolume, float targetVolume, float feadTime)
		{
			// A zero or negative length jumps straight to targetVolume. Otherwise volume follows a
			// linear lerp: 0 to 1 over 0.5 s gives 0.5 at 0.25 s. PAUSE freezes progress and STOP
			// ends the loop early.
			if(feadTime > 0f) {

				SetVolume(startVolume);
				
				float time = 0f;
				while(time < feadTime) {
					if(state.Equals(STATE.STOP)) break;
					if(state.Equals(STATE.PAUSE)) { yield return new WaitForEndOfFrame(); continue; }
					
					SetVolume( Mathf.Lerp(startVolume, targetVolume, time/feadTime) );						// フェードの更新処理
					time += Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
			}
			
			// Sets the exact end value, since the last lerp step stops short of it. This also
			// applies after an early exit on STOP.
			SetVolume(targetVolume);
	   	}

		// ループ時の処理
		private void Loop()
		{
			// Once playback passes the end of the loop section, it jumps back by one loop length
			// and keeps any overshoot: with intro 1000 and loop 4000, sample 5010 becomes 1010.
			if(audio.timeSamples > LoopSet.IntroSamples + LoopSet.LoopSamples) {
				audio.timeSamples -=  LoopSet.LoopSamples;
			}
		}
		
		// デバッグログ出力
		protected virtual void DebugLog(string header,  string footer = null) 
		{

		}
	}
}

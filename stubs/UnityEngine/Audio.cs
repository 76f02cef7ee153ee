// Unity エンジンの代役 (stand-in): 音 (音は出ない)。ゲームのスクリプト (ralvato の SoundPlayer, SEPlayer,
// SEController, BGMController と draranor の BGMManager) が呼ぶ所だけを書いたもの。
// AudioClip は無音の置き物 (名前、長さ、サンプル数、周波数 44100)。AudioSource の time / timeSamples は
// 時間 x pitch x クリップの周波数で進む。表示: "[audio] play NAME", "[audio] stop NAME", "[audio] one-shot NAME"。
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		const int SampleRate = 44100;

		int sampleCount;

		// ホスト側: 名前 NAME、長さ SECONDS 秒の無音のクリップ
		public static AudioClip Create(string name, float seconds)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.sampleCount = Math.Max(0, (int)Math.Round(seconds * (double)SampleRate));
			return clip;
		}

		public float length
		{
			get { return sampleCount / (float)SampleRate; }
		}

		public int samples
		{
			get { return sampleCount; }
		}

		public int frequency
		{
			get { return SampleRate; }
		}
	}

	// ゲームは静的な dspTime を読むだけ (SoundPlayer.Command はこの型のフィールドを持つ)
	public sealed class AudioSettings
	{
		AudioSettings()
		{
		}

		// 音の時計 (秒)。AudioSource.Tick が進める
		public static double dspTime { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		// 作られた AudioSource すべて (破棄されたものは次の Tick で外す)
		static readonly List<AudioSource> sources = new List<AudioSource>();

		AudioClip currentClip;
		float currentVolume = 1f;

		// 再生の状態 (Instantiate の複製には写さない: 複製は止まった状態で始まる)
		[NonSerialized] double position;		// クリップのサンプル単位
		[NonSerialized] bool playing;			// 再生を始めて (play を表示して) まだ止まっていない。一時停止中も true
		[NonSerialized] bool paused;
		[NonSerialized] bool scheduled;			// PlayScheduled で scheduledStart を待っている
		[NonSerialized] double scheduledStart;
		[NonSerialized] bool hasScheduledEnd;
		[NonSerialized] double scheduledEnd;

		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;	// 持つだけ: 代役は Awake で再生しない

		public AudioSource()
		{
			sources.Add(this);
		}

		// 別のクリップにすると止まり、位置は 0 に戻る
		public AudioClip clip
		{
			get { return currentClip; }
			set
			{
				if (!ReferenceEquals(value, currentClip))
				{
					StopPlaying();
					position = 0;
				}
				currentClip = value;
			}
		}

		// 0 から 1
		public float volume
		{
			get { return currentVolume; }
			set { currentVolume = Math.Clamp(value, 0f, 1f); }
		}

		// 再生中と、PlayScheduled から始まるまでの間は true。一時停止中は false
		public bool isPlaying
		{
			get { return (playing && !paused) || scheduled; }
		}

		// 再生位置 (秒)
		public float time
		{
			get { return (float)(position / Frequency); }
			set { SetPosition(value * (double)Frequency); }
		}

		// 再生位置 (サンプル)
		public int timeSamples
		{
			get { return (int)position; }
			set { SetPosition(value); }
		}

		// 今の位置から再生する (Stop の後は 0 から)。一時停止中なら続きから、再生中なら最初から
		public void Play()
		{
			if (currentClip == null)
			{
				return;
			}
			scheduled = false;
			hasScheduledEnd = false;
			BeginPlaying();
		}

		// AudioSettings.dspTime が TIME になったら再生する (もう過ぎていればすぐ)
		public void PlayScheduled(double time)
		{
			if (currentClip == null)
			{
				return;
			}
			hasScheduledEnd = false;
			if (time <= AudioSettings.dspTime)
			{
				scheduled = false;
				BeginPlaying();
			}
			else
			{
				scheduled = true;
				scheduledStart = time;
			}
		}

		// AudioSettings.dspTime が TIME になったら止める。再生中か再生を待っている時だけ
		public void SetScheduledEndTime(double time)
		{
			if (isPlaying)
			{
				hasScheduledEnd = true;
				scheduledEnd = time;
			}
		}

		// 止めて位置を 0 に戻す
		public void Stop()
		{
			StopPlaying();
			position = 0;
		}

		// 一時停止 (Play で続きから)
		public void Pause()
		{
			if (playing)
			{
				paused = true;
			}
		}

		// 表示だけ: ワンショットはこの AudioSource のクリップ、位置、状態を変えない
		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				return;
			}
			Console.WriteLine("[audio] one-shot " + clip.name);
		}

		// ホスト側、毎フレーム一回: AudioSettings.dspTime と、シーンのアクティブなオブジェクトの有効な
		// AudioSource すべてを DT 秒進める (プレハブのものは進めない)
		internal static void Tick(float dt)
		{
			AudioSettings.dspTime += dt;
			sources.RemoveAll(s => s == null);
			foreach (AudioSource source in sources.ToArray())
			{
				if ((object)source.owner == null || source.owner.isAsset || !source.enabled || !source.owner.activeInHierarchy)
				{
					continue;
				}
				source.Advance(dt);
			}
		}

		// ホスト側: AudioSource をすべて忘れ、音の時計を 0 に戻す (まっさらな開始)
		internal static void ResetAll()
		{
			sources.Clear();
			AudioSettings.dspTime = 0;
		}

		void Advance(float dt)
		{
			double now = AudioSettings.dspTime;
			double seconds = dt;
			if (scheduled)
			{
				if (now < scheduledStart)
				{
					return;
				}
				scheduled = false;
				seconds = Math.Min(dt, now - scheduledStart);
				BeginPlaying();
			}
			if (playing && !paused && currentClip != null)
			{
				Move(seconds * pitch * currentClip.frequency);
			}
			if (hasScheduledEnd && now >= scheduledEnd)
			{
				Stop();
			}
		}

		// DELTA サンプル進める: ループなら回り込み、そうでなければ端で止まる
		void Move(double delta)
		{
			double total = currentClip.samples;
			position += delta;
			if (position >= 0 && position < total)
			{
				return;
			}
			if (loop && total > 0)
			{
				position %= total;
				if (position < 0)
				{
					position += total;
				}
			}
			else
			{
				Stop();
			}
		}

		// 今の位置から始める (再生中なら 0 から)、一時停止中なら続きから
		void BeginPlaying()
		{
			if (playing && !paused)
			{
				position = 0;
			}
			playing = true;
			paused = false;
			Console.WriteLine("[audio] play " + currentClip.name);
		}

		// 再生中 (一時停止中も) なら stop を表示して止める。再生の予約も消す
		void StopPlaying()
		{
			bool wasPlaying = playing;
			playing = false;
			paused = false;
			scheduled = false;
			hasScheduledEnd = false;
			if (wasPlaying && currentClip != null)
			{
				Console.WriteLine("[audio] stop " + currentClip.name);
			}
		}

		void SetPosition(double samples)
		{
			double last = currentClip == null ? 0 : currentClip.samples - 1;
			position = Math.Clamp(samples, 0, Math.Max(0, last));
		}

		int Frequency
		{
			get { return currentClip == null ? 44100 : currentClip.frequency; }
		}
	}
}

/*
 * Manages sound effects by name and by integer handle. On Awake it gathers every SEPlayer below it
 * into a name table and a handle table, clones extra copies for players with ParallelAttenuate
 * entries, and collects the SoundGroup children. Public play, stop, volume, pitch and fade calls
 * look up the name or Handle through OutSEPlayer or OutParallelQueue. When the lookup fails they
 * log an error and do nothing; otherwise they forward to the SEPlayer. Parallel sounds go through
 * SEParallelQueue, a ring of clones that picks the next slot, renumbers attenuation priority and
 * fades out an older voice.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ralvato
	{
	public class SEController : SoundObject
		{
		// SE の名前空間
		public string NameSpaceStr;

		// SE 全体ミュート
		[Tooltip("SE消音")]
		public bool Mute = false;

		// システムミュート
		bool SystemMute = false;

		// SE ボリューム
		[Tooltip("SE全体音量")]
		[SerializeField]
		[Range (0.0f, 1.0f)]
		float SEVolume = 1.0f;

		/// <summary>
		/// Wraps an index into SEHandleTable, so a handle can reach one exact clone of a parallel
		/// sound, which a name lookup cannot.
		/// </summary>
		public class Handle
			{
			public readonly int ID;

			public Handle (int id)
				{
				ID = id;
				}
			}

		// SE テーブル
		protected Dictionary<string, SEPlayer> SETable = new Dictionary<string, SEPlayer> ();

		// SEハンドルテーブル
		protected Dictionary<int, SEPlayer> SEHandleTable = new Dictionary<int, SEPlayer> ();

		//　並列 SE のテーブル
		protected Dictionary<string, SEParallelQueue> SEQueueTable = new Dictionary<string, SEParallelQueue> ();

		// バスグループ テーブル
		protected Dictionary<string, SoundGroup> BassGroupTable = new Dictionary<string, SoundGroup> ();

		/// <summary>
		/// Runs from the Inspector context menu before play to prepare the hierarchy; it visits
		/// only direct children and leaves the recursion to SetComponent.
		/// </summary>
		[ContextMenu ("AddComponentInChildren")]
		protected void AddComponentInChildren ()
			{
			// 配下の SoundGroup に再帰的に呼び出して
			foreach (Transform tsform in transform)
				SetComponent (tsform);
			}

		// 再帰的に呼び出して AudioSource と　SEPlayer を登録し、親のみなら SoundGroup
		protected void SetComponent (Transform seobj)
			{
			// A child with an AudioSource is treated as a playable sound, and its volume and
			// playOnAwake are cleared so it makes no sound by itself.
			AudioSource src = seobj.gameObject.GetComponent<AudioSource> ();
			if (src != null) {
				src.volume = 0.0f;
				src.playOnAwake = false;
				SEPlayer sePlayer = seobj.gameObject.GetComponent<SEPlayer> ();
				// The SEPlayer is added only when missing, so running the menu again does not
				// stack components.
				if (sePlayer == null)
					seobj.gameObject.AddComponent<SEPlayer> ();


				// The clip is filled only when empty; for NameSpaceStr "Game" and an object named
				// "Hit" the path is "Assets/Game/Sounds/SE/Hit.wav".
				if (src.clip == null)
					src.clip = Resources.LoadAssetAtPath ("Assets/" + NameSpaceStr + "/Sounds/SE/" + seobj.name + ".wav", typeof(AudioClip)) as AudioClip;

				} else {
				// A child without an AudioSource becomes a group node: it gets a SoundGroup at
				// volume 1.0 if it has none, then the same walk continues into its children at any
				// depth.
				SoundGroup soundGroup = seobj.gameObject.GetComponent<SoundGroup> ();
				if (soundGroup == null) {
					soundGroup = seobj.gameObject.AddComponent<SoundGroup> ();
					soundGroup.SetVolume (1.0f);
					}
				foreach (Transform tsform in seobj.transform)
					SetComponent (tsform);
				}
			}

		// SE 全体音量
		public override float MasterVolume
			{
			// Either mute flag forces 0; otherwise SEVolume is scaled by the parent controller,
			// e.g. 0.5 × 0.8 = 0.4. The setter only clamps (1.5 becomes 1.0) and leaves both flags
			// unchanged.
			get { return (Mute || SystemMute) ? 0.0f : SEVolume * master.MasterVolume; }
			set { SEVolume = Mathf.Clamp (value, 0.0f, 1.0f); }
			}

		// システムミュート設定
		public void SetSystemMute (bool m)
			{
			// Kept apart from the Inspector Mute field so either one can silence output without
			// overwriting the other.
			SystemMute = m;
			}

		// システムミュート取得
		public bool GetSystemMute ()
			{
			return SystemMute;
			}

		// オーダー再生する
		public Handle PlayByOrder (string name, Vector3 position = default(Vector3), int id = -1)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				// One-shot players return no handle, so later handle calls cannot target them.
				if (sePlayer.IsPlayOneShot == true) {
					sePlayer.PlayOneShot (position, id);
					return null;
					}
				// Players with ParallelAttenuate entries are played through their clone queue; the
				// result is null when the queue yields no slot.
				if (sePlayer.ParallelAttenuate.Count > 0) {
					SEParallelQueue queue = null;
					if (OutParallelQueue (name, ref queue) == true) {
						SEPlayer play = queue.Play (position, id);
						if (play != null)
							return new Handle (play.id);
						}
					} else if (sePlayer.IntervalSec > 0.0f) {
					// With an interval set, a playing sound is restarted only once PlayTime
					// reaches it: with IntervalSec 0.2 and PlayTime 0.1 the call returns null.
					if (sePlayer.IsPlaying () == false || sePlayer.PlayTime >= sePlayer.IntervalSec) {
						sePlayer.PlayByOrder (position, id);
						return new Handle (sePlayer.id);
						}
					} else {
					// Without an interval, every call plays the single player again.
					sePlayer.PlayByOrder (position, id);
					return new Handle (sePlayer.id);
					}
				}
			return null;
			}

		// オーダー停止
		public void StopByOrder (string name, int id = -1)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				// For a parallel sound this stops all its clones through the queue rather than the
				// original player.
				if (sePlayer.ParallelAttenuate.Count > 0) {
					SEParallelQueue queue = null;
					if (OutParallelQueue (name, ref queue) == true)
						queue.AllStop ();
					} else
					sePlayer.StopByOrder ();
				}
			}

		// オーダー停止
		public void StopByOrder (Handle handle)
			{
			SEPlayer sePlayer = null;
			// A handle can name a single clone, so this stops one voice where the name overload
			// stops them all.
			if (OutSEPlayer (handle, ref sePlayer) == true)
				sePlayer.StopByOrder ();
			}

		// SE 取得
		public SEPlayer GetSEPlayer (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				return sePlayer;
			return null;
			}

		//　ストア再生する
		// @return ハンドル
		public Handle Play (string name, Vector3 position = default(Vector3), bool playingIgnore = false)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				// With playingIgnore set, a sound already playing is left alone and null is
				// returned instead of a handle.
				if (playingIgnore == true && sePlayer.IsPlaying () == true)
					return null;
				// Reset runs before position and Play here and in PlayRestart; the volume, pitch
				// and fade-in variants skip it.
				sePlayer.Reset ();
				sePlayer.SetPosition (position);
				sePlayer.Play ();
				return new Handle (sePlayer.id);
				}
			return null;
			}

		//　ボリュームとピッチを設定してストア再生する
		// @return ハンドル
		public Handle PlaySetVolume (string name, Vector3 position, float volume, bool playingIgnore = false)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				if (playingIgnore == true && sePlayer.IsPlaying () == true)
					return null;
				sePlayer.SetPosition (position);
				sePlayer.Play ();
				// The volume is applied after Play has started the player.
				sePlayer.SetVolume (volume);
				return new Handle (sePlayer.id);
				}
			return null;
			}

		//　ピッチを設定してストア再生する
		// @return ハンドル
		public Handle PlaySetPitch (string name, Vector3 position, float pitch, bool playingIgnore = false)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				if (playingIgnore == true && sePlayer.IsPlaying () == true)
					return null;
				sePlayer.SetPosition (position);
				sePlayer.Play ();
				sePlayer.SetPitch (pitch);
				return new Handle (sePlayer.id);
				}
			return null;
			}

		//　再起動再生する
		public void PlayRestart (string name, Vector3 position)
			{
			// Restarts regardless of current state and returns no handle.
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				sePlayer.Reset ();
				sePlayer.SetPosition (position);
				sePlayer.Play ();
				}
			}

		//　フェードインで再生する
		// @return ハンドル
		public Handle PlayFadeIn (string name, Vector3 position, bool playingIgnore = false)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				if (playingIgnore == true && sePlayer.IsPlaying () == true)
					return null;
				sePlayer.SetPosition (position);
				sePlayer.Play ();
				// The fade coroutine runs on this controller, so it lives as long as this
				// component keeps running coroutines.
				StartCoroutine (sePlayer.FadeIn ());
				return new Handle (sePlayer.id);
				}
			return null;
			}

		//　並列数の余裕を見て再生する
		// @return ハンドル
		public Handle PlayParallel (string name, Vector3 position)
			{
			SEParallelQueue queue = null;
			// Only names that have ParallelAttenuate entries have a queue; any other name logs an
			// error and returns null.
			if (OutParallelQueue (name, ref queue) == true) {
				SEPlayer play = queue.Play (position);
				if (play != null)
					return new Handle (play.id);
				}
			return null;
			}

		//　ポーズのトグル
		public void Pause (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true) {
				// Toggles: playing goes to paused, paused resumes, and a stopped sound is left as
				// it is.
				if (sePlayer.IsPlaying () == true)
					sePlayer.Pause ();
				else if (sePlayer.IsPause () == true)
					sePlayer.Play ();
				}
			}

		// ポーズのトグル
		public void Pause (Handle handle)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true) {
				if (sePlayer.IsPlaying () == true)
					sePlayer.Pause ();
				else if (sePlayer.IsPause () == true)
					sePlayer.Play ();
				}
			}

		//　停止
		public void Stop (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				sePlayer.Stop ();
			}

		// 停止
		public void Stop (Handle handle)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				sePlayer.Stop ();
			}

		//　フェードアウトして停止
		public void FadeOutStop (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				StartCoroutine (sePlayer.FadeOutStop ());
			}

		//　フェードアウトして停止
		public void FadeOutStop (Handle handle)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				StartCoroutine (sePlayer.FadeOutStop ());
			}

		//　全停止
		public void AllStop ()
			{
			// Originals are stopped through SETable and every clone through its queue.
			foreach (SEPlayer sePlayer in SETable.Values)
				sePlayer.Stop ();
			foreach (SEParallelQueue queue in SEQueueTable.Values)
				queue.AllStop ();
			}

		//　全停止
		public void AllFadeOutStop ()
			{
			foreach (SEPlayer sePlayer in SETable.Values)
				StartCoroutine (sePlayer.FadeOutStop ());
			// Originals fade out, but parallel clones are stopped at once.
			foreach (SEParallelQueue queue in SEQueueTable.Values)
				queue.AllStop ();
			}

		//　ボリューム取得
		public float GetVolume (string name, float volume)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				return sePlayer.GetVolume (); 
			// -1 marks a name that was not found.
			return -1.0f;
			}

		//　ボリューム取得
		public float GetVolume (Handle handle, float volume)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				return sePlayer.GetVolume (); 
			return -1.0f;
			}

		//　ボリューム設定
		public void SetVolume (string name, float volume)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				sePlayer.SetVolume (volume); 
			}

		//　ボリューム設定
		public void SetVolume (Handle handle, float volume)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				sePlayer.SetVolume (volume); 
			}

		//　初期化
		public void ResetVolume (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				sePlayer.ResetVolume (); 
			}

		// ピッチコントロール。原点固定。
		public void SetPitch (string name, float pitch)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				sePlayer.SetPitch (pitch);
			}

		// ピッチコントロール。原点固定。
		public void SetPitch (Handle handle, float pitch)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				sePlayer.SetPitch (pitch);
			}

		//　ポジション設定
		public void SetPosition (string name, Vector3 position)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				sePlayer.SetPosition (position); 
			}

		//　ポジション設定
		public void SetPosition (Handle handle, Vector3 position)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				sePlayer.SetPosition (position); 
			}



		// ピッチ初期化
		public void ResetPitch (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				sePlayer.ResetPitch (); 
			}

		// フェードイン
		public void FadeIn (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				StartCoroutine (sePlayer.FadeIn ());
			}

		// フェードイン
		public void FadeIn (string name, float startVolume, float targetVolume, float feadSec)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				StartCoroutine (sePlayer.FadeIn (startVolume, targetVolume, feadSec));
			}

		// フェードアウト
		public void FadeOut (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				StartCoroutine (sePlayer.FadeOut ());
			}

		// フェードアウト
		public void FadeOut (string name, float startVolume, float targetVolume, float feadSec)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				StartCoroutine (sePlayer.FadeOut (startVolume, targetVolume, feadSec));
			}

		//　フェードアウト
		public void FadeOutAll ()
			{
			// Only the originals in SETable fade out; parallel clones keep playing.
			foreach (SEPlayer sePlayer in SETable.Values)
				StartCoroutine (sePlayer.FadeOut ());
			}

		//　プレイ中かどうか
		// @return プレイ中ならtrue
		public bool IsPlaying (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				return sePlayer.IsPlaying ();
			return false;
			}

		//　プレイ中かどうか
		// @return プレイ中ならtrue
		public bool IsPlaying (Handle handle)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				return sePlayer.IsPlaying ();
			return false;
			}

		//　ポーズ中かどうか
		// @return ポーズ中ならtrue
		public bool IsPause (string name)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				return sePlayer.IsPause ();
			return false;
			}

		//　ポーズ中かどうか
		// @return ポーズ中ならtrue
		public bool IsPause (Handle handle)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				return sePlayer.IsPause ();
			return false;
			}

		// 停止中かどうか
		// @return 停止中ならtrue
		public bool IsStop (string name)
			{
			// An unknown name also gives false, so false does not prove the sound is stopped.
			SEPlayer sePlayer = null;
			if (OutSEPlayer (name, ref sePlayer) == true)
				return sePlayer.IsStop ();
			return false;
			}

		// 停止中かどうか
		// @return 停止中ならtrue
		public bool IsStop (Handle handle)
			{
			SEPlayer sePlayer = null;
			if (OutSEPlayer (handle, ref sePlayer) == true)
				return sePlayer.IsStop ();
			return false;
			}

		// Use this for initialization
		void Awake ()
			{
			// The parent SoundController feeds MasterVolume.
			master = GetComponentInParent<SoundController> ();
			// One counter numbers originals and clones together so every handle id is unique: an
			// original with two ParallelAttenuate entries gets 0, its clones 1 and 2, and the next
			// original 3.
			int wkIndex = 0;
			// 自身の SE を SETable に入れる
			SEPlayer[] sePlayers = GetComponentsInChildren<SEPlayer> ();
			foreach (SEPlayer sePlayer in sePlayers) {
				sePlayer.master = this;
				sePlayer.id = wkIndex;
				SEHandleTable [wkIndex] = sePlayer;
				wkIndex++;
				// Keys are object names; a later player with the same name replaces the earlier
				// one here but keeps its own handle.
				SETable [sePlayer.name] = sePlayer;

				// 並列 SE の登録
				if (sePlayer.ParallelAttenuate.Count > 0) {
					SEPlayer[] seList = new SEPlayer[sePlayer.ParallelAttenuate.Count];
					for (int loop = 0; loop < seList.Length; loop++) {
						// The clones are created after GetComponentsInChildren has run, so they
						// never enter sePlayers or SETable and are reached only by handle or
						// through the queue.
						seList [loop] = GameObject.Instantiate (sePlayer) as SEPlayer;
						seList [loop].id = wkIndex;
						SEHandleTable [wkIndex] = seList [loop];
						wkIndex++;
						}
					// Clones are parented under their original only after all of them exist.
					for (int loop = 0; loop < seList.Length; loop++)
						seList [loop].transform.parent = sePlayer.transform;
					SEQueueTable [sePlayer.name] = new SEParallelQueue (sePlayer, seList);
					}
				}
			// 自身の バストグループを Table に入れる
			SoundGroup[] bassGroups = GetComponentsInChildren<SoundGroup> ();
			foreach (SoundGroup bassGroup in bassGroups)
				BassGroupTable [bassGroup.name] = bassGroup;
			// Setup runs once both tables and the group table are filled.
			Setup ();
			}

		void LateUpdate ()
			{
			}

		// サウンドプレイヤー出力
		protected bool OutSEPlayer (string name, ref SEPlayer refSEPlayer)
			{
			// On failure the ref argument is left unchanged and an error is logged; every caller
			// checks the return value before using the player.
			if (SETable.ContainsKey (name) == false) {
				Debug.LogError ("There is NO sound file [" + name + "] !");
				return false;
				}
			refSEPlayer = SETable [name];
			return true;
			}

		// サウンドプレイヤー出力
		protected bool OutSEPlayer (Handle handle, ref SEPlayer refSEPlayer)
			{
			// A null handle, as returned by a failed or one-shot play, is not checked here, so
			// reading handle.ID throws a NullReferenceException.
			if (SEHandleTable.ContainsKey (handle.ID) == false) {
				Debug.LogError ("There is NO HANDLE !");
				return false;
				}
			refSEPlayer = SEHandleTable [handle.ID];
			return true;
			}

		// サウンドプレイヤー出力
		protected bool OutParallelQueue (string name, ref SEParallelQueue refParallelQueue)
			{
			if (SEQueueTable.ContainsKey (name) == false) {
				Debug.LogError ("There is NO parallel sound file [" + name + "] !");
				return false;
				}
			refParallelQueue = SEQueueTable [name];
			return true;
			}

		// 並列SEのキュー
		protected class SEParallelQueue
			{
			/// <summary>
			/// The ring holds only the clones; the original supplies IntervalSec, PreferenceLater
			/// and Single.
			/// </summary>
			SEPlayer originalSE;
			SEPlayer[] circleQueue;
			int maxSize;
			/// <summary>
			/// Next advances before using the slot, so with three slots the order is 1, 2, 0, 1…
			/// </summary>
			int current = 0;

			/// <summary>
			/// Starting at -1 lets the first call pass the interval check whenever IntervalSec is
			/// below Time.time + 1.
			/// </summary>
			float lastPlayTime = -1.0f;

			public SEParallelQueue (SEPlayer original, SEPlayer[] seList)
				{
				originalSE = original;
				circleQueue = seList;
				maxSize = circleQueue.Length;
				}

			public SEPlayer Play (Vector3 position, int id = -1)
				{
				// Order matters: Next picks the slot, PrioritySort renumbers it relative to the
				// new current, the clone is set up and started, then CheckFead fades an older
				// voice.
				SEPlayer play = Next ();
				if (play) {
					PrioritySort ();
					play.Setting (id);
					play.Reset ();
					play.PlayByOrder (position, id);
					CheckFead ();
					return play;
					}
				return null;
				}

			public void AllStop ()
				{
				foreach (SEPlayer se in circleQueue)
					se.StopByOrder ();
				}

			public void AllReset ()
				{
				foreach (SEPlayer se in circleQueue)
					se.Reset ();
				}

			public void AllSeVolume (float volume)
				{
				foreach (SEPlayer se in circleQueue)
					se.SetVolume (volume);
				}

			/// <summary>
			/// Counts clones that are playing right now; Next and CheckFead compare it with maxSize
			/// to detect a full ring.
			/// </summary>
			public int PlayingCount ()
				{
				int count = 0;
				foreach (SEPlayer se in circleQueue) {
					if (se.IsPlaying () == true)
						count++;
					}
				return count;
				}

			SEPlayer Next ()
				{
				SEPlayer se = null;
				float intarval = Time.time - lastPlayTime;
				// The comparison is strict: with IntervalSec 0.1, a last play at 2.00 and now
				// 2.05, no slot is given.
				if (originalSE.IntervalSec < intarval) {
					// When all slots are busy and earlier sounds take priority, the new request is
					// dropped; with PreferenceLater the ring moves on even while full.
					if (PlayingCount () == maxSize && originalSE.PreferenceLater == false)
						return se;
					current = (current + 1) % maxSize;
					se = circleQueue [current];
					lastPlayTime = Time.time;
					}
				return se;
				}

			// 次のインデックス
			SEPlayer HasNext ()
				{
				// Right after Next, the following slot in the ring is the one started longest ago.
				return circleQueue [(current + 1) % maxSize];
				}

			// 前のインデックス
			SEPlayer HasPrev ()
				{
				// The slot started just before the current one.
				return circleQueue [(current + maxSize - 1) % maxSize];
				}

			void PrioritySort ()
				{
				// Both walks end with the same numbers: the newest slot gets 0 and each older slot
				// one more. With maxSize 3 and current 1, slot 1 gets 0, slot 0 gets 1 and slot 2
				// gets 2.
				int index = current;
				if (originalSE.PreferenceLater == true) {
					// 後発優先
					for (int loop = 0; loop < maxSize; loop++) {
						circleQueue [index].SetAttenuatePriority (loop);
						index = (index - 1 + maxSize) % maxSize;
						}
					} else {
					// 発生優先
					for (int loop = maxSize - 1; loop >= 0; loop--) {
						index = (index + 1) % maxSize;
						circleQueue [index].SetAttenuatePriority (loop);
						}
					}
				}

			// 単音 or　上限数を超えた後の２音目
			void CheckFead ()
				{
				// For a Single sound the previous voice is faded out so only the new one
				// continues; otherwise, when every slot is playing, the oldest voice is faded so
				// the next call finds it free.
				if (originalSE.Single) {
					SEPlayer se = HasPrev ();
					se.LaterFadeOutStop ();
					} else {
					if (PlayingCount () == maxSize) {
						SEPlayer se = HasNext ();
						se.LaterFadeOutStop ();
						}

					}
				}
			}
		}
	}

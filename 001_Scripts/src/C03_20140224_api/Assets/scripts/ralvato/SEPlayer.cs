/*
 * Plays positioned sound effects on top of SoundPlayer: each play moves the object, applies a
 * sub-setting by index through Setting, then restarts the base play or fires a one-shot. A
 * negative index with random enabled goes through RandomPlay, which re-enters PlayByOrder with a
 * chosen non-negative index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ralvato
	{
	public class SEPlayer : SoundPlayer
		{
		// フェードアウト・ストップ秒数
		[Header("同時再生フェードアウト秒(0～0.5秒まで)")]
		[Range (0.0f, 0.5f)]
		public float LaterFeadOutSec = 0.0f;

		// 同じ音を再生させない秒数
		[Header("同じ音が再び再生されるまでの秒数")]
		public float IntervalSec = 0.0f;

		// 単独再生
		[Header("単独再生")]
		public bool IsPlayOneShot = false;

		// 同時再生設定
		[Header("同時再生制限数")]
		public List<float> ParallelAttenuate = new List<float> ();

		// 後発優先
		[Header("後発優先")]
		public bool PreferenceLater = true;

		// シングル
		[Header("シングル")]
		public bool Single = true;

		// 同じ音を繰り返し再生させないランダムフラグ
		[System.Serializable]
		public class RandomSetting
			{
			// ランダムフラグ
			[Header("ランダム再生有効")]
			public bool IsRandom = false;

			// スマートランダムフラグ
			[Header("同じ音を繰り返し再生させない")]
			public bool IsSmartRandom = true;
			}

		// ランダム設定クラス
		[Header("ランダム設定")]
		public RandomSetting RandomSet = new RandomSetting ();

		// 最終選択音index
		[HideInInspector]
		int lastSelect = -1;

		// 減衰ボリューム値
		float attenuateVolume = 1.0f;

		// 再生API
		public void PlayByOrder (Vector3 position, int id = -1)
			{
			if (id < 0 && RandomSet.IsRandom == true) {
				RandomPlay (position);
				} else {
				SetPosition (position);
				Setting (id);
				// When the sound is already playing and later requests win, Reset runs before the
				// base PlayByOrder restarts it; otherwise the base call is made without resetting.
				if (IsPlaying () == true && PreferenceLater == true)
					Reset ();
				PlayByOrder ();
				}
			}

		// 乱数再生
		public void RandomPlay (Vector3 position)
			{
			int select = UnityEngine.Random.Range (0, SubSetList.Count);
			// With Count 3, lastSelect 2 and a draw of 2, the pick becomes (2+1)%3 = 0; with Count
			// 1 the result stays 0.
			if (RandomSet.IsSmartRandom == true && select == lastSelect)
				select = (select + 1) % SubSetList.Count;
			lastSelect = select;
			PlayByOrder (position, select);
			}

		// ワンショットプレイ
		public void PlayOneShot (Vector3 position, int id = -1)
			{
			// Nothing is set up or played when MasterVolume is zero or below.
			if (MasterVolume > 0.0f) {
				SetPosition (position);
				Setting (id);
				Reset ();
				VolumeUpdate ();
				audio.PlayOneShot (audio.clip);
				}
			}

		// フェードアウト＆ストップ
		public void LaterFadeOutStop ()
			{
			StartCoroutine (FadeOutStop (LaterFeadOutSec));
			}

		// ポジション設定
		public void SetPosition (Vector3 position)
			{
			transform.position = position;
			}

		// 優先度設定
		public void SetAttenuatePriority (int index)
			{
			// Out-of-range indices leave the previous attenuation in place, which starts at 1.
			if (index >= 0 && index < ParallelAttenuate.Count)
				attenuateVolume = ParallelAttenuate [index];
			}

		// 重複数による減衰ボリューム
		protected override float AttenuateVolume
			{
			get { return attenuateVolume; }
			}


		// Use this for initialization
		protected override void Start ()
			{
			base.Start ();
			}

		// Update is called once per frame
		protected override void Update ()
			{
			base.Update ();
			}
		}
	}

/*
 * Holds the top-level volume: Mute forces reads to 0 without touching the stored value, and writes
 * clamp to 0–1, so 1.5 is stored as 1.
 */
using UnityEngine;

namespace ralvato
	{
	public class SoundController : SoundObject
		{
		// サウンド全体ミュート
		[Tooltip("サウンド全消音")]
		public bool Mute = false;

		// デバッグログ出力
		[Tooltip("デバッグ用ログ出力")]
		public bool DebugLog = false;

		// サウンド全体ボリューム
		[Tooltip("サウンド全体音量")]
		[SerializeField]
		[Range (0.0f, 1.0f)]
		float masterVolume = 1.0f;

		public override float MasterVolume
			{
			get { return (Mute) ? 0.0f : masterVolume; }
			set { masterVolume = Mathf.Clamp (value, 0.0f, 1.0f); }
			}
		}
	}

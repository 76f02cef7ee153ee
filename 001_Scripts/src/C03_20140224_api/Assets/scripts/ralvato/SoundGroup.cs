/*
 * Acts as a bus whose effective volume is its own level times its master's, e.g. 0.5 × 0.8 = 0.4,
 * so master must be assigned before MasterVolume is read.
 */
using UnityEngine;

namespace ralvato
	{
	public class SoundGroup : SoundObject
		{
		// 消音
		[Tooltip("消音")]
		public bool Mute = false;
	
		// バスデフォルトボリューム
		float DefaultVolume = 0.0f;

		// バスコントロールボリューム
		[Tooltip("バス音量")]
		[SerializeField]
		[Range (0.0f, 1.0f)]
		float BassVolume = 1.0f;

		public override float MasterVolume
			{
			get { return (Mute) ? 0.0f : BassVolume * master.MasterVolume; }
			set { BassVolume = Mathf.Clamp (value, 0.0f, 1.0f); }
			}

		// 全子オブジェクトにマスターを登録する
		public void Setup ()
			{
			// 配下の SoundObject に再帰的に呼び出して
			SoundObject[] soundObjects = GetComponentsInChildren<SoundObject> ();
			foreach (SoundObject soundObject in soundObjects) {
				// The search also returns this component, so it is skipped; every other
				// descendant, however deep, gets this group as master directly.
				if (soundObject.Equals (this) == false) {
					soundObject.master = this;
					}
				}
			}

		// ボリュームコントロール
		public void SetVolume (float volume)
			{
			BassVolume = volume;
			}

		// ボリュームリセット
		public void Reset ()
			{
			BassVolume = DefaultVolume;
			}

		void Awake ()
			{
			DefaultVolume = BassVolume;
			}

		// Update is called once per frame
		void Update ()
			{
			}
		}
	}

/*
 * Forms a volume chain: an object with a master forwards MasterVolume reads and writes to it;
 * without one it reads 1 and ignores writes.
 */
using UnityEngine;

namespace ralvato
	{
	public class SoundObject : MonoBehaviour
		{
		// 全体ボリューム
		[HideInInspector]
		public SoundObject master;

		// ID (単音制御用)
		[HideInInspector]
		public int id;

		public virtual float MasterVolume
			{
			get { return (master) ? master.MasterVolume : 1.0f; }
			set { if (master) master.MasterVolume = value; }
			}

		// 全子オブジェクトにマスターを登録する
		public void Setup ()
			{
			// 配下の SoundObject に再帰的に呼び出して
			foreach (Transform tsform in transform) {
				SoundObject so = tsform.GetComponent<SoundObject> ();
				if (so != null) {
					so.master = this;
					// Recursing makes each object's master its immediate parent.
					so.Setup ();
					}
				}
			}
		}
	}

using UnityEngine;

namespace draranor
{
	/// <summary>
	/// 楽曲のBPM値(GetSyncWaitTimeに渡す)
	/// </summary>
	public static class BPM {
		public const float BPM125 = 125f;	//	ゲーム中画面BGM「m01_stage_electro_～」
	}
}

/*
 * On tap, switches the game's mix type, then refreshes the fever gauge with the puzzle's current
 * fever count and fever target.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_ChangeMixType : MonoBehaviour {
		
		public MixType SetMixType;
		
		void OnTap(){
			MonoSingleton<GameManager>.instance.SetMixType(SetMixType);
			MonoSingleton<GameManager>.instance.FeverGaugeContoroller.SetFever(MonoSingleton<PuzzleManager>.instance.FeverNum,MonoSingleton<PuzzleManager>.instance.FerverTarget);
		}
	}
}

/*
 * On tap, switches the game's color type, then refreshes the fever gauge with the puzzle's current
 * fever count and fever target.
 */
using UnityEngine;

namespace draranor
{
	public class Btn_ChangeColorType : MonoBehaviour {
		public ColorType SetColorType;

		void OnTap(){
			MonoSingleton<GameManager>.instance.SetColorType(SetColorType);
			MonoSingleton<GameManager>.instance.FeverGaugeContoroller.SetFever(MonoSingleton<PuzzleManager>.instance.FeverNum,MonoSingleton<PuzzleManager>.instance.FerverTarget);
		}
	}
}

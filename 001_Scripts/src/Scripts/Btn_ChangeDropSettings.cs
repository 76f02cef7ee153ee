/*
 * On tap, applies the configured color type and mix type, rebuilds the puzzle settings and color
 * bits, and recolors the fever gauge for the current fever target.
 */
using UnityEngine;

// 色とミックスタイプを同時に変更できるようにしたもの
namespace draranor
{
	public class Btn_ChangeDropSettings : MonoBehaviour {
		public ColorType SetColorType;
		public MixType SetMixType;
		public bool IsTitle;
		void OnTap(){
			MonoSingleton<GameManager>.instance.SetColorType(SetColorType);
			MonoSingleton<GameManager>.instance.SetMixType(SetMixType);
			MonoSingleton<GameManager>.instance.SetPuzzleSettings();
			MonoSingleton<PuzzleManager>.instance.UpdateColorBit();
			MonoSingleton<GameManager>.instance.FeverGaugeContoroller.SetFeverColor(MonoSingleton<PuzzleManager>.instance.FerverTarget);
			// On the title screen the puzzle is recolored and its start setup is run again;
			// elsewhere it is recolored and the fever laser takes the target's color with alpha
			// from the puzzle parameter LaserAlpha.
			if(IsTitle){
				MonoSingleton<PuzzleManager>.instance.ColorUpdate();
				MonoSingleton<PuzzleManager>.instance.StartSetting();
			}else{
				MonoSingleton<PuzzleManager>.instance.ColorUpdate();
				Color col = MonoSingleton<PuzzleManager>.instance.GetColor(MonoSingleton<PuzzleManager>.instance.FerverTarget);
				col.a = MonoSingleton<PuzzleManager>.instance.Param.LaserAlpha;
				MonoSingleton<FeverEffectManager>.instance.ChangeLaserColor(col);
			}
		}
	}
}

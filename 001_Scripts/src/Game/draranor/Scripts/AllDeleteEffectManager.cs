using UnityEngine;

namespace draranor{
/// <summary>
/// 全消しエフェクト（子のパーティクルを消した色で再生する）
/// </summary>
public class AllDeleteEffectManager : MonoSingleton<AllDeleteEffectManager>{

	public void StartEffect(Color color){
		foreach(ParticleSystem effect in GetComponentsInChildren<ParticleSystem>()){
			effect.startColor = color;
			// Stop before Play restarts an effect that is still running from the beginning, tinted
			// with the new color.
			effect.Stop();
			effect.Play();
		}
	}
}
}

/*
 * Keeps a fixed pool of MaxEffect erase effects created at start. Create hands out the first
 * inactive one, and the other methods apply to every pooled effect.
 */
using UnityEngine;

namespace draranor
{
	public class EraseEffectManager : MonoSingleton<EraseEffectManager> {
		[SerializeField] private int MaxEffect;
		[SerializeField] private GameObject EraseEffectPrefab;
		private EraseEffect[] effectList;
		
		//// // // // // // // // //
		// MonoBehaviourメソッド  //
		//// // // // // // // // //
		
		void Start () {
			effectList = new EraseEffect[MaxEffect];
			for (int i = 0; i < MaxEffect; i++)
			{
				GameObject obj =
					(GameObject)Instantiate(EraseEffectPrefab);
				obj.transform.parent = this.transform;
				effectList[i] = obj.GetComponent<EraseEffect>();
			}
		}
		
		//// // // // // // // // // //
		// EraseEffectManager独自処理 //
		//// // // // // // // // // //
		/// <summary>
		/// Effect起動
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="col"></param>
		public void Create(Vector3 pos, int col)
		{
			foreach (EraseEffect effect in effectList)
			{
				// When every effect is active, the request is dropped and nothing is shown.
				if (effect.IsActive) { continue; }

				effect.Reset(pos, col);
				break;
			}
		}

		public void DeleteEffect()
		{
			// Hides renderers without clearing IsActive, so each effect's curves keep running and
			// its slot stays taken until its alpha reaches zero.
			foreach (EraseEffect effect in effectList)
			{
				effect.DeleteEffect();
			}
		}

		public void SetLayer(string name)
		{
			foreach (EraseEffect effect in effectList)
			{
				effect.SetLayer(name);
			}
		}
	}
}

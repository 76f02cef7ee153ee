/*
 * Keeps pools of pop-up effects for scores, combo counts, combo bonuses, norma bonuses and
 * all-clear bonuses, plus one shared chain counter. Start instantiates MaxEffect disabled copies
 * of each prefab under this object, so every Create call relies on Start having run. Each request
 * reuses the first pooled effect whose IsActive is false. When all effects in that pool are busy,
 * the request is dropped without any error. AllEffectHide ends whatever is active in every pool
 * and hides the chain counter.
 */
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// スコアエフェクトマネージャ
	/// </summary>
	public class ComboEffectManager : MonoSingleton<ComboEffectManager> {
		/// <summary>
		/// Size of every pool. With 10, ten scores can float at once and an eleventh request shows
		/// nothing. With 0 the arrays are empty and each Create does nothing.
		/// </summary>
		[SerializeField]int MaxEffect;
		[SerializeField]GameObject ScoreEffectPrefab;	//	ScoreEffectプレハブ
		[SerializeField]GameObject ChainEffectPrefab;
		[SerializeField]GameObject ComboEffectPrefab;			//	コンボ数のScoreEffectプレハブ
		[SerializeField]GameObject ComboBonusEffectPrefab;		//	コンボボーナスのScoreEffectプレハブ
		[SerializeField]GameObject NormaBonusEffectPrefab;		//	ノルマボーナスのNormaBonusEffectプレハブ
		[SerializeField]GameObject AllEreseBonusEffectPrefab;	//	全消しボーナスのNormaBonusEffectプレハブ

		ScoreEffect[] ScoreeffectList;
		ChainEffect chainEffect;
		ScoreEffect[] CombeffectList;
		ScoreEffect[] ComboBonuseffectList;
		NormaBonusEffect[] NormaBonuseffectList;
		NormaBonusEffect[] AllEreseBonuseffectList;

		void Start ()
		{
			ScoreeffectList = new ScoreEffect[MaxEffect];

			// Only one chain effect exists, so repeated Create_Chain calls move and renumber this
			// same object instead of spawning more.
			GameObject cha = (GameObject)Instantiate(ChainEffectPrefab);
			cha.transform.parent = this.transform;
			chainEffect = cha.GetComponent<ChainEffect>();
			cha.SetActive(false);

			for(int i = 0;i < MaxEffect;i++){
				GameObject go = (GameObject)Instantiate(ScoreEffectPrefab);
				go.transform.parent = this.transform;
				go.SetActive(false);
				ScoreeffectList[i] = go.GetComponent<ScoreEffect>();
			}

			CombeffectList = CreateEffects<ScoreEffect>(ComboEffectPrefab);
			ComboBonuseffectList = CreateEffects<ScoreEffect>(ComboBonusEffectPrefab);
			NormaBonuseffectList = CreateEffects<NormaBonusEffect>(NormaBonusEffectPrefab);
			AllEreseBonuseffectList = CreateEffects<NormaBonusEffect>(AllEreseBonusEffectPrefab);
		}

		// プレハブからエフェクトをMaxEffect個作る
		T[] CreateEffects<T>(GameObject prefab) where T : Component {
			T[] list = new T[MaxEffect];
			for(int i = 0;i < MaxEffect;i++){
				GameObject go = (GameObject)Instantiate(prefab);
				go.transform.parent = this.transform;
				go.SetActive(false);
				list[i] = go.GetComponent<T>();
			}
			return list;
		}

		// 空いているエフェクトで数字を表示
		void Create(ScoreEffect[] list,Vector3 pos,int num,Vector3 scale){
			// Scans in array order and takes the first idle effect; the break makes sure only one
			// effect is used per call.
			foreach(ScoreEffect eff in list){
				if(eff.IsActive)continue;

				eff.Reset(pos,num,scale);
				break;
			}
		}

		void Create(NormaBonusEffect[] list,Vector3 pos,int num,Vector3 scale,int color){
			foreach(NormaBonusEffect eff in list){
				if(eff.IsActive)continue;

				eff.Reset(pos,num,scale,color);
				break;
			}
		}

		// スコアの表示
		public void Create_Score(Vector3 pos,int score){
			Create_Score(pos,score,Vector3.one);
		}

		public void Create_Score(Vector3 pos,int score,Vector3 Scale){
			foreach(ScoreEffect eff in ScoreeffectList){
				if(eff.IsActive)continue;

				eff.Reset(pos,score,Scale);
				break;
			}
		}

		// チェインの表示
		public void Create_Chain(Vector3 pos,int num){
			Create_Chain(pos,num,Vector3.one);
		}

		public void Create_Chain(Vector3 pos,int num,Vector3 scale){
			chainEffect.Reset(pos,num,scale);
		}

		public void HideChainEffect(){
			chainEffect.Hide();
		}

		// コンボ数の表示
		public void Create_Combo(Vector3 pos,int combo,Vector3 scale){
			Create(CombeffectList,pos,combo,scale);
		}

		// コンボボーナスの表示(コンボ数とボーナス)
		public void Create_ComboBonus(Vector3 pos,int combo,int bonus){
			Create_ComboBonus(pos,combo,bonus,Vector3.one);
		}

		public void Create_ComboBonus(Vector3 pos,int combo,int bonus,Vector3 scale){
			// The combo count and the bonus come from two separate pools at the same position and
			// scale, so one combo bonus takes one slot in each pool.
			Create_Combo(pos,combo,scale);
			Create(ComboBonuseffectList,pos,bonus,scale);
		}

		// ノルマボーナスの表示(colorはノルマの色)
		public void Create_NormaBonus(Vector3 pos,int bonus,Vector3 scale,int color){
			Create(NormaBonuseffectList,pos,bonus,scale,color);
		}

		// 全消しボーナスの表示(colorは消した色)
		public void Create_AllEreseBonus(Vector3 pos,int bonus,int color){
			Create_AllEreseBonus(pos,bonus,Vector3.one,color);
		}

		public void Create_AllEreseBonus(Vector3 pos,int bonus,Vector3 scale,int color){
			Create(AllEreseBonuseffectList,pos,bonus,scale,color);
		}

		// 表示中のエフェクトを全部消す(リトライ時)
		public void AllEffectHide(){
			Hide(ScoreeffectList);
			Hide(CombeffectList);
			Hide(ComboBonuseffectList);
			Hide(NormaBonuseffectList);
			Hide(AllEreseBonuseffectList);
			HideChainEffect();
		}

		void Hide(ScoreEffect[] list){
			foreach(ScoreEffect eff in list){
				// Only active effects are ended, by message name, so ScoreEffect runs its own end
				// handling; idle ones are left untouched.
				if(eff.IsActive) eff.SendMessage("AnimEnd");	//	ScoreEffectの終了処理
			}
		}

		void Hide(NormaBonusEffect[] list){
			foreach(NormaBonusEffect eff in list){
				if(eff.IsActive) eff.EffectEnd();
			}
		}
	}
}

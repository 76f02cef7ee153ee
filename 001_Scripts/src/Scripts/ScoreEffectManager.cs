using UnityEngine;

namespace draranor
{
	/// <summary>
	/// スコアエフェクトマネージャ
	/// </summary>
	public class ScoreEffectManager : MonoSingleton<ScoreEffectManager> {
		[SerializeField]int MaxEffect;
		[SerializeField]GameObject ScoreEffectPrefab;	//	ScoreEffectプレハブ
		[SerializeField]GameObject ChainEffectPrefab;

		ScoreEffect[] ScoreeffectList;
		ChainEffect chainEffect;

		void Start ()
		{
			ScoreeffectList = new ScoreEffect[MaxEffect];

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
	}
}

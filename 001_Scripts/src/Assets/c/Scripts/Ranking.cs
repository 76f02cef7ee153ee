/*
 * Keeps a descending table of the top rankNum scores in PlayerPrefs, either one shared table or
 * one per stage number, optionally with a name beside each score. Every SetScore call loads all
 * slots into arrays, inserts the new entry at its sorted place and writes every slot back.
 * GetHighScore and GetRank read the stored keys directly, so they see whatever the last save left.
 * Slots never written read back as 0.
 */
using UnityEngine;

namespace draranor
{
	public class Ranking : MonoBehaviour {

		/// <summary>
		/// Number of slots every loop in the class reads, writes or resets; changing it changes how
		/// many keys are touched.
		/// </summary>
		public static int rankNum = 10;
		
		public static string KeyInt = "Ranking_int";
		public static string KeyName_int = "Ranking_name_int";
		public static string KeyFloat = "Ranking_Float";
		public static string KeyName_float = "Ranking_name_float";
		public static string KeyTeam = "draranor";

		public static void SetScore(int score){
			int[] tmpArr = new int[rankNum];
			
			// 現在のランクを読み込む
			LoadScore(tmpArr);
			
			// The loop walks down from the top. At the first slot whose stored score is <= the
			// carried one, the carried score takes that slot and the displaced score is carried
			// on, so each lower entry shifts down one and the last drops off. For example,
			// [90,70,50] with 70 becomes [90,70,70]. A score below every entry changes nothing.
			int tmpScore = score;
			
			// スコアを並び替える(ランキング)
			for(int i = 0; i < rankNum; ++ i){
				int x = tmpArr[i];
				if(x <= tmpScore){
					// 今回のスコアをランキングに登録する
					tmpArr[i] = tmpScore;
					
					// ランクインした順位に、ランクインしていないスコアを挿入する
					tmpScore = x;
				}
			}
			
			// 計算結果をランク情報に記録
			SaveScore(tmpArr);
		}

		public static void SaveScore(int[] scores){
			for(int i = 0; i < scores.Length; ++ i){
				// Key is KeyTeam + KeyInt + index, the same score keys the named overload writes,
				// so named and unnamed calls share one table.
				PlayerPrefs.SetInt(KeyTeam + KeyInt + i, scores[i]);
			}
		}
		
		public static void LoadScore(int[] scores){
			for(int i = 0; i < scores.Length; ++ i){
				scores[i] = PlayerPrefs.GetInt(KeyTeam + KeyInt + i);
			}
		}

		public static int GetHighScore(){
			return PlayerPrefs.GetInt(KeyTeam + KeyInt + 0);
		}
		
		/// <summary>
		/// Returns a 1-based rank: the first slot whose stored score is &lt;= score, so a tie ranks
		/// level with the stored entry; rankNum + 1 means it would not enter the table.
		/// </summary>
		public static int GetRank(int score){
			for(int i = 0; i < rankNum; ++ i){
				int x = PlayerPrefs.GetInt(KeyTeam + KeyInt + i);
				if(x <= score){
					return i + 1;
				}
			}
			
			return rankNum + 1;
		}

		public static int GetRank(int score, int stage){
			for(int i = 0; i < rankNum; ++ i){
				// Stage keys put the stage number between KeyTeam and KeyInt, which keeps each
				// stage's table apart from the shared one.
				int x = PlayerPrefs.GetInt(KeyTeam + stage + KeyInt + i);
				if(x <= score){
					return i + 1;
				}
			}
			
			return rankNum + 1;
		}

		public static void SetScore(int score, string name){
			int[] tmpArr = new int[rankNum];
			string[] names = new string[rankNum];
			
			// 現在のランクを読み込む
			LoadScore(tmpArr, names);
			
			int tmpScore = score;
			string tmpName = name;
			
			// スコアを並び替える(ランキング)
			for(int i = 0; i < rankNum; ++ i){
				int x = tmpArr[i];
				string str = names[i];
				// Because of <=, a new name with the same score lands above the older one.
				if(x <= tmpScore){
					tmpArr[i] = tmpScore;
					names[i] = tmpName;
					
					tmpScore = x;
					tmpName = str;
				}
			}
			
			// 計算結果をランク情報に記録
			SaveScore(tmpArr, names);
		}
		
		public static void SetScore(int score, string name, int stage){
			int[] tmpArr = new int[rankNum];
			string[] names = new string[rankNum];
			
			// 現在のランクを読み込む
			LoadScore(tmpArr, names, stage);
			
			int tmpScore = score;
			string tmpName = name;
			
			// スコアを並び替える(ランキング)
			for(int i = 0; i < rankNum; ++ i){
				int x = tmpArr[i];
				string str = names[i];
				if(x <= tmpScore){
					tmpArr[i] = tmpScore;
					names[i] = tmpName;
					
					tmpScore = x;
					tmpName = str;
				}
			}
			
			// 計算結果をランク情報に記録
			SaveScore(tmpArr, names, stage);
		}

		private static void SaveScore(int[] scores, string[] names){
			for(int i = 0; i < scores.Length; ++ i){
				PlayerPrefs.SetInt(KeyTeam + KeyInt + i, scores[i]);
				PlayerPrefs.SetString(KeyTeam + KeyName_int + i, names[i]);
			}
		}
		
		private static void SaveScore(int[] scores, string[] names, int stage){
			for(int i = 0; i < scores.Length; ++ i){
				PlayerPrefs.SetInt(KeyTeam + stage + KeyInt + i, scores[i]);
				PlayerPrefs.SetString(KeyTeam + stage + KeyName_int + i, names[i]);
			}
		}
		
		public static void LoadScore(int[] scores, string[] names){
			for(int i = 0; i < scores.Length; ++ i){
				scores[i] = PlayerPrefs.GetInt(KeyTeam + KeyInt + i);
				names[i] = PlayerPrefs.GetString(KeyTeam + KeyName_int + i);
			}
		}
		
		public static void LoadScore(int[] scores, string[] names, int stage){
			for(int i = 0; i < scores.Length; ++ i){
				scores[i] = PlayerPrefs.GetInt(KeyTeam + stage + KeyInt + i);
				names[i] = PlayerPrefs.GetString(KeyTeam + stage + KeyName_int + i);
			}
		}
		
		public static int GetHighScore(int stage){
			return PlayerPrefs.GetInt(KeyTeam + stage + KeyInt + 0);
		}

		public static void RankingReset(){
			for(int i=0;i<rankNum;i++){
				PlayerPrefs.SetInt(KeyTeam + KeyInt + i, 0);
				PlayerPrefs.SetString(KeyTeam + KeyName_int + i, string.Empty);
			}
		}

		public static void RankingReset(int stage){
			for(int i=0;i<rankNum;i++){
				PlayerPrefs.SetInt(KeyTeam + stage + KeyInt + i, 0);
				PlayerPrefs.SetString(KeyTeam + stage + KeyName_int + i, string.Empty);
			}
		}
	}
}

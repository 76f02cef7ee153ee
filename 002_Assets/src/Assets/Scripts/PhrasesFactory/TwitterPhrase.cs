/*
 * Builds ready-to-post Twitter texts for three games. Each static method puts the score into fixed
 * text, adds a second line with the shared site URL and ends with hashtags; no state is kept
 * between calls.
 */
using UnityEngine;
using submit;

public class TwitterPhrase : MonoBehaviour
{

	/* Twitter定型文 */
	
	static readonly string url = "http://www.tsukuren-games.example/tsukuren/"; // つくれんサイトのURL
	
	// ****************************************
	// つくれん V 登録済み
	// HOTDOG!
	// ****************************************
	public static string HotDog(int score)
	{
		// The int is concatenated as decimal text, so a score of 120 gives "スコア120m".
		return "無料アプリ「HOTDOG!」でスコア" + score + "mでした。【つくれん V】" + "\n" +
		            "公式→" + url + " #つくれん #HOTDOG! #FENNEFEN";
	}

	public static string FLIK(int score)
	{
		return "無料アプリ「flick Spinner」で" + score + "点獲得したよ！みんなもやってみよう！【つくれん V】" + "\n" +
			"公式→" + url + " #つくれん #Flick Spinner #FENNEFEN";
	}
	
	// ****************************************
	// つくれん V 登録済み
	// MOIMOI
	// ****************************************
	public static string MoiMoi(int score)
	{
		return "無料アプリ「はしりよるよる」で" + score + "ｍ追いかけたよ！【つくれん V】" + "\n" +
		            "僕より長く追いかけられる奴はいるのかな？" + "\n" +
		            "公式→" + url + " #つくれん #はしりよるよる #FENNEFEN";
	}
}

using UnityEngine;

public class PopupUtility {
	public enum RESULT{
		STAY = -1,
		YES = 0,
		NO = 1,
		NOT_DISPLAY_NEXT = 2
	}
	
	// ポップアップの結果
	private static RESULT androidResult = RESULT.STAY;
	
	/****
	 * ポップアップ出現
	 * 
	 * @param title_str タイトルテキスト
	 * @param message_str メッセージテキスト
	 * @param yes_str Yesボタンのテキスト
	 */
	public static void OpenPopupWindow(string title_str, string message_str, string yes_str)
	{
		OpenPopupWindow(title_str, message_str, yes_str, "あとで", "次回以降表示しない");
	}

	/****
	 * ポップアップ出現
	 * @param title_str タイトルテキスト
	 * @param message_str メッセージテキスト
	 * @param yes_str Yesボタンのテキスト
	 * @param no_str Noボタンのテキスト
	 * @param etc_str 第三選択肢のテキスト ( android のみの場合 nullを指定してください）
	 */
	public static void OpenPopupWindow(string title_str, string message_str, string yes_str, string no_str, string etc_str)
	{
		androidResult = RESULT.STAY;
		
		AndroidInterface.GeneratePop(title_str, message_str, yes_str, no_str, etc_str);
	}
	
	/****
     * ポップアップの結果を返す
     * @return: RESULT.YES / RESULT.NO / RESULT.NOT_DISPLAY_NEXT / RESULT.STAY(結果を取得できない場合）
	 */
	public static RESULT getResult()
	{
		return androidResult;
	}
	
	public static void setResult(RESULT result)
	{
		androidResult = result;

		Debug.Log(result);
	}
}

/*
 * Static link and dialog texts for a review prompt, plus a separate shorter text set marked ios6.
 */
using UnityEngine;

namespace submit
{
	public class UrlToReview
	{
		public static string url = "market://details?id=com.example.android.inhex";

		public static string title = "【あそびラボ】";
		public static string mes = "楽しんでもらえたでしょうか\n\n見つけたテクニックや感想を\n投稿していってください！";
		public static string yes = "投稿する";
		public static string late = "後で";
		public static string no_forever = "再表示\nしない";

		public static string ios6Mes = "見つけたテクニックや感想を\n投稿していってください！";
		public static string ios6Yes = "投稿する";
		public static string ios6late = "後で";
		public static string ios6no_forever = "再表示しない";

		public static float GetiOSVersion()
		{
			// This is a constant and does not query the device, so callers always get 10.
			return 10.0f;
		}
	}
}

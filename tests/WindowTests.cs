// ウィンドウの仕事のテスト: タイトルのスライダー、オプション、ヘルプ、ランキング、ポーズ、リトライ、タイトルへ、リザルト。
// 規則: ScoreManager.GetRank のしきい値、WindowManager のウィンドウの積み重ね、PageController の一周、PlayerPrefs から読み戻す設定。
using System.Linq;
using UnityEngine;
using draranor;
using Xunit;

namespace INHEX.Tests
{
	public class WindowTests
	{
		/// <summary>"親/…/名前" の GameObject (非アクティブも)。</summary>
		static GameObject Go(string path)
		{
			string[] parts = path.Split('/');
			return Host.AllObjects.First(o =>
			{
				if (o.name != parts[^1]) return false;
				int i = parts.Length - 2;
				for (Transform t = o.transform.parent; t != null && i >= 0; t = t.parent) if (t.name == parts[i]) i--;
				return i < 0;
			});
		}

		/// <summary>
		/// Reads a member by name, including private ones such as "RankingNumbers" or "isLock".
		/// </summary>
		static T Get<T>(object o, string name) { return Player.Build.Get<T>(o, name); }

		static WindowManager Wm { get { return Object.FindObjectOfType<WindowManager>(); } }
		static float Y(string path) { return Go(path).transform.localPosition.y; }
		static bool Hit(string path) { return Go(path).GetComponent<Collider2D>().enabled; }
		static Color Tint(string path) { return Go(path).GetComponent<SpriteRenderer>().color; }
		static string Sprite(string path) { return Go(path).GetComponent<SpriteRenderer>().sprite.name; }
		static bool SamePlace(string a, string b) { return Go(a).transform.position == Go(b).transform.position; }
		/// <summary>
		/// Single throws unless exactly one of Page_1 to Page_3 under the window is active, so it
		/// also checks that only one page shows.
		/// </summary>
		static int Page(string window) { return Enumerable.Range(1, 3).Single(i => Go(window + "/Page_" + i).activeSelf); }
		/// <summary>
		/// Gray is the tint of unselected title slider buttons; Off is the tint of the unchosen
		/// side of a toggle.
		/// </summary>
		static readonly Color Gray = new Color(0.5f, 0.5f, 0.5f, 1f), Off = new Color(0.4f, 0.4f, 0.4f, 1f);

		/// <summary>ゲームを始め、score 点を足し (消した時に PuzzleManager がするように ScoreManager.AddScore)、
		/// 盤面を放っておいて詰むまで。リザルトが出た時に止める。</summary>
		static void PlayToResult(Play p, int score)
		{
			// 4.5 seconds after Start is enough for the board to become playable before score is
			// added.
			p.Do("wait 1", "tap Btn_Start", "wait 4.5");
			ScoreManager.instance.AddScore(score);
			// Steps one at a time, at most 7200 steps, and stops as soon as Result opens, so the
			// caller starts right at the moment the window appears.
			for (int i = 0; i < 60 * 120 && !Wm.Result.activeSelf; i++) Host.Step();
			Assert.True(Wm.Result.activeSelf);
		}

		// ---- 1. タイトルのスライダー ----

		[Fact]
		public void TitleSliderOpensOnTheTappedContentAndClosesBySameButtonOrClose()
		{
			using var p = new Play();
			p.Do("wait 1", "tap Btn_SliderOpen_Ranking", "wait 1");
			// 0.6 is the open height of the slider and -12 the closed one.
			Assert.Equal(0.6f, Y("Title/Slider"), 3);
			Assert.True(Go("Title/Content_Ranking").activeSelf);
			Assert.Equal(10, Get<NumberDisplay_Fix[]>(Go("Title/Content_Ranking").GetComponent<RankingManager>(), "RankingNumbers").Length);	// Init が来た
			// The tapped button is white and the others turn Gray.
			Assert.Equal((Color.white, Gray), (Tint("Btn_SliderOpen_Ranking"), Tint("Btn_SliderOpen_Option")));

			p.Do("tap Btn_SliderOpen_Help", "wait 1");	// 開いたまま中身だけ替わる
			Assert.Equal((true, false, 0.6f), (Go("Title/Content_Help").activeSelf, Go("Title/Content_Ranking").activeSelf, Y("Title/Slider")));
			p.Do("tap Btn_SliderOpen_Help", "wait 1");	// 同じボタンでもう一度: 閉じる
			Assert.Equal(-12f, Y("Title/Slider"), 3);
			Assert.Equal(Color.white, Tint("Btn_SliderOpen_Ranking"));

			p.Do("tap Btn_SliderOpen_Option", "wait 1", "tap Btn_SliderClose", "wait 1");
			Assert.Equal(-12f, Y("Title/Slider"), 3);
			// A close from Btn_SliderClose resets the chosen content, so tapping the same button
			// opens the slider again instead of toggling it shut.
			p.Do("tap Btn_SliderOpen_Option", "wait 1");	// 閉じるボタンの後は同じ中身でも開く
			Assert.Equal(0.6f, Y("Title/Slider"), 3);
		}

		// ---- 2. オプション (タイトル) と、次の起動で読み戻す設定 ----

		[Fact]
		public void OptionsMuteTheSoundAndSetTheDropColoursAndTheNextStartReadsThemBack()
		{
			using var p = new Play();
			p.Do("wait 1", "tap Btn_SliderOpen_Option", "wait 1");
			// 初めて: BGM と SE は ON、色の三原色のグラデーション
			Assert.Equal((false, false), (Sound.BGM.Mute, Sound.SE.Mute));
			// The active side of a toggle is white and takes no taps; the other side is Off and
			// tappable.
			Assert.Equal((Color.white, Off, false, true), (Tint("Title/Btn_BGMToggle_On"), Tint("Title/Btn_BGMToggle_Off"), Hit("Title/Btn_BGMToggle_On"), Hit("Title/Btn_BGMToggle_Off")));
			Assert.True(SamePlace("Title/SelectFlip", "Title/Btn_ChangeDropSettings_GradationColor"));
			float credit = Go("Title/Credit").GetComponent<sub_CreditController>().Min_Height;
			// The credit text scrolls above its minimum height while Options is open.
			Assert.True(Y("Title/CreditText") > credit);	// クレジットが流れる

			p.Do("tap Btn_BGMToggle_Off", "tap Btn_SEToggle_Off", "tap Btn_ChangeDropSettings_MixLight", "wait 0.5");
			Assert.Equal((true, true), (Sound.BGM.Mute, Sound.SE.Mute));
			// Muting sets the title track volume to 0.
			Assert.Equal(0f, Sound.BGM.GetBGMPlayer(SoundData.BGM.m00_title_electro_intro_loop_sus).Audio.volume);
			Assert.Equal((Off, Color.white, true, false), (Tint("Title/Btn_SEToggle_On"), Tint("Title/Btn_SEToggle_Off"), Hit("Title/Btn_SEToggle_On"), Hit("Title/Btn_SEToggle_Off")));
			PuzzleManager pm = PuzzleManager.instance;
			Assert.Equal((ColorType.LIGHT, MixType.MIXED), (pm.ColorType, pm.MixType));
			Assert.True(pm.ColorBit.ORANGE < 0);	// 光の三原色のビット
			Assert.Equal(pm.GetSprite(pm.FerverTarget), Get<SpriteRenderer>(GameManager.instance.FeverGaugeContoroller, "FeverHexsa").sprite);
			// Puzzle 22 is expected to draw the fever target sprite on the title pattern.
			Assert.Equal(pm.GetSprite(pm.FerverTarget), Player.View.Puzzles()[22].spRenderer.sprite);	// タイトルの模様
			Assert.True(SamePlace("Title/SelectFlip", "Title/Btn_ChangeDropSettings_MixLight"));
			p.Do("tap Btn_SliderOpen_Help", "tap Btn_SliderOpen_Option");
			// Switching to Help and back resets the credits to Min_Height.
			Assert.Equal(credit, Y("Title/CreditText"), 2);	// 開き直すと最初から

			// 次の起動 (同じ prefs)
			Player.Program.Start("draranor_Game", false, p.PrefsFile);
			p.Do("wait 1", "tap Btn_SliderOpen_Option", "wait 1");
			Assert.Equal((true, true), (Sound.BGM.Mute, Sound.SE.Mute));
			Assert.Equal((Off, Color.white, true, false), (Tint("Title/Btn_BGMToggle_On"), Tint("Title/Btn_BGMToggle_Off"), Hit("Title/Btn_BGMToggle_On"), Hit("Title/Btn_BGMToggle_Off")));
			Assert.Equal((ColorType.LIGHT, MixType.MIXED), (PuzzleManager.instance.ColorType, PuzzleManager.instance.MixType));
			Assert.True(SamePlace("Title/SelectFlip", "Title/Btn_ChangeDropSettings_MixLight"));
			p.Do("tap Btn_BGMToggle_On", "wait 0.1");
			Assert.False(Sound.BGM.Mute);
			// Turning BGM on writes 1 back to PlayerPrefs.
			Assert.Equal(1, PlayerPrefs.GetInt("draranorBGM"));
		}

		// ---- 3. ヘルプ (PageController の一周) ----

		[Fact]
		public void HelpPagesTurnByButtonsAndSwipesAndWrapAroundShowingTheCurrentColours()
		{
			using var p = new Play();
			// The light gradation is chosen first, so the help sprites must carry the
			// "gradation_light" names.
			p.Do("wait 1", "tap Btn_SliderOpen_Option", "wait 1", "tap Btn_ChangeDropSettings_GradationLight", "tap Btn_SliderOpen_Help", "wait 1");
			Assert.Equal(1, Page("Title"));
			Assert.Equal("help1_hex0_gradation_light", Sprite("Title/Page_1/HelpHex_0"));
			Assert.Equal("help3_hex2_gradation_light", Sprite("Title/Page_3/HelpHex_2"));
			p.Do("tap Btn_ChangePage_Back");
			Assert.Equal(3, Page("Title"));	// 1 の前は 3
			p.Do("tap Btn_ChangePage_Next");
			Assert.Equal(1, Page("Title"));	// 3 の次は 1
			p.Do("tap Btn_ChangePage_Next", "tap Btn_ChangePage_Next");
			Assert.Equal(3, Page("Title"));
			p.Do("swipe HelpSwipe right");
			Assert.Equal(1, Page("Title"));
			p.Do("swipe HelpSwipe left");
			Assert.Equal(3, Page("Title"));
			// A tap without movement counts as no swipe.
			p.Do("tap HelpSwipe");	// 動かさずに離した: めくらない
			Assert.Equal(3, Page("Title"));
			p.Do("tap Btn_SliderOpen_Option", "tap Btn_ChangeDropSettings_MixColor", "tap Btn_SliderOpen_Help");
			Assert.Equal((3, "help3_hex1_mix_color"), (Page("Title"), Sprite("Title/Page_3/HelpHex_1")));	// ページはそのまま、絵は新しい設定
		}

		// ---- 4. ランキング (リザルトの上に積む) ----

		[Fact]
		public void RankingShowsTheTenBestWithLettersAndHighlightsTheLastGame()
		{
			using var p = new Play();
			// Eleven scores are saved before the game; with the game's 70000 there are twelve, so
			// 2000 and 1000 drop out of the ten shown.
			foreach (int s in new[] { 1000, 310000, 5000, 65000, 210000, 2000, 110000, 15000, 35000, 3000, 4000 }) Ranking.SetScore(s);
			Player.Program.Start("draranor_Game", false, p.PrefsFile);
			// 70000 lands in fourth place.
			PlayToResult(p, 70000);
			p.Do("wait 1");
			// No new record, because 310000 is already higher.
			Assert.False(Go("NewRecord").activeSelf);
			p.Do("tap Btn_CreateWidow_Ranking", "wait 1");
			// Where keeps the array's order, so the equality holds only if both windows are
			// activated.
			Assert.Equal(new[] { "Ranking", "Result" }, new[] { "Ranking", "Result" }.Where(w => Get<GameObject>(Wm, w).GetComponent<GUI_Window>().IsActivate));
			Assert.False(Hit("Btn_Restart_True_Result"));	// 下のウィンドウはタップを受けない
			int[] shown = Enumerable.Range(1, 10).Select(i => Go("Ranking/Score_" + i).GetComponent<NumberDisplay_Fix>().DispNum).ToArray();
			Assert.Equal(new[] { 310000, 210000, 110000, 70000, 65000, 35000, 15000, 5000, 4000, 3000 }, shown);
			// Substring(5) drops the "rank_" prefix of the sprite name, as in "rank_S".
			Assert.Equal(new[] { "SSS", "SS", "S", "A", "A", "B", "C", "D", "D", "D" }, Enumerable.Range(1, 10).Select(i => Sprite("Ranking/Rank_" + i).Substring(5)));
			// Row 4 holds the last game's score and is tinted.
			Assert.Equal(new Color(1f, 0.8f, 0.2f, 1f), Tint("Ranking/ScoreFolder/bg_4"));
			// All rows other than 4 stay white.
			Assert.Equal(new[] { Color.white }, Enumerable.Range(1, 10).Where(i => i != 4).Select(i => Tint("Ranking/RankFolder/bg_" + i)).Distinct());

			p.Do("tap Btn_SliderClose_Ranking", "wait 1");
			// Closing Ranking leaves only Result open, which takes taps again.
			Assert.Equal((false, 1), (Wm.Ranking.activeSelf, Wm.OpenWindowNum));
			Assert.True(Hit("Btn_Restart_True_Result"));	// リザルトが前に戻る
			p.Do("tap Btn_CreateWidow_Ranking", "wait 1");
			Assert.True(Wm.Ranking.activeSelf);
		}

		// ---- 5. ポーズ (ロック中は断る) ----

		[Fact]
		public void PauseStopsTheGameSlidesInTheWindowAndDucksTheMusicButNotWhileLocked()
		{
			using var p = new Play();
			string refused = p.Do("wait 1", "pause", "resume", "tap Btn_Pause");
			// On the title the pause button is inactive, so the tap is refused in the output.
			Assert.Contains("?? no active object named Btn_Pause", refused);	// タイトルでは出ていない
			Assert.False(PauseManager.instance.GetPause());

			p.Do("tap Btn_Start", "wait 4.5", "tap Btn_Pause", "wait 1");
			Puzzle hex = Player.View.Puzzles()[0];
			Assert.True(PauseManager.instance.GetPause());
			// Pause disables the puzzle manager and the hex colliders and pauses the drag
			// particles.
			Assert.Equal((false, false, true), (PuzzleManager.instance.enabled, hex.GetComponent<Collider2D>().enabled, Go("DragParticle").GetComponent<ParticleSystem>().isPaused));
			Assert.Equal(-0.4f, Y("Pause/Window"), 3);
			// Pause halves the master BGM volume; resuming restores 1.
			Assert.Equal(0.5f, Sound.BGM.MasterVolume, 3);
			Assert.Equal((true, "btn_pause_on"), (Go("Pause/Content_Help").activeSelf, Sprite("Btn_Pause")));
			// Swiping left from page 1 wraps to page 3 in the pause help as well.
			p.Do("swipe HelpSwipe left");	// 0.8 倍のヘルプもスワイプでめくれる
			Assert.Equal(3, Page("Pause"));

			p.Do("tap Btn_ChangeContents_Option", "tap Btn_ChangeDropSettings_MixColor", "wait 0.2");
			// Switching to Option hides Help and shows the option selector.
			Assert.Equal((true, false, true), (Go("Pause/Content_Option").activeSelf, Go("Pause/Content_Help").activeSelf, Go("Select_Option").activeSelf));
			Assert.Equal((ColorType.COLOR, MixType.MIXED), (PuzzleManager.instance.ColorType, PuzzleManager.instance.MixType));
			Assert.True(SamePlace("Pause/SelectFlip", "Pause/Btn_ChangeDropSettings_MixColor"));

			ParticleSystem laser = Object.FindObjectOfType<FeverEffectHermitian>().GetComponent<ParticleSystem>();
			// Started while paused, so unpausing has to leave it playing.
			laser.Play();	// 隠した時に粒の無かったレーザーが、閉じる前に放ち始める
			laser.enableEmission = true;
			p.Do("tap Btn_Pause", "wait 1");
			Assert.False(PauseManager.instance.GetPause());
			Assert.Equal((true, true, false), (PuzzleManager.instance.enabled, hex.GetComponent<Collider2D>().enabled, Wm.Pause.activeSelf));
			// Particles that were stopped before pause stay stopped after resume.
			Assert.False(Go("FeverParticle").GetComponent<ParticleSystem>().isPlaying);	// 止まっていた粒子は止まったまま
			Assert.Equal(1f, Sound.BGM.MasterVolume, 3);

			p.Do("tap Btn_Help", "wait 1");	// ヘルプのボタンはヘルプのページで開く
			// Btn_Help pauses just like Btn_Pause, opening on the Help content, and tapping it
			// again closes the window.
			Assert.Equal((true, true, "btn_help_on"), (PauseManager.instance.GetPause(), Go("Pause/Content_Help").activeSelf, Sprite("Btn_Help")));
			p.Do("tap Btn_Help", "wait 1");
			Assert.Equal((false, false), (PauseManager.instance.GetPause(), Wm.Pause.activeSelf));
		}

		// ---- 6. リトライ (WindowManager の積み重ね) ----

		[Fact]
		public void RetryDialogLocksTheGameButtonsAndRestartsTheGameFromZero()
		{
			using var p = new Play();
			p.Do("wait 1", "tap Btn_Start", "wait 4.5");
			ScoreManager.instance.AddScore(5000);
			p.Do("tap Btn_Help", "wait 1");
			// Records sorting orders of the Pause window, including inactive children, before the
			// dialog goes on top.
			int[] orders = Wm.Pause.GetComponentsInChildren<SpriteRenderer>(true).Select(r => r.sortingOrder).ToArray();
			p.Do("tap Btn_Restart", "wait 1.5");
			Assert.Equal((2, true, true), (Wm.OpenWindowNum, Wm.Pause.activeSelf, Wm.RetryDialog.activeSelf));
			// With the dialog open, the game buttons and the Pause window underneath take no taps.
			Assert.Equal((false, false, false), (Hit("Btn_Pause"), Hit("Btn_Help"), Hit("Btn_Restart")));	// ゲームのボタンと下のウィンドウ

			p.Do("tap Btn_DialogClose", "wait 1.5");
			Assert.Equal((1, false), (Wm.OpenWindowNum, Wm.RetryDialog.GetComponent<GUI_Window>().IsActivate));
			Assert.Equal((true, true, true), (Hit("Btn_Pause"), Hit("Btn_Help"), Hit("Btn_Restart")));
			// After the dialog closes, each sorting order is the same as before it opened.
			Assert.Equal(orders, Wm.Pause.GetComponentsInChildren<SpriteRenderer>(true).Select(r => r.sortingOrder));	// 下げた分だけ戻る

			// The Help tap while the dialog is up must leave the dialog open.
			p.Do("tap Btn_Restart", "wait 1.5", "tap Btn_Help");	// ダイアログの間はヘルプも効かない
			Assert.True(Wm.RetryDialog.GetComponent<GUI_Window>().IsActivate);
			// Confirming closes every window, unpauses and resets the score from 5000 to 0.
			p.Do("tap Btn_Restart_True", "wait 1.5");
			Assert.Equal((0, false, false, false), (Wm.OpenWindowNum, Wm.IsWindowOpen, Wm.Pause.activeSelf, Wm.RetryDialog.GetComponent<GUI_Window>().IsActivate));
			Assert.Equal((0, false, true), (ScoreManager.instance.score, PauseManager.instance.GetPause(), Hit("Btn_Pause")));
			// The normal stage track returns at 0.7 and the crush track is silent.
			Assert.Equal(0.7f, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_intro_loop_sus), 2);	// 普通の曲
			Assert.Equal(0f, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus), 2);
			// Steps up to 300 times until the new board becomes active.
			for (int i = 0; i < 300 && !PuzzleManager.instance.IsActive; i++) Host.Step();
			Assert.True(PuzzleManager.instance.IsActive);	// 新しい盤面が始まる
		}

		// ---- 7. タイトルへ ----

		[Fact]
		public void BackToTitleReloadsTheSceneWithOneSoundManager()
		{
			using var p = new Play();
			p.Do("wait 1", "tap Btn_Start", "wait 4.5", "tap Btn_Pause", "wait 1", "tap BtnTitle", "wait 1.5");
			GameManager before = GameManager.instance;
			// The second tap must not trigger a second load, so the output shows the scene name
			// once.
			string o = p.Do("tap Btn_Title_True", "tap Btn_Title_True", "wait 4", "show");	// 二度押しは一度
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, @"\[scene\] draranor_Game"));
			Assert.Contains("windows open: Title", o);
			// The old GameManager was destroyed with the scene, and Unity's == reports destroyed
			// objects as null.
			Assert.True(before == null && GameManager.instance != null);	// 作り直されて、探し直す
			// Exactly one SoundManager exists after the reload.
			Assert.Single(Object.FindObjectsOfType<SoundManager>());
			Assert.False(Sound.BGM.IsPlaying(SoundData.BGM.m01_stage_electro_intro_loop_sus));
			Assert.True(Sound.BGM.IsPlaying(SoundData.BGM.m00_title_electro_intro_loop_sus));
			Assert.Equal(1f, Sound.BGM.MasterVolume, 3);	// ポーズで半分にした音量は戻る
		}

		// ---- 8. リザルト ----

		[Fact]
		public void ResultShowsScoreRankAndNewRecordThenPlaysTheRankEffectAndUnlocksExtra()
		{
			using var p = new Play();
			// 120000 is expected to reach rank S and to be a new record.
			PlayToResult(p, 120000);
			SpriteRenderer rank = Go("Result/Rank").GetComponent<SpriteRenderer>();
			p.Do("wait 0.1");
			// The rank sprite stays hidden while the window slides in.
			Assert.False(rank.enabled);	// 滑り込む間は見せない
			// An app pause and resume after game over must not pause the game.
			string o = p.Do("wait 2", "pause", "resume");
			Assert.Contains("PopupWIndow : DisplayWindowHighScore", p.Output);
			Assert.Contains("[audio] play fx_good_rank_in_w_a_01", o);
			Assert.Equal((120000, true, "rank_S", true), (Go("ResultScore").GetComponent<NumberDisplay_Fix>().DispNum, Go("NewRecord").activeSelf, rank.sprite.name, rank.enabled));
			Assert.True(Go("Kirakira").GetComponent<ParticleSystem>().isPlaying);
			// The result unlocks Extra and saves it as 1 in PlayerPrefs.
			Assert.Equal((1, true), (PlayerPrefs.GetInt("draranorExtra"), GameManager.instance.GetExtraRelese()));
			Assert.False(PauseManager.instance.GetPause());	// ゲームオーバーの後はアプリのポーズでも止めない
			Assert.False(Wm.Pause.activeSelf);

			p.Do("tap Btn_Restart_True_Result", "wait 1");
			// Restarting from the result hides the window and the rank and stops the sparkles.
			Assert.Equal((false, false, false), (Wm.Result.activeSelf, rank.enabled, Go("Kirakira").GetComponent<ParticleSystem>().isPlaying));
			Assert.False(Get<bool>(PauseManager.instance, "isLock"));
		}

		// ---- 規則: ランクのしきい値 (と、デザイナーの InitResult(true, rank)) ----

		[Fact]
		public void RankThresholdsSplitScoresAndTheDesignersResultShowsTheRanksScore()
		{
			using var p = new Play();
			ScoreManager sm = ScoreManager.instance;
			RankParameter r = sm.RankParam;
			// Thresholds are listed in the enum's order, so index i is also (RESULTRANK)i, from D
			// at 0 to SSS at 6.
			int[] at = { r.DRank, r.CRank, r.BRank, r.ARank, r.SRank, r.SSRank, r.SSSRank };
			for (int i = 0; i < at.Length; i++)
			{
				// A score equal to a threshold gets that rank, and one point less gets the rank
				// below; for example, ARank - 1 is B.
				Assert.Equal((RESULTRANK)i, sm.GetRank(at[i]));
				if (i > 0) Assert.Equal((RESULTRANK)(i - 1), sm.GetRank(at[i] - 1));
				Assert.Equal(at[i], sm.GetRankScore((RESULTRANK)i));
			}
			// int.MaxValue still maps to the top rank.
			Assert.Equal(RESULTRANK.SSS, sm.GetRank(int.MaxValue));

			// Makes the result window show a chosen rank without playing a game.
			Wm.Init = eSCENES.RESULT;	// WindowManager.Start が RESULT で始まる時のように
			Wm.SetRank = RESULTRANK.SS;
			Wm.LaunchWindow(Wm.Init);
			p.Do("wait 1");
			// The score shown is the SS threshold, and the result controller holds SS.
			Assert.Equal((r.SSRank, RESULTRANK.SS), (Go("ResultScore").GetComponent<NumberDisplay_Fix>().DispNum, Go("ResultContents").GetComponent<ResultController>().nowRank));
		}
	}
}

// ランチャーと端末の仕事のテスト: ロゴとフェード、レビューのポップアップ、ツイート、アプリのポーズ、音の環境 (Android / iOS)、小さな部品。
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using draranor;
using submit;
using Xunit;

namespace INHEX.Tests
{
	public class PhoneTests
	{
		static int Count(string output, string text) { return Regex.Matches(output, Regex.Escape(text)).Count; }

		static void Until(Func<bool> done)
		{
			for (int i = 0; i < 1200 && !done(); i++) Host.Step();
			Assert.True(done());
		}

		/// <summary>アプリをもう一度起動する (同じ prefs で、Player と同じ道)。</summary>
		static void Relaunch(Play p) { Player.Program.Start("Logo", false, p.PrefsFile); }

		/// <summary>ゲームを始め、score 点でゲームオーバー (盤面が詰んだ時に PuzzleManager がするように) にして、リザルトが開くまで。</summary>
		static void PlayToResult(Play p, int score)
		{
			p.Do("tap Btn_Start", "wait 6");
			ScoreManager.instance.AddScore(score);
			GameManager.instance.GameOverReady();
			p.Do("wait 1.5");
			Assert.True(GameObject.Find("Result") != null);
		}

		static void PhoneState(bool headphones, bool music, float volume)
		{
			NativeStandIn.SetHeadphones(headphones);
			NativeStandIn.SetMusicPlaying(music);
			NativeStandIn.SetVolume(volume);
		}

		static bool BgmMuted { get { return Sound.BGM.GetSystemMute(); } }
		static bool SeMuted { get { return Sound.SE.GetSystemMute(); } }

		// ---- 1. 起動 ----

		[Fact]
		public void LaunchShowsTwoLogosThenFadesIntoTheGameAndCountsTheLaunch()
		{
			using var p = new Play("Logo");
			SpriteRenderer logo = GameObject.Find("LogoManager").GetComponent<SpriteRenderer>();
			p.Do("wait 0.9");
			Assert.Equal(("logo_fennefen", 1f), (logo.sprite.name, logo.color.a));
			p.Do("wait 0.35");
			Assert.InRange(logo.color.a, 0.2f, 0.8f);	// 一つ目が消えていく
			p.Do("wait 1.25");
			Assert.Equal(("logo_briverex", 1f), (logo.sprite.name, logo.color.a));
			Until(() => Fade.instance != null && Fade.instance.getState() == Fade.STATE.FADE_IN);
			Assert.Equal("Logo", Host.SceneName);
			Until(() => Host.SceneName == "draranor_Game");
			Assert.True(Fade.instance.GetComponent<SpriteRenderer>().color.a > 0.9f);	// 暗いまま変わり、明けていく
			p.Do("wait 0.6");
			Assert.True(Fade.instance == null);
			Assert.Equal(1, PlayerPrefs.GetInt("submit_launch_key_count"));
		}

		[Fact]
		public void ATapSkipsTheLogosAndSceneChangeByNameFadesToo()
		{
			using var p = new Play("Logo");
			p.Do("wait 0.3", "tap LogoManager", "wait 0.6");
			Assert.Equal("draranor_Game", Host.SceneName);
			p.Do("wait 1");
			SceneManager.SceneChange("SoundTest");
			Assert.Equal(Fade.STATE.FADE_IN, Fade.instance.getState());
			p.Do("wait 0.4");
			Assert.Equal("draranor_Game", Host.SceneName);
			p.Do("wait 0.2");
			Assert.Equal("SoundTest", Host.SceneName);
			p.Do("wait 0.6");
			Assert.True(Fade.instance == null);
		}

		// ---- 2. レビューのポップアップ ----

		[Fact]
		public void AfterThreeLaunchesANewRecordOpensTheReviewDialogAndReviewOpensTheStore()
		{
			using var p = new Play("Logo");
			Relaunch(p);
			Relaunch(p);
			p.Do("wait 4");
			PlayToResult(p, 1234);
			string shown = p.Do("wait 1");
			Assert.Contains("[android] GeneratePop(【あそびラボ】", shown);
			Assert.Equal(0, PlayerPrefs.GetInt("submit_launch_key_count"));
			// 出ている間、PopupWindow を見るボタンは何もしない
			string taps = p.Do("tap TwitterButton", "tap Btn_CreateWidow_Ranking", "answer -1");
			Assert.DoesNotContain("startActivity", taps);
			Assert.True(GameObject.Find("Ranking") == null);
			Assert.Contains("[url] market://details?id=com.example.android.inhex", p.Do("answer 0"));
			Assert.Equal((int)PopupWindow.STATE.NO_POPUP_FOREVER, PlayerPrefs.GetInt("submit_launch_key_state"));
			Relaunch(p);	// 「しない」の後は数えない
			Assert.Equal(0, PlayerPrefs.GetInt("submit_launch_key_count"));
		}

		[Fact]
		public void PopupStatesDecideWhichResultAsksAndATapDuringTheWaitCancels()
		{
			using var p = new Play("Logo");
			Relaunch(p);
			Relaunch(p);
			p.Do("wait 4");
			PopupWindow popup = PopupWindow.Instance;
			Assert.Equal((0, 3), (popup.mState, popup.mLaunchCount));
			popup.DisplayPopupWindow();	// 「初めて」では結果だけでは聞かない
			Assert.DoesNotContain("GeneratePop", p.Do("wait 1.2"));
			popup.DisplayPopupWindowHighScore();
			Assert.DoesNotContain("GeneratePop", p.Do("wait 0.5", "click 320 300", "wait 1"));	// 待つ間のタップで取りやめ
			popup.DisplayPopupWindowHighScore();
			Assert.Contains("GeneratePop", p.Do("wait 1.1"));
			p.Do("answer 1");	// あとで
			Assert.Equal((int)PopupWindow.STATE.LATE_POPUP, popup.mState);
			Assert.False(popup.IsPopupWindow());

			Relaunch(p); Relaunch(p);
			p.Do("wait 4");
			PlayToResult(p, 0);	// 二回の起動では足りない
			Assert.DoesNotContain("GeneratePop", p.Do("wait 1.2"));
			Relaunch(p);
			p.Do("wait 4");
			PopupWindow.Instance.DisplayPopupWindowHighScore();	// 「あとで」の後は新記録では聞かない
			Assert.DoesNotContain("GeneratePop", p.Do("wait 1.2"));
			PlayToResult(p, 0);
			Assert.Contains("GeneratePop", p.Do("wait 1"));
			p.Do("answer 2");	// 再表示しない
			Assert.Equal((int)PopupWindow.STATE.NO_POPUP_FOREVER, PlayerPrefs.GetInt("submit_launch_key_state"));
		}

		// ---- 3. ツイート ----

		[Fact]
		public void TheTweetButtonSendsTheScoreAsAnAndroidShareIntent()
		{
			using var p = new Play();
			PlayToResult(p, 4321);
			string tweet = p.Do("tap TwitterButton");
			Assert.Contains("[android] new android.content.Intent(android.intent.action.SEND)", tweet);
			Assert.Contains("[android] putExtra(android.intent.extra.TEXT, 無料アプリ「INHEX」で4321点を獲得しました。", tweet);
			Assert.Contains("[android] setType(text/plain)", tweet);
			Assert.Contains("[android] startActivity(android.content.Intent)", tweet);
		}

		// ---- 4. アプリのポーズ ----

		[Fact]
		public void GoingToTheBackgroundInAGamePausesItAndGivesBackAudioFocusOnce()
		{
			using var p = new Play("Logo");
			Assert.Equal(1, Count(p.Do("pause"), "restoreAudioFocus"));	// ロゴの間は sub_OnAppPause が送る
			p.Do("resume", "wait 4");
			p.Do("tap Btn_Start", "wait 6");
			Assert.Equal(1, Count(p.Do("pause"), "[android] restoreAudioFocus()"));
			Assert.True(PauseManager.instance.GetPause());
			Assert.Contains("windows open: Pause", p.Do("show"));
			string back = p.Do("resume");
			Assert.Equal(1, Count(back, "setAudioFocus"));
			Assert.Equal(19, Count(p.Do("wait 3.5"), "setAudioFocus"));	// 三秒の間、確かめ続ける
			Assert.Equal(0, Count(p.Do("wait 1"), "setAudioFocus"));
			Assert.True(PauseManager.instance.GetPause());	// 戻ってもポーズのまま
		}

		[Fact]
		public void ThePauseWindowDoesNotOpenWhileLockedInTheStartAnimationOrAlreadyPaused()
		{
			using var p = new Play();
			p.Do("wait 1", "pause", "resume");	// タイトル (ロック中)
			Assert.False(PauseManager.instance.GetPause());
			p.Do("tap Btn_Start");
			Until(() => GameGUIController.instance.StartingNow);
			p.Do("pause", "resume");
			Assert.False(PauseManager.instance.GetPause());
			p.Do("wait 2", "tap Btn_Pause", "wait 1");
			Assert.True(PauseManager.instance.GetPause());
			p.Do("pause", "resume", "wait 1");	// 二度押しにならない (閉じない)
			Assert.True(PauseManager.instance.GetPause());
			Assert.True(GameObject.Find("Pause") != null);
		}

		[Fact]
		public void OnIOSTheMusicIsMutedDuringThePauseAndComesBackUnlessMutedBeforeOrOtherMusicPlays()
		{
			PhoneState(true, false, 0.5f);
			using var p = new Play("Logo", ios: true);
			p.Do("wait 4.5");
			Assert.Equal("draranor_Game", Host.SceneName);
			p.Do("pause");
			Assert.True(BgmMuted);
			p.Do("resume", "wait 0.2");
			Assert.True(BgmMuted);	// 15 フレーム待つ
			p.Do("wait 0.1");
			Assert.False(BgmMuted);

			p.Do("pause", "music on", "resume", "wait 0.5");	// 他のアプリの音楽
			Assert.True(BgmMuted);
			p.Do("music off");
			Assert.False(BgmMuted);
			p.Do("headphones out", "pause", "resume", "wait 0.5");	// 前からミュート
			Assert.True(BgmMuted);
		}

		// ---- 5. Android の音の環境 ----

		[Fact]
		public void TheAndroidPluginIsTakenAtLaunchAndItsCallbacksMuteAndUnmute()
		{
			using var p = new Play("Logo");
			Assert.Contains("[android] initHeadPhonePluggedOut()", p.Output);
			Assert.Contains("[android] setAudioFocus()", p.Output);
			p.Do("wait 4");
			p.Do("headphones out");
			Assert.True(BgmMuted && SeMuted);
			p.Do("headphones in");
			Assert.False(BgmMuted || SeMuted);
			p.Do("headphones out", "volume 0.8");
			Assert.False(BgmMuted || SeMuted);
			p.Do("headphones out", "music on");	// 他の音楽は iOS だけ: 何も変わらない
			Assert.True(BgmMuted && SeMuted);
		}

		// ---- 6. iOS の音の環境 ----

		[Fact]
		public void OnIOSOtherMusicHeadphonesAndTheVolumeButtonMuteAndUnmute()
		{
			PhoneState(true, true, 0.5f);
			using var p = new Play("Logo", ios: true);	// 起動の時に他のアプリが鳴っている
			p.Do("wait 4.5");
			Assert.True(BgmMuted);
			Assert.False(SeMuted);
			p.Do("music off");
			Assert.False(BgmMuted);
			p.Do("headphones out");
			Assert.True(BgmMuted && SeMuted);
			p.Do("volume 0.6");	// 抜いた後の音量ボタンで戻る
			Assert.False(BgmMuted || SeMuted);
			p.Do("music on", "volume 0.8");	// 抜いていなければ音量ボタンでは戻さない
			Assert.True(BgmMuted);
			p.Do("headphones in", "headphones out", "headphones in");	// 他の音楽が鳴っていれば挿しても戻さない
			Assert.True(BgmMuted && SeMuted);
			p.Do("music off", "headphones out", "headphones in");
			Assert.False(BgmMuted || SeMuted);
		}

		[Fact]
		public void OneSoundEnvironmentAndOneSoundManagerSurviveReloads()
		{
			PhoneState(true, false, 0.5f);
			using var p = new Play("Logo", ios: true);
			p.Do("wait 4.5");
			SoundEnvInterfaceIOS env = UnityEngine.Object.FindObjectOfType<SoundEnvInterfaceIOS>();
			SoundManager sound = SoundManager.instance;
			PlayToResult(p, 0);
			Assert.Contains("[scene] draranor_Game", p.Do("tap Btn_Title_True_Result", "wait 3"));	// タイトルへ (GameManager.GoTitle)
			Assert.Equal(new[] { env }, UnityEngine.Object.FindObjectsOfType<SoundEnvInterfaceIOS>());
			Assert.Equal(new[] { sound }, UnityEngine.Object.FindObjectsOfType<SoundManager>());
			p.Do("headphones out");	// 残ったものがまだ見ている
			Assert.True(BgmMuted);
		}

		// ---- 7. 小さな部品 ----

		[Fact]
		public void SmallParts()
		{
			using var p = new Play();
			FrameSkipManager skip = FrameSkipManager.Instance;
			Host.Step(0.3f);
			Assert.True(skip.isFrameSkip);
			Host.Step();
			Assert.False(skip.isFrameSkip);

			GameObject spinner = new GameObject("Spinner");
			spinner.AddComponent<Rot>();
			p.Do("wait 0.1");
			Assert.Equal(-3f * 6, spinner.transform.eulerAngles.z, 1);	// 一フレーム 3 度、時計回り

			GameObject parent = new GameObject("Parent");
			GameObject child = new GameObject("Child");
			child.transform.SetParent(parent.transform);
			Animator anim = child.AddComponent<Animator>();
			anim.eventTimes = new[] { 0.5f };
			anim.eventNames = new[] { "AnimDestroy" };
			child.AddComponent<Anim_Destroyer>().DestroyParent = true;
			anim.SetTrigger("Play");
			p.Do("wait 0.4");
			Assert.True(parent != null);
			p.Do("wait 0.2");
			Assert.True(parent == null && child == null);

			// 名前の重複: DestorySelf でなければ前の方が消える (DestorySelf は SoundManager の再読み込みで)
			GameObject old = new GameObject("Dup");
			GameObject dup = new GameObject("Dup");
			dup.AddComponent<CheckDuplicationSelf>();
			p.Do("wait 0.1");
			Assert.True(old == null && dup != null);
			GameObject first = new GameObject("Dup2"), second = new GameObject("Dup2");
			first.AddComponent<CheckDuplicationSelf>();	// Find が自分を返しても、もう一つを見つける
			p.Do("wait 0.1");
			Assert.True(second == null && first != null);

			// 小数の数字: , の地域でも、指数になる小ささでも、数字と点だけ
			NumberDisplay number = Player.Build.Get<NumberDisplay>(Player.Build.Get<ChainEffect>(ComboEffectManager.instance, "chainEffect"), "chainDisplay");
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try { number.SetDisp(2.5f); number.SetDisp(0.00001f); }
			finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
			Assert.Equal("0.00001", string.Concat(number.GetComponentsInChildren<Digit>(true).Select(d => d.GetComponent<SpriteRenderer>().sprite.name.Replace("digit_dot", ".")[^1..])));

			Assert.Contains("スコア987m", TwitterPhrase.HotDog(987));
			Assert.Contains("で987点獲得", TwitterPhrase.FLIK(987));
			Assert.Contains("で987ｍ追いかけた", TwitterPhrase.MoiMoi(987));
		}

		[Fact]
		public void GameTimerTypesEndOnceLoopOrCarryOver()
		{
			using var p = new Play("SoundTest");
			GameTimer normal = new GameTimer(0.1f), once = new GameTimer(0.1f, GameTimer.TYPE.ONE_SHOT),
				loop = new GameTimer(0.1f, GameTimer.TYPE.LOOP), smooth = new GameTimer(0.1f, GameTimer.TYPE.LOOP_SMOOTH);
			GameTimer[] all = { normal, once, loop, smooth };
			bool[] Tick() { Host.Step(0.04f); return all.Select(t => t.Update()).ToArray(); }
			Assert.Equal(new[] { false, false, false, false }, Tick());
			Assert.Equal(0.04f, normal.elapsedTime, 3);
			Assert.Equal(new[] { false, false, false, false }, Tick());
			Assert.Equal(new[] { true, true, true, true }, Tick());	// 0.12 秒
			Assert.Equal(new[] { 1f, 1f, 1f, 0.2f }, all.Select(t => (float)Math.Round(t.timeRate, 3)));
			Assert.Equal(new[] { true, false, false, false }, Tick());	// 0.16 秒: NORMAL は上限のまま、ONE_SHOT は一度だけ
			Assert.Equal(new[] { 1f, 1f, 0.4f, 0.6f }, all.Select(t => (float)Math.Round(t.timeRate, 3)));
			once.Reset();
			Assert.Equal(0f, once.timeRate);
			Assert.False(once.IsTimeUp());

			GameTimer zero = new GameTimer(0f), zeroOnce = new GameTimer(0f, GameTimer.TYPE.ONE_SHOT);
			Assert.Equal((true, true), (zero.Update(), zero.Update()));
			Assert.Equal((true, false), (zeroOnce.Update(), zeroOnce.Update()));
		}
	}
}

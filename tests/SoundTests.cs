// 音の仕事のテスト: シーンの SoundManager の下の Sound.BGM と Sound.SE (ralvato)、ゲームの使い方、音の単体テストの画面。
using System.Linq;
using System.Reflection;
using UnityEngine;
using draranor;
using ralvato;
using Xunit;

namespace INHEX.Tests
{
	public class SoundTests
	{
		static readonly string Title = SoundData.BGM.m00_title_electro_intro_loop_sus, Stage = SoundData.BGM.m01_stage_electro_intro_loop_sus,
			Crush = SoundData.BGM.m01_stage_electro_crush_intro_loop_sus, Voice = SoundData.SE.voice_female_ai_link_start_w_a_01,
			Slide = SoundData.SE.foley_prop_program_slide_w_a_01, Shine = SoundData.SE.fx_shining_w_h_01, Many = SoundData.SE.fx_shining_w_j_01;

		/// <summary>
		/// Bgm and Se return the player's AudioSource, so the tests can check the volume, pitch and
		/// time that actually reach Unity.
		/// </summary>
		static AudioSource Bgm(string name) { return Sound.BGM.GetBGMPlayer(name).Audio; }
		static AudioSource Se(string name) { return Sound.SE.GetSEPlayer(name).Audio; }

		[Fact]
		public void GameMusicTitleThenStagePairCrossFadedOnWarningDuckedInPauseAndFadedOutBackToTitle()
		{
			using var p = new Play();
			p.Do("wait 0.5");
			Assert.True(Sound.BGM.IsPlaying(Title));
			p.Do("tap Btn_Start", "wait 2");
			Assert.True(Sound.BGM.IsStop(Title));
			// The stage and crush tracks play together, so a warning only has to crossfade between
			// them.
			Assert.True(Sound.BGM.IsPlaying(Stage) && Sound.BGM.IsPlaying(Crush));
			// Still early in the ramp to 0.7.
			Assert.InRange(Sound.BGM.GetVolume(Stage), 0.01f, 0.3f);	// 5 秒で 0.7 へ
			Assert.Equal(0f, Bgm(Crush).volume);
			p.Do("wait 4.5");
			GameManager gm = GameManager.instance;	// 脅威 (白が半分を超える): クロスフェード。一度目は鳴らさない
			// isPlayFirst is private. If it is set, one Warning is spent on the silent first call,
			// so the next call plays the voice.
			if ((bool)typeof(GameManager).GetField("isPlayFirst", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gm)) gm.Warning();
			gm.Warning();
			// EndsWith makes sure the warning voice is the last thing printed.
			Assert.EndsWith("[audio] play " + SoundData.SE.voice_female_ai_warning_w_a_01 + "\n", p.Output);
			p.Do("wait 2.2");
			Assert.Equal(0f, Sound.BGM.GetVolume(Stage));
			Assert.Equal(0.7f, Sound.BGM.GetVolume(Crush), 3);
			p.Do("tap Btn_Pause", "wait 0.3");
			Assert.Equal(0.5f, Sound.BGM.MasterVolume);	// ポーズ中は半分
			// 0.7 × the pause master of 0.5 = 0.35.
			Assert.Equal(0.35f, Bgm(Crush).volume, 3);
			p.Do("tap BtnTitle", "wait 1.5", "tap Btn_Title_True", "wait 1.2");
			// Only output after the confirming tap is searched, so the scene reload is known to
			// come from it.
			Assert.Contains("[scene] draranor_Game", p.Output.Split("tap Btn_Title_True")[1]);
			Assert.True(Sound.BGM.IsPlaying(Title));
			Assert.InRange(Bgm(Crush).volume, 0.01f, 0.5f);	// 小節を待って 1.46 秒で消える
			Assert.Contains("[audio] stop " + Crush, p.Do("wait 1"));
			Assert.True(Sound.BGM.IsStop(Stage) && Sound.BGM.IsStop(Crush));
		}

		[Fact]
		public void MusicPausesResumesStopsAndFadesBySubSettingOrToATarget()
		{
			using var p = new Play("SoundTest");
			Sound.BGM.Play(Stage);
			p.Do("wait 1");
			Sound.BGM.PauseAll();
			p.Do("wait 1");
			Assert.True(Sound.BGM.IsPause(Stage));
			float at = Bgm(Stage).time;
			Sound.BGM.Play(Stage);
			// Pause keeps the position, and playing again resumes from it.
			Assert.Equal(at, Bgm(Stage).time);	// 続きから
			Sound.BGM.StopAll();
			Assert.True(Sound.BGM.IsStop(Stage));
			// Stop rewinds to sample 0, unlike pause.
			Assert.Equal(0, Bgm(Stage).timeSamples);

			Sound.BGM.Play(Title, 0);	// サブ設定 0: 2 秒でフェードイン、フェードアウト
			p.Do("wait 1");
			Assert.InRange(Bgm(Title).volume, 0.4f, 0.6f);
			p.Do("wait 1.2");
			Assert.Equal(1f, Bgm(Title).volume);
			// Stopping with sub setting 0 fades out over 2 s, so the track is still playing at 1
			// s.
			Sound.BGM.Stop(Title, 0);
			p.Do("wait 1");
			Assert.True(Sound.BGM.IsPlaying(Title));
			Assert.InRange(Bgm(Title).volume, 0.4f, 0.6f);
			p.Do("wait 1.2");
			Assert.True(Sound.BGM.IsStop(Title));

			Sound.BGM.Play(Title);
			Sound.BGM.FadeOut(Title, 1f, 0.2f, 1f);
			p.Do("wait 1.2");
			// Ends at 0.2 after the one-second fade.
			Assert.Equal(0.2f, Sound.BGM.GetVolume(Title));
			Sound.BGM.FadeIn(Title, 0.2f, 0.8f, 0.5f);
			p.Do("wait 0.6");
			Assert.Equal(0.8f, Bgm(Title).volume, 3);
			Sound.BGM.ResetVolume(Title);
			// Volume is reset before the stop fade, so the fade runs from the normal level.
			Sound.BGM.FadeOutStop(Title, 0.5f);
			p.Do("wait 0.6");
			Assert.True(Sound.BGM.IsStop(Title));
		}

		[Fact]
		public void MusicJumpsBackByTheLoopPastIntroPlusLoopAndSyncWaitCountsToTheNextBar()
		{
			using var p = new Play("SoundTest");
			Sound.BGM.Play(Title);
			BGMPlayer title = Sound.BGM.GetBGMPlayer(Title);
			// One bar is 4 × 60 / 125 = 1.92 s, so end = 38.4 s.
			float bar = 4 * 60f / 125f, end = 20 * bar;	// イントロ 4 小節 + ループ 16 小節
			title.PlayTime = end - 0.1f;
			p.Do("wait 0.3");
			// From 38.3 s the track passes 38.4 and jumps back 16 bars (30.72 s), landing near
			// 7.68 s plus the remaining play time.
			Assert.InRange(title.PlayTime, end - 16 * bar, end - 16 * bar + 0.3f);
			title.PlayTime = 1f;
			// At 1.0 s the next bar is at 1.92 s, so the wait is 0.92 s.
			Assert.Equal(bar - 1f, Sound.BGM.GetSyncWaitTime(125f, Title), 3);	// 1 小節 1.92 秒
		}

		[Fact]
		public void EffectPlaysByOrderWithTheDefaultOrASubSettingAndStopsAtItsClipEnd()
		{
			using var p = new Play("SoundTest");
			Assert.NotNull(Sound.SE.PlayByOrder(Slide, Vector3.zero, 3));
			// Sub setting 3 sets pitch 1.33. The plain PlayByOrder below goes back to pitch 1.
			Assert.Equal(1.33f, Se(Slide).pitch);
			p.Do("wait 0.2");
			Assert.True(Sound.SE.IsPlaying(Slide));
			// 0.4 s of clip at pitch 1.33 lasts about 0.3 s, so the stop is logged during the
			// second wait.
			Assert.Contains("[audio] stop " + Slide, p.Do("wait 0.2"));	// 0.4 秒 / 1.33
			Assert.True(Sound.SE.IsStop(Slide));
			Sound.SE.PlayByOrder(Slide);
			Assert.Equal(1f, Se(Slide).pitch);

			Sound.SE.PlayByOrder(Voice);
			p.Do("wait 0.5");
			// The voice has a 0.3 s fade, so at 0.15 s it is partway down.
			Sound.SE.StopByOrder(Voice);	// 0.3 秒でフェードアウト
			p.Do("wait 0.15");
			Assert.InRange(Se(Voice).volume, 0.2f, 0.8f);
			p.Do("wait 0.2");
			Assert.True(Sound.SE.IsStop(Voice));
		}

		[Fact]
		public void DelayedEffectStartsLateWithItsSubSettingAndCanBeStopped()
		{
			using var p = new Play("SoundTest");
			// Adds a sub setting with a 0.5 s delay and 0.6 volume. The play below selects it by
			// index 0.
			Sound.SE.GetSEPlayer(Shine).SubSetList.Add(new SoundPlayer.SubSetting { DelaySec = 0.5f, Volume = 0.6f });
			Sound.SE.PlayByOrder(Shine, Vector3.zero, 0);
			Assert.DoesNotContain("[audio] play", p.Do("wait 0.4"));
			// During the delay the player counts as playing even though no play was logged.
			Assert.True(Sound.SE.IsPlaying(Shine));
			Assert.Contains("[audio] play " + Shine, p.Do("wait 0.2"));
			Assert.Equal(0.6f, Se(Shine).volume, 3);
			Sound.SE.StopByOrder(Shine);
			// Stopping during playback silences the source at once.
			Assert.False(Se(Shine).isPlaying);
			Assert.True(Sound.SE.IsStop(Shine));
			Sound.SE.PlayByOrder(Shine, Vector3.zero, 0);
			p.Do("wait 1.9");
			// 0.5 s of delay plus 1.5 s of clip means 2.0 s in all, so it still plays at 1.9 s and
			// stops by 2.1 s.
			Assert.True(Se(Shine).isPlaying);	// 遅れの分も数えて最後まで (0.5 + 1.5 秒)
			Assert.Contains("[audio] stop " + Shine, p.Do("wait 0.2"));
			Assert.True(Sound.SE.IsStop(Shine));
		}

		[Fact]
		public void IntervalKeepsAnEffectFromRestartingTooSoonButLetsItStart()
		{
			using var p = new Play("SoundTest");
			Sound.SE.GetSEPlayer(Shine).IntervalSec = 0.5f;
			Assert.NotNull(Sound.SE.PlayByOrder(Shine));
			p.Do("wait 0.2");
			// Within the 0.5 s interval the call is refused, returns null and doesn't rewind the
			// running sound.
			Assert.Null(Sound.SE.PlayByOrder(Shine));
			Assert.InRange(Se(Shine).time, 0.15f, 0.25f);
			p.Do("wait 0.4");
			Assert.NotNull(Sound.SE.PlayByOrder(Shine));
			// Past the interval the sound restarts from time 0.
			Assert.Equal(0f, Se(Shine).time);
		}

		[Fact]
		public void RandomEffectNeverRepeatsAndOneShotSoundsOnlyWhenAudible()
		{
			using var p = new Play("SoundTest");
			string combo = SoundData.SE.fx_good_combo_w_a_01;
			// Thirty plays, with the pitch read after each, show which random variant was picked.
			float[] pitches = Enumerable.Range(0, 30).Select(i => { Sound.SE.PlayByOrder(combo); return Se(combo).pitch; }).ToArray();
			Assert.Equal(3, pitches.Distinct().Count());
			// Neighbouring plays never share a pitch, so the same variant never comes twice in a
			// row.
			Assert.All(Enumerable.Range(1, 29), i => Assert.NotEqual(pitches[i - 1], pitches[i]));

			string bad = SoundData.SE.fx_bad_w_b_01;
			Assert.Null(Sound.SE.PlayByOrder(bad));
			Assert.Null(Sound.SE.PlayByOrder(bad));
			// The one-shot sounds return no player, but each call is still logged.
			Assert.Equal(2, p.Output.Split("[audio] one-shot " + bad).Length - 1);
			p.Do("click 250 325");	// 画面の SE ミュート
			Sound.SE.PlayByOrder(bad);
			Assert.DoesNotContain("one-shot", p.Do("wait 0.1"));
		}

		[Fact]
		public void ParallelCopiesTakeVolumesByRecencyAndTheOldestMakesRoom()
		{
			using var p = new Play("SoundTest");
			// Skip(1) drops the parent's own player and keeps only the child copies used for
			// parallel play.
			SEPlayer[] copies = Sound.SE.GetSEPlayer(Many).GetComponentsInChildren<SEPlayer>().Skip(1).ToArray();
			Assert.NotNull(Sound.SE.PlayByOrder(Many));
			Assert.Null(Sound.SE.PlayByOrder(Many));	// 間隔 0.05 秒より前
			// Three more plays 0.1 s apart, four in all, more than the copies can hold.
			for (int i = 0; i < 3; i++) { p.Do("wait 0.1"); Sound.SE.PlayByOrder(Many); }
			p.Do("wait 0.05");
			float[] byAge = copies.Where(c => c.IsPlaying()).OrderBy(c => c.PlayTime).Select(c => c.Audio.volume).ToArray();
			// Sorted by PlayTime ascending, the shortest-played copy comes first, and the volumes
			// fall from 1 to 0.5 as playing time grows.
			Assert.Equal(new[] { 1f, 0.7f, 0.5f }, byAge);	// 四つ目で全部が鳴ると、一番古いものが止まって空ける
			Sound.SE.StopByOrder(Many);
			Assert.All(copies, c => Assert.True(c.IsStop()));

			string virus = SoundData.SE.fx_bad_virus_w_a_01;	// Single: 前のものは 0.2 秒で消える
			SEPlayer[] two = Sound.SE.GetSEPlayer(virus).GetComponentsInChildren<SEPlayer>().Skip(1).ToArray();
			Sound.SE.PlayByOrder(virus);
			p.Do("wait 0.1");
			Sound.SE.PlayByOrder(virus);
			p.Do("wait 0.1");
			// Both copies sound for a short time after the second play.
			Assert.Equal(2, two.Count(c => c.IsPlaying()));
			p.Do("wait 0.2");
			// 0.2 s later the older copy has faded out and only one remains.
			Assert.Equal(1, two.Count(c => c.IsPlaying()));
		}

		[Fact]
		public void HandlesStopPauseAndSetTheirOwnPlayer()
		{
			using var p = new Play("SoundTest");
			SEController.Handle h = Sound.SE.Play(Shine);
			Sound.SE.Pause(h);
			Assert.True(Sound.SE.IsPause(h));
			// A second Pause resumes the sound, so it is playing again below.
			Sound.SE.Pause(h);
			Sound.SE.SetVolume(h, 0.4f);
			Sound.SE.SetPitch(h, 1.5f);
			p.Do("wait 0.1");
			Assert.True(Sound.SE.IsPlaying(h));
			Assert.Equal(0.4f, Se(Shine).volume, 3);
			Assert.Equal(1.5f, Se(Shine).pitch);
			Sound.SE.Stop(h);
			Assert.True(Sound.SE.IsStop(h));

			h = Sound.SE.PlaySetVolume(Shine, Vector3.zero, 0.3f);
			p.Do("wait 0.1");
			Assert.Equal(0.3f, Se(Shine).volume, 3);
			Sound.SE.Stop(Shine);
			Sound.SE.PlaySetPitch(Shine, Vector3.zero, 0.5f);
			Assert.Equal(0.5f, Se(Shine).pitch);
			// With the last argument true, the call does nothing while the sound plays and returns
			// null.
			Assert.Null(Sound.SE.PlaySetPitch(Shine, Vector3.zero, 2f, true));	// 鳴っているなら何もしない

			h = Sound.SE.PlayParallel(Many, Vector3.zero);
			// The handle points to a copy, so the parent player itself isn't playing.
			Assert.True(Sound.SE.IsPlaying(h) && !Sound.SE.GetSEPlayer(Many).IsPlaying());	// 複製の一つ
			Sound.SE.StopByOrder(h);
			Assert.True(Sound.SE.IsStop(h));
		}

		[Fact]
		public void FadesAndAllStops()
		{
			using var p = new Play("SoundTest");
			Sound.SE.PlayFadeIn(Voice, Vector3.zero);
			Sound.SE.FadeIn(Voice, 0f, 1f, 0.5f);
			p.Do("wait 0.25");
			Assert.InRange(Se(Voice).volume, 0.3f, 0.7f);
			Sound.SE.Play(Shine);
			Sound.SE.FadeOutAll();	// 既定のフェードアウト秒: 声 0.3、他 0
			p.Do("wait 0.1");
			Assert.Equal(0f, Se(Shine).volume);
			Assert.True(Se(Voice).volume > 0f);
			Sound.SE.AllStop();
			Assert.True(Sound.SE.IsStop(Voice) && Sound.SE.IsStop(Shine));

			Sound.SE.Play(Voice);
			Sound.SE.PlayByOrder(Many);
			// The parallel copies stop at once, while the voice first fades out over its 0.3 s.
			Sound.SE.AllFadeOutStop();
			p.Do("wait 0.15");
			Assert.True(Sound.SE.IsPlaying(Voice));
			Assert.DoesNotContain(Sound.SE.GetSEPlayer(Many).GetComponentsInChildren<SEPlayer>(), c => c.IsPlaying());
			p.Do("wait 0.2");
			Assert.True(Sound.SE.IsStop(Voice));
		}

		[Fact]
		public void VolumeIsMasterTimesBusTimesGroupTimesOwnAndMutesSilenceUntilLifted()
		{
			using var p = new Play("SoundTest");
			Object.FindObjectOfType<SoundController>().MasterVolume = 0.5f;
			Sound.SE.MasterVolume = 0.5f;
			SoundGroup ui = GameObject.Find("UI").GetComponent<SoundGroup>();
			ui.SetVolume(0.5f);
			string touch = SoundData.SE.ui_touch_enter_w_m_01;
			Sound.SE.Play(touch);
			Sound.SE.SetVolume(touch, 0.8f);
			p.Do("wait 0.05");
			// 0.5 controller master × 0.5 SE master × 0.5 group × 0.8 own volume = 0.1.
			Assert.Equal(0.1f, Se(touch).volume, 3);
			ui.Reset();
			ui.Mute = true;
			p.Do("wait 0.05");
			Assert.Equal(0f, Se(touch).volume);
			ui.Mute = false;
			p.Do("wait 0.05");
			// After the group reset the product is 0.5 × 0.5 × 0.8 = 0.2, and lifting the mute
			// brings that back.
			Assert.Equal(0.2f, Se(touch).volume, 3);

			Sound.BGM.Play(Title);
			Sound.BGM.SetSystemMute(true);
			Sound.SE.SetSystemMute(true);
			p.Do("wait 0.05");
			Assert.Equal(0f, Bgm(Title).volume);
			Assert.Equal(0f, Se(touch).volume);
			Sound.BGM.SetSystemMute(false);
			p.Do("wait 0.05");
			// The music comes back at the controller's 0.5. The effect stays silent because its
			// system mute is still on.
			Assert.Equal(0.5f, Bgm(Title).volume, 3);
			Assert.Equal(0f, Se(touch).volume);
		}

		[Fact]
		public void OptionsMuteIsSavedAndTakenBackAtTheNextStart()
		{
			using var p = new Play();
			p.Do("wait 1", "tap Btn_SliderOpen_Option", "wait 1", "tap Btn_BGMToggle_Off", "tap Btn_SEToggle_Off");
			Assert.True(Sound.BGM.Mute && Sound.SE.Mute);
			// A second Start on the same prefs file reloads the saved mute settings.
			Player.Program.Start("draranor_Game", false, p.PrefsFile);
			p.Do("wait 0.5");
			Assert.True(Sound.BGM.Mute && Sound.SE.Mute);
			Assert.True(Sound.BGM.IsPlaying(Title));
			// Muted music still plays, at volume 0.
			Assert.Equal(0f, Bgm(Title).volume);
			p.Do("tap Btn_SliderOpen_Option", "wait 1", "tap Btn_BGMToggle_On", "wait 0.1");
			// Turning the music back on restores full volume.
			Assert.Equal(1f, Bgm(Title).volume);
		}

		[Fact]
		public void ANameNoPlayerHasLogsTheErrorAndPlaysNothing()
		{
			using var p = new Play("SoundTest");
			Assert.Null(Sound.SE.PlayByOrder("no_such_se"));
			Sound.BGM.Play("no_such_bgm");
			Assert.False(Sound.SE.IsPlaying("no_such_se"));
			p.Do("wait 0.1");
			// Each unknown name logs its own error, and nothing plays.
			Assert.Contains("[error] There is NO sound file [no_such_se] !", p.Output);
			Assert.Contains("[error] There is NO sound file [no_such_bgm] !", p.Output);
			Assert.DoesNotContain("[audio] play", p.Output);
		}

		[Fact]
		public void AddComponentInChildrenGivesSourcesAPlayerAndOtherChildrenAGroup()
		{
			using var p = new Play("SoundTest");
			foreach (SoundObject controller in new SoundObject[] { Sound.BGM, Sound.SE })
			{
				GameObject group = new GameObject("Extra"), inner = new GameObject("inner");
				group.transform.parent = controller.transform;
				inner.transform.parent = group.transform;
				AudioSource src = inner.AddComponent<AudioSource>();
				src.volume = 1f;
				int players = controller.GetComponentsInChildren<SoundPlayer>().Length;
				// AddComponentInChildren is non-public on the base class, so reflection calls it
				// on each controller.
				controller.GetType().BaseType.GetMethod("AddComponentInChildren", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);
				Assert.NotNull(group.GetComponent<SoundGroup>());
				Assert.IsType(controller is BGMController ? typeof(BGMPlayer) : typeof(SEPlayer), inner.GetComponent<SoundPlayer>());
				Assert.Equal(players + 1, controller.GetComponentsInChildren<SoundPlayer>().Length);
				Assert.False(src.playOnAwake);
				// The new source doesn't play on awake, starts at volume 0 and has no clip.
				Assert.Equal(0f, src.volume);
				Assert.Null(src.clip);
			}
		}

		[Fact]
		public void SoundTestScreenPlaysPausesAndStopsMusicAndEffectAndTogglesMutes()
		{
			using var p = new Play("SoundTest");
			// With nothing playing, the screen logs a full-bar wait of 1.92 s.
			Assert.Contains("[log] 1.92", p.Do("wait 0.1"));
			Assert.Contains("[audio] play " + Stage, p.Do("click 150 125", "wait 1"));
			p.Do("click 250 125", "wait 0.5");
			Assert.True(Sound.BGM.IsPause(Stage));
			// The remaining part of the bar is counted from where the pause left the track.
			float bar = 1.92f - Bgm(Stage).time % 1.92f;	// 止まった位置から次の小節まで
			Assert.Contains("[log] " + Sound.BGM.GetSyncWaitTime(125f, Stage), p.Do("wait 0.1"));
			Assert.Equal(bar, Sound.BGM.GetSyncWaitTime(125f, Stage), 3);
			Assert.Contains("[audio] stop " + Stage, p.Do("click 350 125"));
			Assert.Contains("[audio] play " + Voice, p.Do("click 150 225", "wait 0.5"));
			Assert.Contains("[audio] stop " + Voice, p.Do("click 250 225", "wait 0.4"));
			// Both mutes are toggled on before the music starts, so the music plays silently.
			p.Do("click 150 325", "click 250 325", "click 150 125", "wait 0.1");
			Assert.True(Sound.BGM.Mute && Sound.SE.Mute);
			Assert.Equal(0f, Bgm(Stage).volume);
			p.Do("click 150 325", "wait 0.1");
			// Unmuting the music restores its 0.7 volume.
			Assert.Equal(0.7f, Bgm(Stage).volume, 3);
		}
	}
}

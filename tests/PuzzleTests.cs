// パズルのテスト: 開始、タップ、消去、コンボ、感染と変異、ノルマ、レベル、ゲームオーバー (Player のシーンで指と時間で動かす)、
// その下の規則 (CheckGameOver の隣と混色、ScoreAdd のチェインとコンボ、WhiteDelete、Fever の色抜き、ChangeColorBit の回転)。
// 盤面は乱数なので、開始の後で六角形の色をゲームのフィールドに入れてから動かす。最初の消去までは番号の位置が決まっている
// (22 の隣は 16 17 18 21 23 27、17 の隣は 11 12 13 16 18 22、12 の隣は 6 7 8 11 13 17、縦の列は 0 5 10 ... のように 5 おき)。
using System;
using System.Linq;
using UnityEngine;
using draranor;
using Xunit;

namespace INHEX.Tests
{
	public class PuzzleTests
	{
		/// <summary>
		/// The colours are bit masks. The primaries are R=1, B=2 and Y=4, and the mixes are their
		/// ORs: M=R|B=3, O=R|Y=5, G=B|Y=6 and W=R|B|Y=7.
		/// </summary>
		const int R = 1, B = 2, Y = 4, M = 3, O = 5, G = 6, W = 7;	// 色の種類 COLOR (赤 青 黄) のビット
		static readonly string Title = SoundData.BGM.m00_title_electro_intro_loop_sus, Stage = SoundData.BGM.m01_stage_electro_intro_loop_sus;

		/// <summary>
		/// Get and Set read and write members by name through Player.Build. The tests use them to
		/// force private state such as combo, gameTime or feverTarget.
		/// </summary>
		static T Get<T>(object o, string n) { return Player.Build.Get<T>(o, n); }
		static void Set(object o, string n, object v) { Player.Build.Set(o, n, v); }

		static PuzzleManager Pm { get { return PuzzleManager.instance; } }
		static Puzzle[] Hexes { get { return Player.View.Puzzles(); } }
		static float Yof(int i) { return Hexes[i].transform.position.y; }
		static int Score { get { return ScoreManager.instance.score; } }

		/// <summary>タイトルから始め、開始の波が盤面を見せきるまで。</summary>
		static Play Game()
		{
			Play p = new Play();
			// The wait covers the start-beat delay and the reveal wave, so the board is active and
			// fully shown before a test paints it.
			p.Do("tap Btn_Start", "wait 4");
			return p;
		}

		/// <summary>全部を color に、続けて (色, 番号...) の組で塗る (白の感染の時間は戻す)。</summary>
		static void Paint(int color, params int[][] groups)
		{
			// InfectionReset runs on every hex, so a white left over from the random board can't
			// infect in the middle of a test.
			foreach (Puzzle h in Hexes) { h.PuzzleColor = color; h.InfectionReset(); }
			// In each group the first entry is the colour and the rest are indexes. For example,
			// new[] { R, 22, 16 } paints hexes 22 and 16 red.
			foreach (int[] g in groups) foreach (int i in g.Skip(1)) Hexes[i].PuzzleColor = g[0];
		}

		/// <summary>高さ (半段 48 ピクセルごと) で三色に塗る: 隣どうしは必ず違う色。</summary>
		static void ThreeColours(params int[] colours)
		{
			float y0 = Hexes.Min(h => h.transform.position.y);
			// The index is the number of 48-pixel steps above the lowest hex, modulo 3. A side
			// neighbour is one step away (index +1) and a hex in the same column is two steps away
			// (+2), so neither wraps back to the same colour. A hex 96 px up gets colours[2].
			foreach (Puzzle h in Hexes) h.PuzzleColor = colours[(int)Math.Round((h.transform.position.y - y0) / 48) % 3];
		}

		[Fact]
		public void StartWaitsForTheBeatThenTheWaveRevealsTheBoardAndTheStageBegins()
		{
			using Play p = new Play();
			p.Do("wait 0.2");
			// This is when the stage should begin: now plus the wait to the next bar of the title
			// track at 125 BPM.
			float due = Time.time + Sound.BGM.GetSyncWaitTime(125f, Title);
			p.Do("tap Btn_Start");
			Assert.True(Sound.BGM.IsPlaying(Title));
			// Steps one frame at a time, at most 150 frames, and stops at the first frame where
			// the stage track plays. Time.time then shows when the switch happened.
			for (int i = 0; i < 150 && !Sound.BGM.IsPlaying(Stage); i++) Host.Step();
			// The window allows 20 ms early and 35 ms late to absorb the length of a frame.
			Assert.InRange(Time.time, due - 0.02f, due + 0.035f);	// 次の小節で
			Assert.True(Sound.BGM.IsStop(Title));
			Assert.False(Pm.IsActive);
			Assert.False(GameManager.instance.CopyRight.activeSelf);
			Assert.False(Get<bool>(PauseManager.instance, "isLock"));
			// Straight after the switch the wave hasn't reached every hex yet, so at least one
			// renderer is still off.
			Assert.Contains(Hexes, h => !h.spRenderer.enabled);
			string shown = p.Do("wait 1.8", "show");
			Assert.Contains("windows open: none", shown);
			Assert.True(Pm.IsActive);
			Assert.All(Hexes, h => Assert.True(h.spRenderer.enabled));
		}

		[Fact]
		public void TapMixesItsColourIntoEachNeighbourWhichThenResistsWhiteForTheInvisibleTime()
		{
			using Play p = Game();
			// Hex 22 is red. Its neighbours are 16 red, 17 blue, 21 purple, 18 white and 23 green,
			// and 27 keeps the yellow base. Hex 7 is a blue non-neighbour used by the infection
			// check below.
			Paint(Y, new[] { R, 22, 16 }, new[] { B, 17 }, new[] { M, 21 }, new[] { W, 18 }, new[] { G, 23 }, new[] { B, 7 });
			Assert.Contains("[audio] play " + SoundData.SE.fx_shining_w_j_01, p.Do("drag 22"));
			Assert.True(Hexes[17].effectInfect.gameObject.activeSelf);	// 色が移る演出
			// Each neighbour gets the tapped red ORed in: 17 B|R=M, 27 Y|R=O, 23 G|R=W. Hexes 16,
			// 21 and 18 already contain red, so they keep their colour, and 22 stays red.
			Assert.Equal(new[] { R, M, O, R, M, W, W }, new[] { 22, 17, 27, 16, 21, 18, 23 }.Select(i => Hexes[i].PuzzleColor));
			Assert.Equal(Y, Hexes[12].PuzzleColor);	// 隣でなければ変わらない
			// 12 が白になってすぐ感染する: 17 は守られ、守られていない 7 は白くなる
			Hexes[12].PuzzleColor = W;
			// A large timer puts 12 past its infection threshold, so it spreads on the next frame
			// to neighbours 17 and 7.
			Hexes[12].infectionTime = 100;
			p.Do("wait 0.1");
			Assert.Equal(M, Hexes[17].PuzzleColor);
			Assert.Equal(W, Hexes[7].PuzzleColor);
		}

		[Fact]
		public void EraseTakesAChainOfThreeWithItsWhiteNeighboursScoresItAndRefillsTheColumns()
		{
			using Play p = Game();
			// The red chain is 22-17-12. White 16 touches both 22 and 17, and white 7 touches 12.
			// White 2 sits in the same column as 7 but touches no red.
			Paint(Y, new[] { R, 22, 17, 12 }, new[] { W, 16, 7, 2 });
			// A non-zero timer on 2 lets the test see that the erase resets it.
			Hexes[2].infectionTime = 3;
			// Recorded before the erase so the test can check that refilled hexes are placed above
			// the old top.
			float top = Hexes.Max(h => h.transform.position.y);
			// A snapshot of every position, sorted by x and then by y. Matching it after the falls
			// proves each hex settled on a grid slot.
			var grid = Hexes.Select(h => h.transform.position).OrderBy(v => v.x).ThenBy(v => v.y).ToArray();
			// This is the player for the chain slide sound, whose pitch rises with each added
			// link.
			ralvato.SEPlayer slide = UnityEngine.Object.FindObjectsOfType<ralvato.SEPlayer>().Single(s => s.name == SoundData.SE.foley_prop_program_slide_w_a_01);
			ChainEffect chain = Get<ChainEffect>(ComboEffectManager.instance, "chainEffect");

			// hold selects without lifting the finger, so the chain counter shows the running
			// length.
			p.Do("hold 22 17");
			Assert.Equal(2, Get<NumberDisplay>(chain, "chainDisplay").DispNum);
			float pitch = slide.audio.pitch;
			p.Do("hold 12");
			Assert.Equal(3, Get<NumberDisplay>(chain, "chainDisplay").DispNum);
			Assert.True(slide.audio.pitch > pitch);	// チェインの音は上がっていく
			// drag lifts the finger on 12, which triggers the erase.
			string erase = p.Do("drag 12");
			Assert.False(chain.gameObject.activeSelf);
			Assert.Contains("[audio] play " + SoundData.SE.fx_shining_w_h_01, erase);	// 白も消えた音
			Assert.False(UnityEngine.Object.FindObjectOfType<DragEffect>().dragSys.enableEmission);	// 指を離すと軌跡も止まる

			// 赤三つと、隣の白二つ (16 は二つの隣でも一度): 5 x 20 x チェイン 1.0
			Assert.Equal(100, Score);
			// All five erased hexes, the two whites included, are placed above the old top to fall
			// into their columns.
			Assert.All(new[] { 22, 17, 12, 16, 7 }, i => Assert.True(Yof(i) > top));	// 列の上から落ち直す
			Assert.Equal(W, Hexes[2].PuzzleColor);	// 二つ先の白は残り、感染の時間が戻る
			Assert.True(Hexes[2].infectionTime < 0.1f);
			Assert.Contains(Get<ScoreEffect[]>(ComboEffectManager.instance, "ScoreeffectList"), e => e.IsActive && Get<NumberDisplay>(e, "scoreDisplay").DispNum == 100);
			// Five erase effects: three reds and the whites 16 and 7.
			Assert.Equal(5, Get<EraseEffect[]>(EraseEffectManager.instance, "effectList").Count(e => e.IsActive));
			p.Do("wait 1.2");
			Assert.Equal(100, ScoreManager.instance.ScoreDisplay.DispNum);
			Assert.Equal(grid, Hexes.Select(h => h.transform.position).OrderBy(v => v.x).ThenBy(v => v.y).ToArray());
			Assert.All(Hexes, h => Assert.True(h.spRenderer.enabled));

			// 落ちている間にまた落ちると、前の行き先で止めてから続けて落ちる
			float y0 = Yof(0), row = Pm.Param.intervalY;
			// The first FallStart starts a one-row fall. After one frame a second FallStart
			// arrives. The hex snaps to the first target (y0 - row) and then falls one more row,
			// to y0 - 2 × row.
			Hexes[0].FallCount = 1;
			Hexes[0].FallStart();
			Host.Step();
			Hexes[0].FallCount = 1;
			Hexes[0].FallStart();
			Assert.Equal(y0 - row, Yof(0), 1);
			p.Do("wait 1");
			Assert.Equal(y0 - 2 * row, Yof(0), 1);
		}

		[Fact]
		public void TwoHexesADragBackAnotherColourOrAWhiteStartEraseNothing()
		{
			using Play p = Game();
			Paint(Y, new[] { R, 22, 17, 12 }, new[] { B, 11 }, new[] { W, 7 });
			float[] ys = Hexes.Select(h => h.transform.position.y).ToArray();
			// None of these erases anything: a chain of only two, a drag that goes back onto 17, a
			// colour change to blue 11, and a drag that starts on white 7. The wait gives any
			// erase time to happen.
			p.Do("drag 22 17", "drag 22 17 12 17", "drag 22 17 11", "drag 7 12 17", "wait 0.2");
			Assert.Equal(0, Score);
			Assert.Equal(ys, Hexes.Select(h => h.transform.position.y));
			Assert.False(Pm.IsDrag());
			p.Do("drag 7 12 17 22");	// 白の次から数えて三つなら消える
			// 80 matches four hexes at 20 each with the chain factor of 1.0 seen for three reds,
			// so the leading white is scored too.
			Assert.Equal(80, Score);
		}

		[Fact]
		public void CombosWithinComboTimeMultiplyEveryTenthAddsTheBonusAndBothAreCapped()
		{
			using Play p = Game();
			// Four vertical blue lines on a yellow board: 0-5-10-15, 4-9-14-19, 2-7-12 and 1-6-11.
			// Each erase is a fresh group.
			Paint(Y, new[] { B, 0, 5, 10, 15, 4, 9, 14, 19, 2, 7, 12, 1, 6, 11 });
			Set(Pm, "feverTarget", R);	// ノルマは数えない
			p.Do("drag 0 5 10 15");
			Assert.Equal(80, Score);	// 4 x 20 x チェイン 1.1 = 88、一の位は切り捨て
			string combo = p.Do("drag 4 9 14 19");
			// 4 × 20 × 1.1 × 1.1 = 96.8, and cutting the ones digit gives 90.
			Assert.Equal(80 + 90, Score);	// x コンボ 1.1
			Assert.Contains("[audio] play " + SoundData.SE.fx_good_combo_w_a_01, combo);
			Assert.Contains(Get<ScoreEffect[]>(ComboEffectManager.instance, "CombeffectList"), e => e.IsActive && Get<NumberDisplay>(e, "scoreDisplay").DispNum == 2);
			// Sets combo to 9 so the next erase is the tenth combo.
			Set(Pm, "combo", 9);
			p.Do("drag 2 7 12");
			// 3 × 20 × 1.9 = 114, cut to 110, plus the 500 bonus gives 610.
			Assert.Equal(170 + 610, Score);	// 十コンボ目: 3 x 20 x 1.9 + 50 x 10
			Assert.Contains(Get<ScoreEffect[]>(ComboEffectManager.instance, "ComboBonuseffectList"), e => e.IsActive && Get<NumberDisplay>(e, "scoreDisplay").DispNum == 500);
			Set(Pm, "combo", 99);
			p.Do("drag 1 6 11");
			// 3 × 20 × 3 = 180, plus the capped 3000 bonus gives 3180.
			Assert.Equal(780 + 3180, Score);	// 百コンボ目: 倍率は 3 まで、ボーナスは 3000 まで
			p.Do("wait 3.1");
			Assert.Equal(0, Get<int>(Pm, "combo"));	// comboTime を過ぎれば切れる
		}

		[Fact]
		public void ALeftHexBlinksTurnsWhiteAndInfectsItsNeighboursSeveralAtOnceFromTheMultiMutationLevel()
		{
			using Play p = Game();
			// No white on the board, so the white-majority warning and the infections stay out of
			// the way.
			ThreeColours(R, B, Y);
			p.Do("wait 0.05");	// 白が半分を切り、警告が解けてから
			// A large board mutationTime makes the manager pick a hex to mutate on the next frame.
			Set(Pm, "mutationTime", 100f);
			p.Do("wait 0.05");
			Puzzle m = Assert.Single(Hexes, h => h.IsMutation);
			// Puts the chosen hex's own timer close to the point where it starts to blink.
			Set(m, "mutationTime", 2.1f);
			p.Do("wait 0.3");
			Assert.True(m.IsBlink);
			string turn = p.Do("wait 2");
			Assert.Contains("[audio] one-shot " + SoundData.SE.fx_bad_w_b_01, turn);	// 点滅の警告音
			Assert.Equal(W, m.PuzzleColor);
			// Neighbours are taken as hexes closer than one cell width.
			var near = Hexes.Where(h => h != m && (h.transform.position - m.transform.position).magnitude < Pm.Param.width).ToArray();
			// Starts the new white's infection timer one second before it is due.
			m.infectionTime = Pm.InfectionTime - 1;
			p.Do("wait 0.5");
			Assert.Contains(near, h => h.IsBlink);	// 感染の前にも点滅する
			p.Do("wait 0.6");
			Assert.All(near, h => Assert.Equal(W, h.PuzzleColor));

			ThreeColours(R, B, Y);
			Set(Pm, "currentFeverLevel", (int)Pm.Param.MultiMutationLevel);
			Set(Pm, "nonWhiteTime", 100f);
			Set(Pm, "mutationTime", 100f);
			p.Do("wait 0.05");
			// At least three: the chosen hex and at least two of its neighbours.
			Assert.True(Hexes.Count(h => h.IsMutation) >= 3);	// 一つとその隣
		}

		[Fact]
		public void MoreThanHalfWhiteBringsTheWarningMusicAndVoiceAndTheyGoWhenItDropsBack()
		{
			using Play p = Game();
			ThreeColours(R, B, Y);
			p.Do("wait 3.5");
			// Hexes 0 to 15 are red and all the others white, which this test expects to be more
			// than half white.
			Paint(W, new[] { R, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 });
			string warn = p.Do("wait 2.2");
			Assert.Contains("[audio] play " + SoundData.SE.voice_female_ai_warning_w_a_01, warn);
			Assert.Equal(0.7f, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus), 3);
			ThreeColours(R, B, Y);
			// Long enough for the music to fade back to the normal stage track.
			p.Do("wait 5.5");
			Assert.Equal(0.7f, Sound.BGM.GetVolume(Stage), 3);
			Assert.Equal(0f, Sound.BGM.GetVolume(SoundData.BGM.m01_stage_electro_crush_intro_loop_sus));
		}

		[Fact]
		public void ALongHoldDrainsTheGaugeThenWhiteInfectionRunsOnAndAnOsCancelClearsTheDrag()
		{
			using Play p = Game();
			Paint(Y, new[] { R, 22, 17, 12 }, new[] { W, 0 });
			p.Do("hold 22 17 12", "wait 1");
			// The white's infection time after the first second of holding, while the gauge is
			// still draining.
			float held = Hexes[0].infectionTime;
			Assert.False(Pm.isLongHold());
			p.Do("wait 2.5");
			Assert.True(Pm.isLongHold());
			// After the gauge runs out, the timer gains more than 0.3 in 2.5 s.
			Assert.True(Hexes[0].infectionTime > held + 0.3f);	// ゲージが尽きると白の時間が進む
			Assert.Equal(3, Pm.GetDragNum());
			// cancel drops the selection with no erase, so 17 stays red and no score is added.
			p.Do("cancel", "wait 0.1");
			Assert.False(Pm.IsDrag());
			Assert.Equal(0, Pm.GetDragNum());
			Assert.Equal(0, Score);
			Assert.Equal(R, Hexes[17].PuzzleColor);
		}

		[Fact]
		public void ReachingTheNormaSendsLasersThenTakesItsColourOutOfEveryHexAddsTheBonusAndSetsTheNext()
		{
			using Play p = Game();
			// Red 22-17-12 reaches a norma of 3. Hex 8 is also red, and 0 (M), 4 (O) and 30 (W)
			// contain red. Yellow 9 doesn't.
			Paint(G, new[] { R, 22, 17, 12, 8 }, new[] { M, 0 }, new[] { O, 4 }, new[] { W, 30 }, new[] { Y, 9 });
			Set(Pm, "feverTarget", R);
			Set(Pm, "feverNum", 3);
			float y8 = Yof(8);
			p.Do("drag 22 17 12");
			Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<FeverEffectHermitian>().Count(l => l.isHermitian));
			Assert.True(GameManager.instance.FeverGaugeContoroller.IsFever);
			Assert.True(UnityEngine.Object.FindObjectOfType<NormaEffectManager>().animArray[0].activeSelf);	// ノルマの演出
			Assert.Equal(M, Hexes[0].PuzzleColor);	// レーザーが着くまでは抜かない
			string fever = p.Do("wait 0.7");
			Assert.Contains("[audio] play " + SoundData.SE.fx_shining_w_k_01, fever);
			// The red bit is taken out: M 3→B 2, O 5→Y 4, W 7→G 6. Hex 13 keeps green.
			Assert.Equal(new[] { B, Y, G, G }, new[] { 0, 4, 30, 13 }.Select(i => Hexes[i].PuzzleColor));
			// Hex 8 was only red, so nothing is left of it. It is erased and refilled from above.
			Assert.True(Yof(8) > y8);	// 赤だけの 8 は消え、上の 13 が落ちてくる
			// Three reds at 20 each is 60, plus the norma bonus of 3000.
			Assert.Equal(60 + 3000, Score);
			Assert.Contains(Get<NormaBonusEffect[]>(ComboEffectManager.instance, "NormaBonuseffectList"), e => e.IsActive);
			Assert.False(GameManager.instance.FeverGaugeContoroller.IsFever);
			Assert.Equal(Pm.FeverNum, GameManager.instance.FeverGaugeContoroller.nowcount);
			Assert.True(Pm.FeverNum > 3);
		}

		[Fact]
		public void TheLevelRisesEachLevelUpTimeRotatingColourBitsAndHoldsAtTheLast()
		{
			using Play p = Game();
			PuzzleParameter par = Pm.Param;
			// The level-1 table colours, taken before the level-up rotates them.
			int[] before = par.FeverTables[1].level.SelectMany(l => l.table).Select(t => t.color).ToArray();
			// Puts gameTime just under the level-up time, so the 0.2 s wait crosses it.
			Set(Pm, "gameTime", par.FeverTables[0].levelUpTime - 0.1f);
			p.Do("wait 0.2");
			Assert.Equal(1, Pm.CurrentFeverLevel);
			// The array maps each old colour to its new one: 1→2 and 2→4 and 4→1 for the
			// primaries, 3→6 and 6→5 and 5→3 for the mixes. 0 and 7 stay the same.
			int[] rotated = before.Select(c => new[] { 0, 2, 4, 6, 1, 3, 5, 7 }[c]).ToArray();	// 赤→青→黄→赤、紫→緑→橙→紫
			Assert.Equal(rotated, par.FeverTables[1].level.SelectMany(l => l.table).Select(t => t.color));
			Assert.True(Get<bool>(LevelUpEffectManager.instance, "isLevelUp"));
			Assert.Contains("[audio] play " + SoundData.SE.fx_shining_w_l_01, p.Do("wait 4.1"));	// 次の波がレベルアップの波

			int last = par.FeverTables.Length - 1;
			Set(Pm, "currentFeverLevel", last - 1);
			Set(Pm, "feverTarget", G);
			// Jumps to one level below the last, with gameTime already past that level's level-up
			// time.
			Set(Pm, "gameTime", par.FeverTables[last - 1].levelUpTime + 0.1f);
			p.Do("wait 0.1");
			Assert.Equal(last, Pm.CurrentFeverLevel);
			Assert.False(Get<bool>(LevelUpEffectManager.instance, "isLevelUp"));	// 最後のレベルに演出は無い
			// dropRate is indexed by colour value, so only indexes 2 (B), 4 (Y) and 6 (G) are set.
			Assert.Equal(new[] { 0, 0, 1, 0, 1, 0, 1, 0 }, par.FeverTables[last].dropRate);	// 緑のノルマ: 青、黄、緑だけが落ちる
			// A very large gameTime shows the level doesn't go past the last one.
			Set(Pm, "gameTime", 100000f);
			p.Do("wait 0.1");
			Assert.Equal(last, Pm.CurrentFeverLevel);
		}

		[Fact]
		public void WithNoGroupForTheIntervalTheScoreIsSavedTheBoardHiddenAndTheResultOpens()
		{
			using Play p = Game();
			Paint(Y, new[] { R, 22, 17, 12 });
			p.Do("drag 22 17 12", "wait 1");
			// The striped pattern of the three secondary colours leaves no group, so the game-over
			// interval runs out.
			ThreeColours(M, O, G);
			p.Do("wait 3.7");
			Assert.False(Pm.IsActive);
			// The 60 from the single erase is saved as the high score.
			Assert.Equal(60, Ranking.GetHighScore());
			Assert.True(Get<bool>(PauseManager.instance, "isLock"));
			Assert.False(Get<Collider2D>(GameManager.instance.UIController, "button").enabled);
			Assert.True(Get<Animator>(GameManager.instance.UIController, "endAnim").gameObject.activeSelf);
			string end = p.Do("wait 2.5", "show");
			Assert.Contains("windows open: Result", end);
			Assert.All(Hexes, h => Assert.False(h.spRenderer.enabled));
		}

		/// <summary>盤面を塗り、ゲームオーバーの確かめを一度させて、消せる組があったか (gameOverTime が戻ったか)。</summary>
		static bool HasGroup(Play p)
		{
			// Clears both timers. The wait then lets the game-over check run once, and
			// gameOverTime still being 0 afterwards means a group was found.
			Set(Pm, "gameOverTime", 0f);
			Set(Pm, "checkGameOverTime", 0f);
			p.Do("wait 0.6");
			return Get<float>(Pm, "gameOverTime") == 0;
		}

		[Fact]
		public void GameOverCheckFindsAGroupByTwoEqualNeighboursOrByNeighboursThatMixIntoAColour()
		{
			using Play p = Game();	// 白は隣に数えないので、白の中に数個を置く
			// 22 and 17 are neighbours, but two hexes aren't a group. 20 and 24 stand alone.
			Paint(W, new[] { M, 22, 17, 20, 24 });	// 20 と 24 は二列先 (166 ピクセル): 隣ではない
			Assert.False(HasGroup(p));
			Paint(W, new[] { M, 22, 17, 27 });
			Assert.True(HasGroup(p));
			// Red and blue are both parts of purple, so 17 and 27 join purple 22.
			Paint(W, new[] { M, 22 }, new[] { R, 17 }, new[] { B, 27 });	// 赤と青は紫に混ざる
			Assert.True(HasGroup(p));
			Paint(W, new[] { M, 22 }, new[] { R, 17 }, new[] { Y, 27 });	// 黄は紫に入らない
			Assert.False(HasGroup(p));
			// Starting from red 22, the blue and purple neighbours make a purple group.
			Paint(W, new[] { R, 22 }, new[] { B, 17 }, new[] { M, 27 });	// 赤から: 青と紫で紫の組
			Assert.True(HasGroup(p));
		}
	}
}

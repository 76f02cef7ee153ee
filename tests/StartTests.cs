// スタートのテスト: ロゴからゲームのシーンへ、タイトルから始めて、放っておけば結果の窓まで。
using System.Linq;
using draranor;
using Xunit;

namespace INHEX.Tests
{
	/// <summary>
	/// Each step runs the game through the scripted player and checks its printed output together
	/// with live objects, so the asserts after a Do see the state left by that call.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void LaunchesFromTheLogoAndPlaysFromTheTitleToTheResult()
		{
			using var p = new Play("Logo");
			// Six seconds from the logo are expected to be enough for the game scene to load and
			// the title window to open.
			string title = p.Do("wait 6", "show");
			Assert.Contains("[scene] draranor_Game", title);
			Assert.Contains("windows open: Title", title);
			Assert.Contains("[audio] play m00_title_electro_intro_loop_sus", title);

			string start = p.Do("tap Btn_SwitchExtra", "tap Btn_Start", "wait 4");	// エクストラはまだ開いていない: 普通のゲーム
			// Score and fever level both start at 0.
			Assert.Equal((0, 0), (ScoreManager.instance.score, PuzzleManager.instance.CurrentFeverLevel));
			Assert.Contains("[audio] play m01_stage_electro_intro_loop_sus", start);
			Assert.True(Player.View.Puzzles().All(h => h.spRenderer.enabled));	// 開始の波が全部を見せた
			Assert.True(UnityEngine.Object.FindObjectOfType<PuzzleManager>().IsActive);
			// Text alpha is read through the private field "guit".
			Assert.All(Typing(), t => Assert.Equal((t.speedYInGame, t.minAlpha), (t.speedY, Player.Build.Get<UnityEngine.GUIText>(t, "guit").color.a)));	// 背景の文字はゲームの速さで薄く

			// With no input for 90 seconds the board is expected to fill up and end the game.
			string end = p.Do("wait 90", "show");
			Assert.Contains("windows open: Result", end);
			Assert.False(UnityEngine.Object.FindObjectOfType<PuzzleManager>().IsActive);
			Assert.True(Player.View.Puzzles().All(h => !h.spRenderer.enabled));	// ゲームオーバーの波が隠した
			// After game over, every typing effect returns to its default speed and full alpha.
			Assert.All(Typing(), t => Assert.Equal((t.speedYDefault, 1f), (t.speedY, Player.Build.Get<UnityEngine.GUIText>(t, "guit").color.a)));
		}

		static TypingEffect[] Typing() { return UnityEngine.Object.FindObjectsOfType<TypingEffect>(); }
	}
}

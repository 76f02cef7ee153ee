// スタートのテスト: ロゴからゲームのシーンへ、タイトルから始めて、放っておけば結果の窓まで。
using System.Linq;
using draranor;
using Xunit;

namespace INHEX.Tests
{
	public class StartTests
	{
		[Fact]
		public void LaunchesFromTheLogoAndPlaysFromTheTitleToTheResult()
		{
			using var p = new Play("Logo");
			string title = p.Do("wait 6", "show");
			Assert.Contains("[scene] draranor_Game", title);
			Assert.Contains("windows open: Title", title);
			Assert.Contains("[audio] play m00_title_electro_intro_loop_sus", title);

			string start = p.Do("tap Btn_Start", "wait 4");
			Assert.Contains("[audio] play m01_stage_electro_intro_loop_sus", start);
			Assert.True(Player.View.Puzzles().All(h => h.spRenderer.enabled));	// 開始の波が全部を見せた
			Assert.True(UnityEngine.Object.FindObjectOfType<PuzzleManager>().IsActive);

			string end = p.Do("wait 90", "show");
			Assert.Contains("windows open: Result", end);
			Assert.False(UnityEngine.Object.FindObjectOfType<PuzzleManager>().IsActive);
			Assert.True(Player.View.Puzzles().All(h => !h.spRenderer.enabled));	// ゲームオーバーの波が隠した
		}
	}
}

// 仕組みの規則のテスト: 色のビット (二つの色の種類)、ランキングへの挿入の順。
using UnityEngine;
using draranor;
using Xunit;

namespace INHEX.Tests
{
	public class RuleTests
	{
		[Fact]
		public void ColorBitsMixAsLightOrAsPaint()
		{
			PuzzleColorBit light = new PuzzleColorBit();
			// LIGHT sets up the additive bits. The COLOR setup below is the paint one that the
			// puzzle uses.
			light.SetupType(ColorType.LIGHT);
			Assert.Equal(light.WHITE, light.RED | light.GREEN | light.BLUE);
			Assert.Equal(light.YELLOW, light.RED | light.GREEN);
			Assert.Equal(light.CYAN, light.GREEN | light.BLUE);
			// A negative value marks a colour that this colour type doesn't have.
			Assert.True(light.ORANGE < 0);	// 光の三原色に橙は無い

			PuzzleColorBit paint = new PuzzleColorBit();
			paint.SetupType(ColorType.COLOR);
			Assert.Equal(paint.WHITE, paint.RED | paint.YELLOW | paint.BLUE);
			Assert.Equal(paint.GREEN, paint.BLUE | paint.YELLOW);
			Assert.Equal(paint.ORANGE, paint.RED | paint.YELLOW);
			Assert.True(paint.CYAN < 0);
		}

		[Fact]
		public void RankingInsertsAScoreAtItsPlaceAndPushesTheRestDown()
		{
			PlayerPrefs.Path = null;
			// Clears the stored table so the scores start from empty.
			Ranking.RankingReset();
			Ranking.SetScore(300);
			Ranking.SetScore(500);
			Ranking.SetScore(400);
			int[] scores = new int[Ranking.rankNum];
			Ranking.LoadScore(scores);
			// Scores are kept in descending order whatever order they came in, and unused slots
			// read 0.
			Assert.Equal(new[] { 500, 400, 300, 0 }, scores[..4]);
			Assert.Equal(500, Ranking.GetHighScore());
			// 450 falls between 500 and 400, so it takes rank 2. An equal score of 500 ranks 1.
			Assert.Equal(2, Ranking.GetRank(450));
			Assert.Equal(1, Ranking.GetRank(500));
			for (int i = 0; i < 10; i++) Ranking.SetScore(1000 + i);
			// Once the ten higher scores fill the table, a score of 5 fits nowhere and gets
			// rankNum + 1.
			Assert.Equal(Ranking.rankNum + 1, Ranking.GetRank(5));
		}
	}
}

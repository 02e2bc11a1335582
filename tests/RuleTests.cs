using System.Collections.Generic;
using Xunit;

public class RuleTests {
	static void FillRow (Tetris tetris, int y) {
		for (int x = 0; x < Tetris.width; x++) {
			tetris.field[x,y] = true;
		}
	}

	[Fact]
	public void CheckLinesReportsRowsAsBeforeThePopAndScoresByCount () {
		Tetris tetris = new Tetris();
		FillRow(tetris, 3);
		FillRow(tetris, 4);
		FillRow(tetris, 6);
		tetris.field[0,7] = true;
		List<int> popped = new List<int>();
		tetris.CheckLines(ref popped);
		Assert.Equal(new[]{3, 4, 6}, popped);
		Assert.Equal(30, tetris.score);
		Assert.True(tetris.field[0,4]);
		Assert.False(tetris.field[0,5]);

		int[] scores = {4, 10, 30, 120};
		for (int lines = 1; lines <= 4; lines++) {
			tetris = new Tetris();
			tetris.rowsPopped = 10;
			for (int y = 0; y < lines; y++) {
				FillRow(tetris, y);
			}
			popped = new List<int>();
			tetris.CheckLines(ref popped);
			Assert.Equal(scores[lines-1]*2, tetris.score);
		}
	}
}

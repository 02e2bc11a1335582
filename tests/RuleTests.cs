/*
 * Tests the rules on Tetris and Piece objects directly, and through Game's scene for holding, game
 * over, level speed and the high score table. PlayerPrefs goes to the temp file that Game sets and
 * is cleared after use.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests {
	/// <summary>
	/// Sets a row's cells in the model only; no block objects are made.
	/// </summary>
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
		// Row 7 has three removed rows below it, so its cell falls to row 7-3=4 and row 5 is left
		// empty.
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
			// With ten rows already popped, each count scores twice its level-1 value: 8, 20, 60
			// and 240.
			tetris.rowsPopped = 10;
			for (int y = 0; y < lines; y++) {
				FillRow(tetris, y);
			}
			popped = new List<int>();
			tetris.CheckLines(ref popped);
			Assert.Equal(scores[lines-1]*2, tetris.score);
		}
	}

	[Fact]
	public void PieceRotatesWithinItsOrientationsAndCloneIsIndependent () {
		Piece t = new Piece(Shape.T);
		t.Rotate(-1);
		Assert.Equal(3, t.rotation);
		t.Rotate(2);
		Assert.Equal(new Position(0,1), t.GetLocalPositions()[2]);
		Piece i = new Piece(Shape.I);
		i.Rotate();
		i.Rotate();
		Assert.Equal(0, i.rotation);
		Piece o = new Piece(Shape.O);
		o.Rotate();
		Assert.Equal(0, o.rotation);

		t.position = new Position(2,3);
		Piece clone = t.Clone();
		Assert.Equal(t.GetPositions(), clone.GetPositions());
		clone.position += Position.right;
		clone.Rotate();
		Assert.Equal(new Position(2,3), t.position);
		Assert.Equal(1, t.rotation);
	}

	[Fact]
	public void MoveRotateStopsAtWallsFloorAndBlocksAndUndoesTheRotation () {
		Tetris tetris = new Tetris();
		tetris.AddPiece(new Piece(Shape.I));
		Assert.True(tetris.MoveRotate(Position.zero, 1));
		tetris.movingPiece.position = new Position(8,5);
		// After the turn back, a step right from x 8 is refused, as in the sideways drag test.
		tetris.MoveRotate(Position.zero, -1);
		Assert.False(tetris.MoveRotate(Position.right, 0));
		tetris.movingPiece.position = new Position(5,0);
		Assert.False(tetris.MoveRotate(-Position.up, 0));
		tetris.movingPiece.position = new Position(5,5);
		tetris.field[5,4] = true;
		Assert.False(tetris.MoveRotate(-Position.up, 0));
		// The refused turn is undone, so rotation and position stay as they were.
		Assert.False(tetris.MoveRotate(Position.zero, 1));
		Assert.Equal(0, tetris.movingPiece.rotation);
		Assert.Equal(new Position(5,5), tetris.movingPiece.position);
	}

	[Fact]
	public void HoldIsAllowedAgainAfterLandingAndTradesWithTheSavedPiece () {
		TetrisVisualizer tv = Game.Start(Shape.O, Shape.I, Shape.T);
		Game.Hold();
		Game.Flick();
		Assert.Equal(Shape.T, tv.tetris.movingPiece.shape);
		Game.Hold();
		Assert.Equal(Shape.O, tv.tetris.movingPiece.shape);
		Assert.Equal("T", Game.Shown(tv.savedPiece));
	}

	[Fact]
	public void NewPieceWithNoRoomEndsTheGame () {
		Tetris tetris = new Tetris();
		for (int x = 0; x < Tetris.width; x++) {
			tetris.field[x,21] = true;
		}
		Assert.False(tetris.NextPiece());

		TetrisVisualizer tv = Game.Start(Shape.O, Shape.O);
		// field[4,19] is set with no block object. The flicked O stops on it, which leaves the
		// next O no room, and with a score of 0 the table shows at once.
		tv.tetris.field[4,19] = true;
		Game.Flick();
		Assert.True(BlackBoard.gameOver);
		Assert.Contains("High score: HIGH SCORES", Example.Show());
	}

	[Fact]
	public void LevelRisesEveryTenRowsAndShortensTheFallDelay () {
		TetrisVisualizer tv = Game.Start(Shape.O);
		tv.tetris.rowsPopped = 9;
		Assert.Equal(1, tv.tetris.GetLevel());
		tv.tetris.rowsPopped = 90;
		Assert.Equal(10, tv.tetris.GetLevel());
		Game.Play("wait 120");
		// At level 10 the piece falls below row 10 within 120 frames, or 2 seconds.
		Assert.True(tv.tetris.movingPiece.position.y < 10);
	}

	[Fact]
	public void HighScoreTableKeepsTheBestTenInOrder () {
		Game.Start();
		HighScore highScore = (HighScore)Object.FindObjectOfType(typeof(HighScore));
		foreach (int score in new[]{30, 100, 10, 50, 70, 20, 90, 40, 80, 60}) {
			highScore.GetPlayerNameForHighScores(score);
			Game.Play("type n" + score);
		}
		// A tie enters below the equal 50 and pushes n10 out; then 20 does not beat the new last
		// entry, n20, so no prompt opens.
		highScore.GetPlayerNameForHighScores(50);
		Game.Play("type tie");
		highScore.GetPlayerNameForHighScores(20);
		Assert.False(highScore.keyboardActive);
		string[] names = new string[10];
		for (int i = 0; i < 10; i++) {
			names[i] = PlayerPrefs.GetString("HighScoreName" + i);
		}
		Assert.Equal(new[]{"n100", "n90", "n80", "n70", "n60", "n50", "tie", "n40", "n30", "n20"}, names);
		PlayerPrefs.DeleteAll();
	}
}
